/*
 * Creates a named subcategory under the family document's own category and gives it a fixed line
 * colour. The subcategory name must be set through the write-only subCategoryName property before
 * subCategory runs. Errors, such as a failed creation, are caught and recorded in the error fields
 * inherited from QMDBase.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;

using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// subCategoryとcategory
    /// </summary>
    public class QMDLayer : QMDBase
    {
        #region field
        /// <summary>
        /// サブカテゴリの名前
        /// </summary>
        private string m_subCategoryName;

        /// <summary>
        /// カテゴリの名前
        /// </summary>
        private string m_categoryName;
        #endregion

        #region プロパティ
        /// <summary>
        /// subCategotyName設定
        /// </summary>
        public string subCategoryName
        {
            // Used as the new subcategory's name; the creation call receives it exactly as set.
            set { m_subCategoryName = value; }
        }

        /// <summary>
        /// categoryName設定
        /// </summary>
        public string categoryName
        {
            set { m_categoryName = value; }
        }
        #endregion
        /// <summary>
        /// subCategoryメソッド
        /// </summary>
        /// <param name="m_revitApp"></param>
        /// <param name="m_familyDocument"></param>
        public void subCategory(Autodesk.Revit.ApplicationServices.Application m_revitApp,
                             Autodesk.Revit.DB.Document m_familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory familyCreateTools = null;
            Category oCategory = null;
            Category New_cat = null;
            Autodesk.Revit.DB.Color newColor = null;

            System.Exception ex = null;

            int red;
            int green;
            int blue;

            try
            {
                // カテゴリ使用の際は　最初にFamily Tools Instanceを定義しておく（nullではうまくいかないため）
                familyCreateTools = m_familyDocument.FamilyCreate;

                // 　ファミリのカテゴリを取得
                oCategory = m_familyDocument.OwnerFamily.FamilyCategory;

                // 線サブカテゴリの作成　必ず作成する
                New_cat = m_familyDocument.Settings.Categories.NewSubcategory(oCategory, m_subCategoryName);

                // Fixed colour RGB (100, 150, 200); each component lies within 0–255, so the byte
                // casts below keep the values unchanged.
                red = 100;
                green = 150;
                blue = 200;

                newColor = new Autodesk.Revit.DB.Color((byte)red, (byte)green, (byte)blue);

                // サブカテゴリは色で指定
                New_cat.LineColor = newColor;
            }
            catch(Exception exc)
            {
                // Any exception from subcategory creation or colour assignment is counted and
                // appended to m_errorInfo; nothing is thrown to the caller.
                ex = exc;
                m_errCount++;
                geomErr = 1;

                m_errorInfo = m_errorInfo + "QMDLayer/Unexpected exceptions occur " +
                            "When Creating subCategory : " + ex.ToString() + "\r\n";
            }
        }
    }
}

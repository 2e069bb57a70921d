/*
 * Draws a full circle as a model curve in a family document and gives it the line style of the
 * main subcategory. The plane comes from m_normal and m_basePoint, and the radius from the
 * write-only radius property, all set before circle is called. k_main_subcategory and the error
 * fields are inherited from QMDBase. Failures are caught and recorded in m_errCount, geomErr and
 * m_errorInfo rather than thrown.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;

using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// circleをModelCurveで作る場合
    /// </summary>
    public class QMDCircle : QMDBase
    {
        #region field
        /// <summary>
        /// 半径
        /// </summary>
        private double m_radius;
        #endregion

        #region プロパティ
        /// <summary>
        /// 半径
        /// </summary>
        public double radius
        {
            // Write-only; the value is used as set, with no minimum applied, when circle runs.
            set { m_radius = value; }
        }
        #endregion

        /// <summary>
        /// circle
        /// </summary>
        /// <param name="m_revitApp"></param>
        /// <param name="m_familyDocument"></param>
        public void circle(Autodesk.Revit.ApplicationServices.Application m_revitApp,
                             Autodesk.Revit.DB.Document m_familyDocument)
        {
            Plane plane;
            SketchPlane skpl;
            Arc cir;
            System.Exception ex = null;
            GraphicsStyle oGraphicsStyle = null;
            Category oCategory = null;
            CategoryNameMap oCatnamemap = null;
            Category oSubCategory = null;
            ModelCurve model_curve;
            Autodesk.Revit.Creation.FamilyItemFactory familyCreateTools = null;
            plane = null;
            skpl = null;
            cir = null;
            model_curve = null;
            oSubCategory = null;
            oCategory = null;
            oCatnamemap = null;
            oGraphicsStyle = null;
            ex = null;

            // The plane feeds both the sketch plane and Arc.Create, so the curve lies on the
            // sketch plane it is attached to. Arc.Create with angles 0 to 2π gives a closed circle
            // centred on the plane's origin.
            try
            {
                // カテゴリ使用の際はLineの生成前に　最初にFamily Tools Instanceを定義しておく（nullではうまくいかないため）
                familyCreateTools = m_familyDocument.FamilyCreate;

                // 指定した平面の座標系
                plane = PlaneExtension.Create(m_normal, m_basePoint, m_familyDocument);

                // 平坦化の作成　ベースポイントと法線ベクトルから平坦化を作成 
                skpl = SketchPlane.Create(m_familyDocument, plane);

                // 平面、半径、最初の角度、２番目の角度から円を作成
                cir = Arc.Create(plane, m_radius, 0, 2 * Math.PI);

                // NewModelCurveで「円弧」と「平坦化」からcircle作成
                model_curve = familyCreateTools.NewModelCurve(cir, skpl);

                // 置定したファミリーカテゴリーを取得する
                oCategory = m_familyDocument.OwnerFamily.FamilyCategory;

                // 指定したファミリーカテゴリーの下にあるsubCategoryをArray配列から取得する
                oCatnamemap = oCategory.SubCategories;

                // 一つのカテゴリーの下には複数のsubCategoryが一つ以上あるため、[n]で指定
                // Main線サブカテゴリー
                oSubCategory = oCatnamemap[k_main_subcategory];

                // The subcategory is looked up by the name in k_main_subcategory among the family
                // category's subcategories, and its projection graphics style becomes the curve's
                // line style.
                oGraphicsStyle = oSubCategory.GetGraphicsStyle(GraphicsStyleType.Projection);
                // ModelCurveに設定
                model_curve.Subcategory = oGraphicsStyle;
            }
            catch(Exception exc)
            {
                // Any exception, from plane creation through style assignment, is recorded here
                // and not rethrown.
                ex = exc;
                m_errCount++;
                geomErr = 1;

                m_errorInfo = m_errorInfo + "QMDCircle/Unexpected exceptions occur " +
                            "When Creating circle: " + ex.ToString() + "\r\n";
            }
        }
    }
}

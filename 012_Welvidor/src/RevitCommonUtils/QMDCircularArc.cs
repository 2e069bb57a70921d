/*
 * Draws a circular arc as a model curve in a family document and applies the main subcategory's
 * projection line style. The arc's centre and plane come from the inherited m_normal and
 * m_basePoint. Its radius, angles and reference direction come from the write-only properties,
 * which must be set before arc runs. Errors are caught and recorded in the inherited error fields.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;

using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Arcをつくる
    /// </summary>
    public class QMDCircularArc : QMDBase
    {
        #region field
        /// <summary>
        /// Direction from which the start and end angles are measured. It must not be parallel to
        /// m_normal, since the second axis is their cross product, and it must be perpendicular to
        /// m_normal for the arc to lie in the sketch plane.
        /// </summary>
        private XYZ m_baseAxis;

        private double m_radius;
        private double m_startAngle;
        private double m_endAngle;
        #endregion

        #region プロパティ
        public XYZ baseAxis
        {
            set { m_baseAxis = value; }
        }

        public double radius
        {
            set { m_radius = value; }
        }

        public double startAngle
        {
            set { m_startAngle = value; }
        }

        public double endAngle
        {
            set { m_endAngle = value; }
        }
        #endregion

        /// <summary>
        /// arcメソッド
        /// </summary>
        /// <param name="m_revitApp"></param>
        /// <param name="m_familyDocument"></param>
        public void arc(Autodesk.Revit.ApplicationServices.Application m_revitApp,
                             Autodesk.Revit.DB.Document m_familyDocument)
        {
            System.Exception ex = null;
            Autodesk.Revit.DB.GraphicsStyle oGraphicsStyle = null;
            Autodesk.Revit.DB.Category oCategory = null;
            Autodesk.Revit.DB.CategoryNameMap oCatnamemap = null;
            Autodesk.Revit.DB.Category oSubCategory = null;

            ModelCurve model_curve;
            Autodesk.Revit.DB.Arc arc;
            // Local second axis of the arc; it is computed here and is not the stored m_baseAxis
            // despite the matching property name.
            XYZ baseAxis;
            // addin code: Create a Sketch Plane to initialize Model Curve
            SketchPlane skplane;
            Plane plane;
            Autodesk.Revit.Creation.FamilyItemFactory familyCreateTools = null;

            plane = null;
            skplane = null;
            baseAxis = null;
            arc = null;
            model_curve = null;
            oSubCategory = null;
            oCategory = null;
            oCatnamemap = null;
            oGraphicsStyle = null;
            ex = null;

            try
            {
                // カテゴリ使用の際は　最初にFamily Tools Instanceを定義しておく（nullではうまくいかないため）
                familyCreateTools = m_familyDocument.FamilyCreate;

                // 指定した平面の座標系 m_normal and m_basePointを使用する
                plane = PlaneExtension.Create(m_normal, m_basePoint, m_familyDocument);

                // 平坦化の作成　ベースポイントと法線ベクトルから平坦化を作成
                skplane = SketchPlane.Create(m_familyDocument, plane);

                // 外積　
                baseAxis = m_normal.CrossProduct(m_baseAxis).Normalize();

                // circularArcから
                arc = Arc.Create(m_basePoint, m_radius, m_startAngle, m_endAngle, m_baseAxis.Normalize(), baseAxis);

                // Arc.Create gets the normalized m_baseAxis as x axis and normal × m_baseAxis as y
                // axis, so angles run from m_baseAxis toward that y axis. E.g. normal (0,0,1) and
                // m_baseAxis (1,0,0) give y axis (0,1,0); start 0 and end π/2 sweep from +X to +Y
                // around m_basePoint.
                model_curve = familyCreateTools.NewModelCurve(arc, skplane);

                // 置定したファミリーカテゴリーを取得する
                oCategory = m_familyDocument.OwnerFamily.FamilyCategory;

                // 指定したファミリーカテゴリーの下にあるsubCategoryをArray配列から取得する
                oCatnamemap = oCategory.SubCategories;

                // 一つのカテゴリーの下には複数のsubCategoryが一つ以上あるため、[n]で指定
                // Main線サブカテゴリー
                oSubCategory = oCatnamemap[k_main_subcategory];

                // Same lookup as the other curve builders: the subcategory named by
                // k_main_subcategory supplies the projection style.
                oGraphicsStyle = oSubCategory.GetGraphicsStyle(GraphicsStyleType.Projection);
                // ModelCurveに設定
                model_curve.Subcategory = oGraphicsStyle;
            }
            catch(Exception exc)
            {
                // Failures are counted and appended to m_errorInfo; the method then returns
                // normally.
                ex = exc;
                m_errCount++;
                geomErr = 1;

                m_errorInfo = m_errorInfo + "QMDCircularArc/Unexpected exceptions occur " +
                            "When Creating arc: " + ex.ToString() + "\r\n";
            }
        }
    }
}

/*
 * Draws an elliptical arc as a model curve in a family document and applies the main subcategory's
 * projection line style. The centre and plane come from the inherited m_normal and m_basePoint.
 * The two radii, the reference axis and the angle range come from the write-only properties, which
 * must be set before ellipticalarc runs. EllipseExtension.Create builds the curve, and any
 * exception is recorded in the inherited error fields.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;

using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// 楕円弧をModelCurveで作る
    /// </summary>
    public class QMDEllipticalArc : QMDBase
    {
        #region field
        /// <summary>
        /// Reference direction for the ellipse's first axis. It must not be parallel to m_normal,
        /// because the second axis is their cross product.
        /// </summary>
        private XYZ m_baseAxis;
        /// <summary>
        /// 長辺
        /// </summary>
        private double m_radiusX;
        /// <summary>
        /// 短辺
        /// </summary>
        private double m_radiusY;
        /// <summary>
        /// The angle range is passed to EllipseExtension.Create after the axes, not before them as
        /// in the circular arc builder.
        /// </summary>
        private double m_startAngle;
        private double m_endAngle;
        #endregion

        #region プロパティ
        public XYZ baseAxis
        {
            set { m_baseAxis = value; }
        }

        /// <summary>
        /// 長辺
        /// </summary>
        public double radiusX
        {
            set { m_radiusX = value; }
        }

        /// <summary>
        /// 短辺
        /// </summary>
        public double radiusY
        {
            set { m_radiusY = value; }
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
        /// ellipticalarcメソッド
        /// </summary>
        /// <param name="m_revitApp"></param>
        /// <param name="m_familyDocument"></param>
        public void ellipticalarc(Autodesk.Revit.ApplicationServices.Application m_revitApp,
                             Autodesk.Revit.DB.Document m_familyDocument)
        {
            System.Exception ex = null;
            Autodesk.Revit.DB.GraphicsStyle oGraphicsStyle = null;
            Autodesk.Revit.DB.Category oCategory = null;
            Autodesk.Revit.DB.CategoryNameMap oCatnamemap = null;
            Autodesk.Revit.DB.Category oSubCategory = null;

            ModelCurve model_curve;
            Autodesk.Revit.DB.Curve curve;
            XYZ baseAxis;
            // addin code: Create a Sketch Plane to initialize Model Curve
            SketchPlane skplane;
            Plane plane;
            Autodesk.Revit.Creation.FamilyItemFactory familyCreateTools = null;

            plane = null;
            skplane = null;
            baseAxis = null;
            curve = null;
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

                // The normalized m_baseAxis and normal × m_baseAxis are passed as the two axes
                // after radiusX and radiusY, so the argument order is centre, radii, axes, angles.
                // E.g. normal (0,0,1) and m_baseAxis (1,0,0) give a second axis of (0,1,0).
                curve = EllipseExtension.Create(m_basePoint, m_radiusX, m_radiusY, m_baseAxis.Normalize(), baseAxis, m_startAngle, m_endAngle);

                // The curve is attached to skplane, built from the same plane. It lies in that
                // sketch plane only when m_baseAxis is perpendicular to m_normal, because the
                // second axis always is.
                model_curve = familyCreateTools.NewModelCurve(curve, skplane);

                // 置定したファミリーカテゴリーを取得する
                oCategory = m_familyDocument.OwnerFamily.FamilyCategory;

                // 指定したファミリーカテゴリーの下にあるsubCategoryをArray配列から取得する
                oCatnamemap = oCategory.SubCategories;

                // 一つのカテゴリーの下には複数のsubCategoryが一つ以上あるため、[n]で指定
                // Main線サブカテゴリー
                oSubCategory = oCatnamemap[k_main_subcategory];

                // The projection graphics style of the subcategory named by k_main_subcategory
                // becomes the curve's style.
                oGraphicsStyle = oSubCategory.GetGraphicsStyle(GraphicsStyleType.Projection);
                // ModelCurveに設定
                model_curve.Subcategory = oGraphicsStyle;
            }
            catch(Exception exc)
            {
                // Exceptions are recorded and not rethrown, so callers check geomErr or m_errCount
                // to detect failure.
                ex = exc;
                m_errCount++;
                geomErr = 1;

                m_errorInfo = m_errorInfo + "QMDEllipticalArc/Unexpected exceptions occur " +
                            "When Creating ellipticalarc: " + ex.ToString() + "\r\n";
            }
        }
    }
}

/*
 * Draws one straight segment between two points as a model curve in a family document and applies
 * the main subcategory's projection style. A model curve needs a sketch plane, so the code first
 * derives a plane that contains the segment. Its normal is the cross product of the segment
 * direction with the X or Y axis, whichever is farther from parallel to the segment. startPoint
 * and endPoint must be set beforehand and must differ. Failures are recorded in the error fields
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
    /// ポリラインセグメント用
    /// </summary>
    public class QMDPolyLineSegment : QMDBase
    {
        #region field
        /// <summary>
        /// 始点
        /// </summary>
        private XYZ m_startPoint;

        /// <summary>
        /// 終点
        /// </summary>
        private XYZ m_endPoint;
        #endregion

        #region プロパティ
        /// <summary>
        /// 始点
        /// </summary>
        public XYZ startPoint
        {
            set { m_startPoint = value; }
        }

        /// <summary>
        /// 終点
        /// </summary>
        public XYZ endPoint
        {
            set { m_endPoint = value; }
        }
        #endregion

        /// <summary>
        /// polyLineメソッド
        /// </summary>
        /// <param name="m_revitApp"></param>
        /// <param name="m_familyDocument"></param>
        public void polyLineSegment(Autodesk.Revit.ApplicationServices.Application m_revitApp,
                             Autodesk.Revit.DB.Document m_familyDocument)
        {
            XYZ normal;
            XYZ vp;
            XYZ vec;
            double angle;
            System.Exception ex = null;
            Autodesk.Revit.DB.GraphicsStyle oGraphicsStyle = null;
            Autodesk.Revit.DB.Category oCategory = null;
            Autodesk.Revit.DB.CategoryNameMap oCatnamemap = null;
            Autodesk.Revit.DB.Category oSubCategory = null;
            ModelCurve model_curve;
            Autodesk.Revit.Creation.FamilyItemFactory familyCreateTools = null;

            // Line Bound
            Line boundLine;

            //　平坦化　平面の中に線や弧、円を書くときの仮定　それぞれに専用の平坦化を作成する
            SketchPlane skpl;
            Plane plane;


            normal = null;
            vp = null;
            vec = null;
            plane = null;
            skpl = null;
            boundLine = null;
            model_curve = null;
            oSubCategory = null;
            oCategory = null;
            oCatnamemap = null;
            oGraphicsStyle = null;
            ex = null;

            try
            {
                // カテゴリ使用の際はLineの生成前に　最初にFamily Tools Instanceを定義しておく（nullではうまくいかないため）
                familyCreateTools = m_familyDocument.FamilyCreate;

                normal = new XYZ();
                vp = new XYZ();

                // 基準点
                vp = m_startPoint;

                // 曲線に対する法線を計算します。　NormalizeメソッドXYZ型を返します
                vec = m_startPoint.Subtract(m_endPoint).Normalize();
                // Angle between the direction and +X, in the range 0 to π.
                angle = vec.AngleTo(XYZ.BasisX);

                // Between 45° and 135° the direction is far from X, so crossing with X gives a
                // normal of length at least sin 45°. Otherwise the direction lies within 45° of ±X
                // and so at least 45° from Y, making Y the usable axis. E.g. start (0,0,0) and end
                // (0,0,1) give vec (0,0,−1), angle 90° and normal (0,−1,0).
                if(angle > (Math.PI / 4.0D) && angle < (Math.PI * 3.0D / 4.0D))
                {
                    normal = vec.CrossProduct(XYZ.BasisX);   //CrossProduct外積　法線ベクトルを求める
                }

                else
                {
                    // E.g. a segment along X gives vec (−1,0,0) and angle 180°, so the normal is
                    // (−1,0,0) × (0,1,0) = (0,0,−1).
                    normal = vec.CrossProduct(XYZ.BasisY);
                }

                normal = normal.Normalize();

                // The plane passes through the start point with a normal perpendicular to the
                // segment, so both endpoints lie in it and the bound line fits the sketch plane.
                plane = PlaneExtension.Create(normal, vp, m_familyDocument);

                // 　指定したスケッチパターンをsketchPlane（平坦化）に渡す。作成されたskplはmodel_curveで使われる。
                skpl = SketchPlane.Create(m_familyDocument, plane);


                // 始点と終点を指定するためにLineクラスのmethodを使う
                boundLine = Line.CreateBound(m_startPoint, m_endPoint);

                // NewModelCurveで「始点」と「終点」からLineを作成する　作成はPlaneFace依存による
                model_curve = familyCreateTools.NewModelCurve(boundLine, skpl);

                // 置定したファミリーカテゴリーを取得する
                oCategory = m_familyDocument.OwnerFamily.FamilyCategory;

                // 指定したファミリーカテゴリーの下にあるsubCategoryをArray配列から取得する
                oCatnamemap = oCategory.SubCategories;

                // 一つのカテゴリーの下には複数のsubCategoryが一つ以上あるため、[n]で指定
                // Main線サブカテゴリー
                oSubCategory = oCatnamemap[k_main_subcategory];

                oGraphicsStyle = oSubCategory.GetGraphicsStyle(GraphicsStyleType.Projection);
                // ModelCurveに設定
                model_curve.Subcategory = oGraphicsStyle;
            }
            catch(Exception exc)
            {
                ex = exc;
                // Exceptions are counted and appended to m_errorInfo instead of being rethrown.
                m_errCount++;
                geomErr = 1;

                m_errorInfo = m_errorInfo + "QMDPolyLineSegment/Unexpected exceptions occur" +
                            "Whwn Creating polyLineSegment : " + ex.ToString() + "\r\n";
            }
        }
    }
}

/*
 * Builds a thin flat face in a family document from four points. An arc runs from the second point
 * to the fourth through the third, and straight edges run from the fourth point to the first and
 * from the first to the second. The loop is extruded on a sketch plane through the first point,
 * using the inherited normal. The extrusion is then spread over the inherited face thickness,
 * centred on that plane. Failures are recorded in the inherited error fields rather than thrown.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitCommonUtils
{
    public class QMDArcCornerFaceZeroWidth : QMDBase
    {
        #region "成员变量"
        /// <summary>
        /// Set through PointsArray before ArcCornerFaceZeroWidth runs; a null list throws inside
        /// the try block and is recorded as an error.
        /// </summary>
        private List<XYZ> m_pointlist;
        #endregion

        #region "属性"
        public List<XYZ> PointsArray
        {
            set { this.m_pointlist = value; }
        }
        #endregion

        /// <summary>
        /// 建拱腰零宽度的面模型
        /// </summary>
        /// <param name="m_revitApp">revit Application</param>
        /// <param name="m_familyDocument">revit 文档</param>
        public void ArcCornerFaceZeroWidth(Autodesk.Revit.ApplicationServices.Application m_revitApp, Document m_familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory familyCreator = null;
            SketchPlane sp = null;
            CurveArrArray curveArrArray = null;
            CurveArray curveArray = null;
            Plane pln = null;
            XYZ m_pnts1 = null;
            XYZ m_pnts2 = null;
            XYZ m_pnts3 = null;
            XYZ m_pnts4 = null;
            Line l1 = null;
            Line l2 = null;
            Arc m_arc = null;
            double afeet = 0.0;
            Extrusion myExt = null;
            Unit mm_Unit = null;
            Exception myAx = null;
            try
            {
                familyCreator = m_familyDocument.FamilyCreate;
                //创建平面
                pln = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(m_normal, m_pointlist[0], m_familyDocument);
                sp = SketchPlane.Create(m_familyDocument, pln);
                curveArrArray = new CurveArrArray();
                curveArray = new CurveArray();
                //取点
                m_arc = null;
                m_pnts1 = null;
                m_pnts2 = null;
                m_pnts3 = null;
                m_pnts4 = null;
                // Only entries 0 to 3 are read. A list with fewer than four points throws here and
                // lands in the catch block, and extra points are ignored.
                m_pnts1 = m_pointlist[0];
                m_pnts2 = m_pointlist[1];
                m_pnts3 = m_pointlist[2];
                m_pnts4 = m_pointlist[3];
                //创建弧
                m_arc = Arc.Create(m_pnts2, m_pnts4, m_pnts3);
                //创建线
                l2 = Line.CreateBound(m_pnts4, m_pnts1);
                l1 = Line.CreateBound(m_pnts1, m_pnts2);
                //加入曲线数组
                curveArray.Append(l2);
                // The three curves join end to end as p2 →(arc)→ p4 → p1 → p2, giving one closed
                // loop with no holes.
                curveArray.Append(l1);
                curveArray.Append(m_arc);
                curveArrArray.Append(curveArray);
                //计算1mm对应的afeet长度
                mm_Unit = new Unit();
                afeet = mm_Unit.mmTofeet(1.0);
                //拉伸模型的厚度0.01mm,模拟二维视图
                myExt = familyCreator.NewExtrusion(true, curveArrArray, sp, 0.01);
                //修改偏移位置
                myExt.StartOffset = -m_faceThickness / 2;
                // These offsets replace the 0.01 end given at creation, so the body spans -t/2 to
                // +t/2 around the sketch plane. For example, a thickness of 0.02 gives offsets of
                // -0.01 and 0.01.
                myExt.EndOffset = m_faceThickness / 2;
            }
            catch (Exception ax)
            {
                // Nothing is rethrown, so the caller sees a failure only through m_errCount,
                // geomErr and the text appended to m_errorInfo, each entry ending in CRLF.
                myAx = ax;
                m_errCount++;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDArcCornerFaceZeroWidth" + '/' + "Unexpected exceptions occur When Creating ArcCornerFaceZeroWidth : " + myAx.ToString() + "\r\n";
            }
        }
    }
}

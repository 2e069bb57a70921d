/*
 * Builds a flat circular-segment face in a family document. An arc is drawn through the start
 * point, end point and point on arc, and the chord between the arc's ends closes the shape. The
 * closed loop is extruded on a plane through the inherited base point with the inherited normal.
 * The extrusion then spans the inherited face thickness, centred on that plane. Failures are
 * logged in the inherited error fields.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitCommonUtils
{
    public class QMDSegmentFace : QMDBase
    {
        #region "成员变量"
        private double m_radius1;
        private double m_angle;
        private XYZ m_startPoint;
        private XYZ m_endPoint;
        private XYZ m_pointOnArc;
        #endregion

        #region "属性"
        public double Radius1
        {
            set { this.m_radius1 = value; }
        }

        public double Angle
        {
            set { this.m_angle = value; }
        }

        public XYZ StartP
        {
            set { this.m_startPoint = value; }
        }

        public XYZ EndP
        {
            set { this.m_endPoint = value; }
        }
        public XYZ PointOnArc
        {
            set { this.m_pointOnArc = value; }
        }
        #endregion

        /// <summary>
        /// 创建弓形断面实体
        /// </summary>
        /// <param name="m_revitApp">revit Application</param>
        /// <param name="m_familyDocument">revit 文档</param>
        public void SegmentFace(Autodesk.Revit.ApplicationServices.Application m_revitApp, Document m_familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory familyCreator = null;
            Plane pln = null;
            SketchPlane sp = null;
            CurveArrArray curveArrArray = null;
            CurveArray curveArray = null;
            Unit mm_Unit = null;
            Arc arc = null;
            Line li = null;
            XYZ m_pnts1 = null;
            XYZ m_pnts2 = null;
            double afeet = 0.0;
            Exception myAx = null;
            Extrusion ext = null;
            try
            {
                familyCreator = m_familyDocument.FamilyCreate;
                //创建平面
                pln = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(m_normal, m_basePoint, m_familyDocument);
                sp = SketchPlane.Create(m_familyDocument, pln);
                curveArrArray = new CurveArrArray();
                curveArray = new CurveArray();
                //创建弧
                arc = Arc.Create(m_startPoint, m_endPoint, m_pointOnArc);
                //创建线
                m_pnts2 = new XYZ();
                m_pnts1 = new XYZ();
                // The chord's ends are read from the arc itself, so both curves share exactly the
                // same end points.
                m_pnts2 = ((Curve)arc).GetEndPoint(0);
                m_pnts1 = ((Curve)arc).GetEndPoint(1);

                // The chord joins end 0 to end 1. For example, if the three points lie on a half
                // circle, the chord passes through the centre and the face is a half disk.
                li = Line.CreateBound(m_pnts2, m_pnts1);
                //加入曲线数组
                curveArray.Append(arc);
                curveArray.Append(li);
                // A single loop is used, so the segment has no holes. Radius1 and Angle are not
                // used in building it.
                curveArrArray.Append(curveArray);
                //计算1mm对应的afeet长度
                mm_Unit = new Unit();
                afeet = mm_Unit.mmTofeet(1.0);
                //拉伸模型的厚度0.01mm,模拟二维视图
                ext = familyCreator.NewExtrusion(true, curveArrArray, sp, 0.01);
                //修改偏移位置
                ext.StartOffset = -m_faceThickness / 2;
                // The offsets replace the 0.01 depth given at creation, spreading the body over
                // the face thickness centred on the sketch plane.
                ext.EndOffset = m_faceThickness / 2;
            }
            catch (Exception ax)
            {
                myAx = ax;
                m_errCount++;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDSegmentFac" + '/' + "Unexpected exceptions occur When Creating SegmentFac : " + myAx.ToString() + "\r\n";
            }
        }
    }
}

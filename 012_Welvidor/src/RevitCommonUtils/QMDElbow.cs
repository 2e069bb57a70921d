/*
 * Sweeps a ring-shaped profile along an arc to make a bent pipe with a wall. The ring lies between
 * circles of radius m_diameter1/2 and m_diameter1/2 - m_faceThickness. The path is the arc through
 * CenterArcSp, CenterArcMp and CenterArcEp, on a sketch plane fitted to those three points. When
 * the path arc is too tight for the outer radius, no sweep is made and no error is recorded; other
 * failures are caught and logged to the inherited error fields.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Welvidor.RevitAPI.Geometry;
using Autodesk.Revit.Creation;
using Welvidor.RevitAPI.Element;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// 弯头的功能
    /// </summary>
    [Guid ("3ced5127-93a5-41fb-81de-1224aea55f3d")]
    [ClassInterface (ClassInterfaceType.None)]
    [ProgId ("QMDElbow")]
    public class QMDElbow : QMDBase
    {
        /// <summary>弯头外径半径</summary>
        private double m_radius1;
        /// <summary>弯头外径直径</summary>
        private double m_diameter1;
        /// <summary>弯头弯角，单位弧度</summary>
        private double m_angle;
        /// <summary>弯头弧走向的起点</summary>
        private XYZ m_centerarcsp;
        /// <summary>弯头弧走向的终点</summary>
        private XYZ m_centerarcep;
        /// <summary>弯头弧走向的中点</summary>
        private XYZ m_centerarcmp;

        /// <summary>
        /// 属性:弯头外径半径
        /// </summary>
        public double Radius1
        {
            set { m_radius1 = value; }
        }
        /// <summary>
        /// 属性:弯头外径直径
        /// </summary>
        public double Diameter1
        {
            set { m_diameter1 = value; }
        }
        /// <summary>
        /// 属性:弯头弯角，单位弧度
        /// </summary>
        public double Angle
        {
            set { m_angle = value; }
        }
        /// <summary>
        /// 属性:弯头弧走向的起点
        /// </summary>
        public XYZ CenterArcSp
        {
            set { m_centerarcsp = value; }
        }
        /// <summary>
        /// 属性:弯头弧走向的终点
        /// </summary>
        public XYZ CenterArcEp
        {
            set { m_centerarcep = value; }
        }
        /// <summary>
        /// 属性:弯头弧走向的中点
        /// </summary>
        public XYZ CenterArcMp
        {
            // This point is the through-point of the path arc, so any point on the arc between the
            // two ends works, not only its midpoint.
            set { m_centerarcmp = value; }
        }

        /// <summary>
        /// 弯头
        /// 据外联口的定义和参数，生成弯头模型
        /// </summary>
        public void Elbow(Application m_revitApp, Document m_familyDocument)
        {
            /// <summary>族创建器对象</summary>
            FamilyItemFactory famFactory = null;
            /// <summary>弯头水平面的法向量</summary>
            XYZ middlecenterpoint = null;
            /// <summary>弯头水平面</summary>
            Plane plane1 = null;
            /// <summary>轮廓面</summary>
            Plane profileplane = null;
            /// <summary>扫描面</summary>
            SketchPlane sketchplane = null;
            /// <summary>曲线数组阵列</summary>
            CurveArrArray CurveArr = null;
            /// <summary>外圆弧</summary>
            CurveArray curves1 = null;
            /// <summary>内圆弧</summary>
            CurveArray curves2 = null;
            /// <summary>扫描轮廓</summary>
            CurveArray sweepprofile = null;
            /// <summary>扫描轮廓面</summary>
            Sweep sweep1 = null;
            /// <summary>模型的轮廓对象</summary>
            Profile profile = null;
            /// <summary>弧</summary>
            Arc arc5 = null;
            /// <summary>弧</summary>
            Arc arc6 = null;
            /// <summary>弧</summary>
            Arc arc7 = null;
            /// <summary>弧</summary>
            Arc arc8 = null;
            /// <summary>扫描样条对象</summary>
            SweepProfile sprofile = null;
            /// <summary>弯头内半径</summary>
            double radius2 = 0;
            Exception ex = null;

            try
            {
                famFactory = m_familyDocument.FamilyCreate;
                // The profile circles are drawn around the origin in the world XY plane.
                middlecenterpoint = new XYZ(0, 0, 1);
                plane1 = PlaneExtension.Create(middlecenterpoint, XYZ.Zero, m_familyDocument);
                profileplane = PlaneExtension.Create(m_normal, m_basePoint, m_familyDocument);
                // The normal is (ep - sp) × (mp - sp), which gives the plane through all three
                // path points, so the points must not be collinear.
                sketchplane = SketchPlane.Create(m_familyDocument, PlaneExtension.Create((m_centerarcep - m_centerarcsp).CrossProduct(m_centerarcmp - m_centerarcsp).Normalize(), m_centerarcsp, m_familyDocument));
                CurveArr = new CurveArrArray();
                curves1 = new CurveArray();
                curves2 = new CurveArray();
                sweepprofile = new CurveArray();
                profile = new Profile();
                // The wall comes from the inherited m_faceThickness. For d = 100 and a wall of 5
                // the inner radius is 45; if the wall reaches half the diameter, the radius is
                // zero or negative and Arc.Create throws into the catch.
                radius2 = m_diameter1 / 2 - m_faceThickness;
                // Each circle is built from two half arcs, 0 to π and π to 2π, which join into a
                // closed loop.
                arc5 = Arc.Create(plane1, m_diameter1 / 2, 0, Math.PI);
                arc6 = Arc.Create(plane1, m_diameter1 / 2, Math.PI, 2 * Math.PI);
                arc7 = Arc.Create(plane1, radius2, 0, Math.PI);
                arc8 = Arc.Create(plane1, radius2, Math.PI, 2 * Math.PI);
                curves1.Append(arc5);
                curves1.Append(arc6);
                curves2.Append(arc7);
                curves2.Append(arc8);
                // With the outer and inner loops in one CurveArrArray, the profile is the ring
                // between them, which gives a hollow pipe rather than a solid bar.
                CurveArr.Append(curves1);
                CurveArr.Append(curves2);
                sprofile = m_revitApp.Create.NewCurveLoopsProfile(CurveArr);
                // arc5 is reused for the path; the profile arcs were already appended, so
                // reassigning the variable leaves them in place.
                arc5 = Arc.Create(m_centerarcsp, m_centerarcep, m_centerarcmp);
                sweepprofile.Append(arc5);
                // The path radius must exceed the outer radius plus 1/304.8 ft (1 mm), because a
                // tighter bend would make the swept wall overlap itself. For an outer diameter of
                // 100 mm, the path radius must be above 51 mm; otherwise the sweep is skipped
                // silently.
                if (arc5.Radius > m_diameter1 / 2 + 1.0 / 304.8)
                {
                    // The path arc lies in the sketch plane through its three points; the sweep
                    // puts the profile at the start of the path, normal to it there.
                    sweep1 = famFactory.NewSweep(true, sweepprofile, sketchplane, sprofile, 0, ProfilePlaneLocation.Start);
                }
            }
            catch (Exception ex2)
            {
                // Exceptions stop here: m_errCount goes up, geomErr is set to 1 and the text is
                // appended to m_errorInfo for the caller to check.
                ex = ex2;
                m_errCount++;
                geomErr = 1;
                m_errorInfo += "QMDElbow/Unexpected exceptions occur When Creating Elbow  : " + ex.ToString() + "\r\n";
            }
        }
    }
}

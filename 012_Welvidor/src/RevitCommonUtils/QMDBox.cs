/*
 * Creates a thin solid prism from a four-point outline. The first four points of
 * ProfilePointArray, in order, form a closed loop on a sketch plane through the first point with
 * normal m_normal, and the prism then reaches from that plane along the normal by the thickness.
 * Both setters are read when Box runs, and failures are logged into the inherited error fields
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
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
    /// 支管开口剔除实体
    /// </summary>
    [Guid ("8804f21f-0daf-45a7-a9f6-0a3a433edee5")]
    [ClassInterface (ClassInterfaceType.None)]
    [ProgId ("QMDBox")]
    public class QMDBox : QMDBase
    {
        /// <summary>剔除实体的厚度</summary>
        private double m_exclutionThikness;
        /// <summary>剔除实体的边界点的集合，顺时针或逆时针排列</summary>
        private List<XYZ> m_pointArray;

        /// <summary>
        /// 属性:剔除实体的厚度
        /// </summary>
        public double ExclutionThikness
        {
            set { m_exclutionThikness = value; }
        }
        /// <summary>
        /// 属性:剔除实体的边界点的集合，顺时针或逆时针排列
        /// </summary>
        public List<XYZ> ProfilePointArray
        {
            set { m_pointArray = value; }
        }

        /// <summary>
        /// 支管开口剔除实体的生成逻辑
        /// </summary>
        /// <param name="m_revitApp"></param>
        /// <param name="m_familyDocument"></param>
        public void Box(Application m_revitApp, Document m_familyDocument)
        {
            /// <summary>族创建器对象</summary>
            FamilyItemFactory famFactory = null;
            /// <summary>开口部平面上的点</summary>
            XYZ pointa = null;
            /// <summary>开口部平面上的点</summary>
            XYZ pointb = null;
            /// <summary>开口部平面上的点</summary>
            XYZ pointc = null;
            /// <summary>开口部平面上的点</summary>
            XYZ pointd = null;
            /// <summary>开口部平面</summary>
            Plane plane1 = null;
            /// <summary>拉伸平面</summary>
            SketchPlane sketchplane = null;
            /// <summary>曲线数组阵列</summary>
            CurveArrArray CurveArr = null;
            /// <summary>曲线数组，要与pointa,pointb,pointc点的顺序在一个方向上</summary>
            CurveArray curves = null;
            /// <summary>线</summary>
            Line line1 = null;
            /// <summary>线</summary>
            Line line2 = null;
            /// <summary>线</summary>
            Line line3 = null;
            /// <summary>线</summary>
            Line line4 = null;
            /// <summary>拉伸体</summary>
            Extrusion extrusion1 = null;
            Unit myunit = null;
            Exception ex = null;

            try
            {
                famFactory = m_familyDocument.FamilyCreate;
                pointa = new XYZ();
                // This throws if the list is null or holds fewer than four points; either case is
                // caught below and logged, and no solid is made. Points past the fourth are
                // ignored.
                pointa = m_pointArray[0];
                // The sketch plane passes through the first outline point with normal m_normal, so
                // all four points are expected to lie in that plane.
                plane1 = PlaneExtension.Create(m_normal, pointa, m_familyDocument);
                sketchplane = SketchPlane.Create(m_familyDocument, plane1);

                CurveArr = new CurveArrArray();
                curves = new CurveArray();
                pointa = new XYZ();
                pointb = new XYZ();
                pointc = new XYZ();
                pointd = new XYZ();
                pointa = m_pointArray[0];
                pointb = m_pointArray[1];
                pointc = m_pointArray[2];
                pointd = m_pointArray[3];
                // Joining a→b, b→c, c→d and d→a closes the loop; the points have to go round the
                // outline in turn, since an order such as a, c, b, d gives edges that cross.
                line1 = Line.CreateBound(pointa, pointb);
                line2 = Line.CreateBound(pointb, pointc);
                line3 = Line.CreateBound(pointc, pointd);
                line4 = Line.CreateBound(pointd, pointa);
                curves.Append(line1);
                curves.Append(line2);
                curves.Append(line3);
                curves.Append(line4);
                CurveArr.Append(curves);
                myunit = new Unit();
                // Thickness below twice mmTofeet(0.1), including an unset 0, is raised to that
                // floor and written back to m_exclutionThikness.
                double exclusionthickness = myunit.mmTofeet(0.1);
                if (m_exclutionThikness < 2 * exclusionthickness)
                {
                    m_exclutionThikness = 2 * exclusionthickness;
                }
                // The extrusion is created with depth 0.1, and its real extent is then set by the
                // offsets: it starts on the sketch plane (offset 0) and ends m_exclutionThikness
                // along the normal. For a thickness of 0.5 the solid spans 0 to 0.5 from the
                // plane.
                extrusion1 = famFactory.NewExtrusion(true, CurveArr, sketchplane, 0.1);
                extrusion1.StartOffset = 0;
                extrusion1.EndOffset = m_exclutionThikness;
            }
            catch (Exception ex2)
            {
                // Exceptions stop here: the error count goes up, geomErr is set to 1 and the text
                // is appended to m_errorInfo, so callers must read these fields to detect a
                // missing solid.
                ex = ex2;
                m_errCount++;
                geomErr = 1;
                m_errorInfo += "QMDBox/Unexpected exceptions occur When creating Box : " + ex.ToString() + "\r\n";
            }
        }
    }
}

/*
 * Builds a solid sphere in a family document by revolving a closed half-disc profile a full turn
 * about its own straight edge. The plane and centre come from the inherited m_normal and
 * m_basePoint, and the radius comes from the Radius setter. Failures are not thrown to the caller;
 * they are counted and logged in the shared error fields.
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
    /// 球
    /// </summary>
    [Guid ("170e88eb-4890-43fb-85ac-3c393d8ab40b")]
    [ClassInterface (ClassInterfaceType.None)]
    [ProgId ("QMDBall")]
    public class QMDBall : QMDBase
    {
        /// <summary>球的半径</summary>
        private double m_radius;

        /// <summary>
        /// 属性:球的半径
        /// </summary>
        public double Radius
        {
            set { m_radius = value; }
        }

        /// <summary>
        /// 球的生成逻辑
        /// </summary>
        /// <param name="m_revitApp"></param>
        /// <param name="m_familyDocument"></param>
        public void Ball(Application m_revitApp, Document m_familyDocument)
        {
            /// <summary>族创建器对象</summary>
            FamilyItemFactory famFactory = null;
            /// <summary>球的上下平面</summary>
            Plane plane1 = null;
            /// <summary>拉伸平面</summary>
            SketchPlane sketchplane = null;
            Unit myunit = null;
            /// <summary>弧</summary>
            Arc arc1 = null;
            /// <summary>曲线环阵列</summary>
            CurveArrArray curveArr = null;
            /// <summary>曲线数组阵列</summary>
            CurveArray curveArr2 = null;
            /// <summary>球的点</summary>
            XYZ point1 = null;
            /// <summary>球的点</summary>
            XYZ point2 = null;
            /// <summary>线</summary>
            Line line1 = null;
            /// <summary>线</summary>
            Line referline1 = null;
            /// <summary>旋转实体</summary>
            Revolution revolution = null;
            Exception ex = null;

            try
            {
                famFactory = m_familyDocument.FamilyCreate;
                plane1 = PlaneExtension.Create(m_normal, m_basePoint, m_familyDocument);
                sketchplane = SketchPlane.Create(m_familyDocument, plane1);
                myunit = new Unit();
                // Any radius below mmTofeet(15.0), including an unset 0, is raised to that floor,
                // and the raised value is written back into m_radius.
                double myRadius = myunit.mmTofeet(15.0);
                if (m_radius < myRadius)
                {
                    m_radius = myRadius;
                }
                // The arc runs from -π/2 to π/2 around the plane origin, a half circle whose ends
                // lie at ±radius along the plane's second axis, so the chord between them passes
                // through the centre.
                arc1 = Arc.Create(plane1, m_radius, -Math.PI / 2, Math.PI / 2);
                curveArr = new CurveArrArray();
                curveArr2 = new CurveArray();
                point1 = new XYZ();
                point2 = new XYZ();
                point1 = arc1.GetEndPoint(0);
                point2 = arc1.GetEndPoint(1);
                // The chord closes the arc into a D-shaped loop; an identical second line is made
                // to serve as the rotation axis, separate from the profile edge.
                line1 = Line.CreateBound(point1, point2);
                referline1 = Line.CreateBound(point1, point2);
                curveArr2.Append(arc1);
                curveArr2.Append(line1);
                curveArr.Append(curveArr2);

                // Revolving the half disc about its chord from 0 to 2π sweeps out the whole
                // sphere; true makes it a solid rather than a void.
                revolution = famFactory.NewRevolution(true, curveArr,
                    sketchplane, referline1, 0, 2 * Math.PI);
            }
            catch (Exception ex2)
            {
                // Exceptions stop here: m_errCount goes up, geomErr is set to 1 and the exception
                // text is appended to m_errorInfo, so callers must check these fields to learn
                // that no sphere was made.
                ex = ex2;
                m_errCount++;
                geomErr = 1;
                m_errorInfo += "QMDBall/Unexpected exceptions occur When Creating Ball : " + ex.ToString() + "\r\n";
            }
        }
    }
}

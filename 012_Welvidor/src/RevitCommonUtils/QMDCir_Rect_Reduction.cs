/*
 * Builds a hollow transition piece that runs from a circle centred on m_basePoint to a rectangle
 * centred on m_topPoint, both on planes with normal m_normal. An outer solid blend and an inner
 * void blend are made from matching profile pairs, the inner pair inset by the inherited
 * m_faceThickness, and the two are combined so the void hollows the solid. Each profile is also
 * drawn as model lines on its sketch plane. The rectangle's width runs along m_normal × m_startDir
 * and its length along m_startDir.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Welvidor.RevitAPI.Geometry;
using Autodesk.Revit.Creation;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// 圆变方的Reduction
    /// </summary>
    [Guid ("125654f3-30c6-444d-a885-a716bbd429da")]
    [ClassInterface (ClassInterfaceType.None)]
    [ProgId ("QMDCir_Rect_Reduction")]
    public class QMDCir_Rect_Reduction : QMDBase
    {
        /// <summary>
        /// Diameter of the round end at m_basePoint; raised to at least mmTofeet(1.0) before use.
        /// </summary>
        private double m_diameter1;
        /// <summary>
        /// Rectangle side measured along m_startDir.
        /// </summary>
        private double m_length;
        /// <summary>
        /// Rectangle side measured along the cross direction m_normal × m_startDir.
        /// </summary>
        private double m_width;
        private double m_height;
        private double m_angle;
        /// <summary>
        /// Centre of the rectangle and origin of the upper sketch plane.
        /// </summary>
        private XYZ m_topPoint;
        /// <summary>
        /// Sets the rectangle's length direction and where the circle is split. It is scaled
        /// without being normalised, so it is expected to be unit length and at right angles to
        /// m_normal for the sizes to come out right.
        /// </summary>
        private XYZ m_startDir;

        public double Diameter1
        {
            set { m_diameter1 = value; }
        }
        public double Length
        {
            set { m_length = value; }
        }
        public double Width
        {
            set { m_width = value; }
        }
        public double Height
        {
            set { m_height = value; }
        }
        public double Angle
        {
            set { m_angle = value; }
        }
        public XYZ TopPoint
        {
            set { m_topPoint = value; }
        }
        public XYZ StartDir
        {
            set { m_startDir = value; }
        }

        /// <summary>
        /// 圆变方的Reduction
        /// </summary>
        /// <param name="m_revitApp"></param>
        /// <param name="m_familyDocument"></param>
        public void Cir_Rect_Reduction(Application m_revitApp, Document m_familyDocument)
        {
            XYZ xW;
            double mywide;
            XYZ p0, p1;
            double recText;
            XYZ pointPP;
            XYZ pointMP1;
            XYZ pointPP2;
            XYZ pointP3;
            XYZ pointM3;
            XYZ pointP2;
            XYZ pointM2;
            XYZ pointM0;
            XYZ pointM10;
            XYZ pointMP2;
            CurveArray curvesCir;
            CurveArray curvesRec;
            Arc arc0;
            Arc arc1;
            Arc arc2;
            Arc arc3;
            Arc arc4;
            Arc arc5;
            Arc arc6;
            Arc arc7;
            Line line1;
            Line line2;
            Line line3;
            Line line4;
            Line line5;
            Line line6;
            Line line7;
            Line line8;
            Unit myunit;
            FamilyItemFactory famFactory = null;
            Plane plane1 = null;
            Plane plane2 = null;
            SketchPlane sketchplane1 = null;
            SketchPlane sketchplane2 = null;
            Exception ex = null;

            try
            {
                famFactory = m_familyDocument.FamilyCreate;
                plane1 = PlaneExtension.Create(m_normal, m_basePoint, m_familyDocument);
                plane2 = PlaneExtension.Create(m_normal, m_topPoint, m_familyDocument);
                sketchplane1 = SketchPlane.Create(m_familyDocument, plane1);
                sketchplane2 = SketchPlane.Create(m_familyDocument, plane2);
                curvesCir = new CurveArray();
                curvesRec = new CurveArray();
                myunit = new Unit();
                // mywide is the base minimum: length and wall thickness are raised to at least
                // twice it and the diameter to at least once it, and the raised values are stored
                // back in the fields.
                mywide = myunit.mmTofeet(1.0);
                if (m_length < 2 * (mywide))
                    m_length = 2 * (mywide);
                if (m_height < 2 * (mywide))
                    m_height = mywide / 2;
                if (m_faceThickness < 2 * (mywide))
                    m_faceThickness = 2 * (mywide);
                if (m_diameter1 < mywide)
                    m_diameter1 = mywide;
                xW = new XYZ();
                // xW is the normalised in-plane direction at right angles to m_startDir; xW and
                // m_startDir serve as the two local axes of both profiles.
                xW = m_normal.CrossProduct(m_startDir);
                xW = xW.Normalize();
                // recText puts the circle's four split points at 45° between the axes, each lying
                // recText along both, since √(recText² + recText²) = d/2. For d = 100, recText ≈
                // 35.36, giving corners at (±35.36, ±35.36).
                recText = m_diameter1 / 2 / Math.Sqrt(2);
                p1 = xW.Multiply(recText);
                p1 = p1.Add(m_startDir.Multiply(recText));
                // p0 mirrors p1 across xW, pointM10 is the opposite corner and pointP2 mirrors p1
                // across m_startDir, so p1, p0, pointM10 and pointP2 go round the circle in turn.
                p0 = m_startDir.Multiply(2 * recText);
                p0 = p0.Negate();
                p0 = p1.Add(p0);
                pointM10 = xW.Multiply(2 * recText);
                pointM10 = pointM10.Negate();
                pointM10 = p0.Add(pointM10);
                pointP2 = m_startDir.Multiply(2 * recText);
                pointP2 = pointM10.Add(pointP2);
                // These four points lie on the circle on the axes, each half-way between two
                // neighbouring corners, and each is the through-point of one arc.
                pointPP = xW.Multiply(m_diameter1 / 2);
                pointMP2 = m_startDir.Multiply(-m_diameter1 / 2);
                pointM2 = xW.Multiply(-m_diameter1 / 2);
                pointM0 = m_startDir.Multiply(m_diameter1 / 2);

                // The offsets so far are relative to the origin; adding m_basePoint moves them
                // onto the lower plane.
                p1 = p1.Add(m_basePoint);
                p0 = p0.Add(m_basePoint);
                pointM10 = pointM10.Add(m_basePoint);
                pointP2 = pointP2.Add(m_basePoint);
                pointPP = pointPP.Add(m_basePoint);
                pointMP2 = pointMP2.Add(m_basePoint);
                pointM2 = pointM2.Add(m_basePoint);
                pointM0 = pointM0.Add(m_basePoint);
                // Arc.Create takes two ends and a point on the arc, so the four quarter arcs join
                // end to end into a closed circle with four segments, one for each rectangle edge.
                arc0 = Arc.Create(p1, p0, pointPP);
                arc1 = Arc.Create(p0, pointM10, pointMP2);
                arc2 = Arc.Create(pointM10, pointP2, pointM2);
                arc3 = Arc.Create(pointP2, p1, pointM0);
                curvesCir.Append(arc0);
                curvesCir.Append(arc1);
                curvesCir.Append(arc2);
                curvesCir.Append(arc3);
                // The corners start at (width/2, length/2) in the xW and m_startDir axes and then
                // step by -length, -width and +length. For width 300 and length 200 they are
                // (150,100), (150,-100), (-150,-100) and (-150,100).
                pointP3 = xW.Multiply(m_width / 2);
                pointP3 = pointP3.Add(m_startDir.Multiply(m_length / 2));

                pointM3 = m_startDir.Multiply(m_length);
                pointM3 = pointM3.Negate();
                pointM3 = pointP3.Add(pointM3);
                pointPP2 = xW.Multiply(m_width);
                pointPP2 = pointPP2.Negate();
                pointPP2 = pointM3.Add(pointPP2);
                pointMP1 = m_startDir.Multiply(m_length);
                pointMP1 = pointPP2.Add(pointMP1);
                // Adding m_topPoint shifts the corners onto the upper plane.
                pointP3 = pointP3.Add(m_topPoint);
                pointM3 = pointM3.Add(m_topPoint);
                pointPP2 = pointPP2.Add(m_topPoint);
                pointMP1 = pointMP1.Add(m_topPoint);
                line5 = Line.CreateBound(pointP3, pointM3);
                line6 = Line.CreateBound(pointM3, pointPP2);
                line7 = Line.CreateBound(pointPP2, pointMP1);
                line8 = Line.CreateBound(pointMP1, pointP3);

                curvesRec.Append(line5);
                curvesRec.Append(line6);
                curvesRec.Append(line7);
                curvesRec.Append(line8);

                // Both outlines are also added as model lines on their own sketch planes, apart
                // from the blend made from them next.
                famFactory.NewModelCurveArray(curvesCir, sketchplane1);
                famFactory.NewModelCurveArray(curvesRec, sketchplane2);

                // This is the solid outer blend, from the rectangle on the top plane to the circle
                // on the base plane. The sketch plane is the base one, so the rectangle loop must sit
                // on a parallel plane.
                Blend blend1 = famFactory.NewBlend(true, curvesRec, curvesCir, sketchplane1);

                // Fresh arrays hold the inner profiles, so the outer curves already used by blend1
                // are not mixed into them.
                curvesRec = new CurveArray();
                curvesCir = new CurveArray();
                // The inner radius is the outer radius less one wall, floored at half of mywide.
                // For d = 100 and a wall of 10 it is 40, and the same 45° split follows with t0 in
                // place of recText.
                double rec_radius = m_diameter1 / 2 - m_faceThickness;
                if (rec_radius < mywide / 2)
                    rec_radius = mywide / 2;
                double t0 = rec_radius / Math.Sqrt(2);
                p1 = xW.Multiply(t0);
                p1 = p1.Add(m_startDir.Multiply(t0));
                p0 = m_startDir.Multiply(2 * t0);
                p0 = p0.Negate();
                p0 = p1.Add(p0);
                pointM10 = xW.Multiply(2 * t0);
                pointM10 = pointM10.Negate();
                pointM10 = p0.Add(pointM10);
                pointP2 = m_startDir.Multiply(2 * t0);
                pointP2 = pointM10.Add(pointP2);
                pointPP = xW.Multiply(rec_radius);
                pointMP2 = m_startDir.Multiply(-rec_radius);
                pointM2 = xW.Multiply(-rec_radius);
                pointM0 = m_startDir.Multiply(rec_radius);

                p1 = p1.Add(m_basePoint);
                p0 = p0.Add(m_basePoint);
                pointM10 = pointM10.Add(m_basePoint);
                pointP2 = pointP2.Add(m_basePoint);
                pointPP = pointPP.Add(m_basePoint);
                pointMP2 = pointMP2.Add(m_basePoint);
                pointM2 = pointM2.Add(m_basePoint);
                pointM0 = pointM0.Add(m_basePoint);
                arc4 = Arc.Create(p1, p0, pointPP);
                arc5 = Arc.Create(p0, pointM10, pointMP2);
                arc6 = Arc.Create(pointM10, pointP2, pointM2);
                arc7 = Arc.Create(pointP2, p1, pointM0);
                curvesCir.Append(arc4);
                curvesCir.Append(arc5);
                curvesCir.Append(arc6);
                curvesCir.Append(arc7);

                // The inner rectangle shrinks each full side by two wall thicknesses. For a
                // width of 300 and a wall of 10, the inner width is 280, so each side wall matches
                // the thickness of the round wall.
                pointP3 = xW.Multiply((m_width - 2 * m_faceThickness) / 2);
                pointP3 = pointP3.Add(m_startDir.Multiply((m_length - 2 * m_faceThickness) / 2));
                pointM3 = m_startDir.Multiply(m_length - 2 * m_faceThickness);
                pointM3 = pointM3.Negate();
                pointM3 = pointP3.Add(pointM3);
                pointPP2 = xW.Multiply(m_width - 2 * m_faceThickness);
                pointPP2 = pointPP2.Negate();
                pointPP2 = pointM3.Add(pointPP2);
                pointMP1 = m_startDir.Multiply(m_length - 2 * m_faceThickness);
                pointMP1 = pointPP2.Add(pointMP1);
                pointP3 = pointP3.Add(m_topPoint);
                pointM3 = pointM3.Add(m_topPoint);
                pointPP2 = pointPP2.Add(m_topPoint);
                pointMP1 = pointMP1.Add(m_topPoint);
                // If the length or width equals twice the wall, one inner side has zero length,
                // Line.CreateBound throws and the error path runs.
                line1 = Line.CreateBound(pointP3, pointM3);
                line2 = Line.CreateBound(pointM3, pointPP2);
                line3 = Line.CreateBound(pointPP2, pointMP1);
                line4 = Line.CreateBound(pointMP1, pointP3);

                curvesRec.Append(line1);
                curvesRec.Append(line2);
                curvesRec.Append(line3);
                curvesRec.Append(line4);

                // The inner outlines are drawn as model lines too.
                famFactory.NewModelCurveArray(curvesRec, sketchplane2);
                famFactory.NewModelCurveArray(curvesCir, sketchplane1);

                // false makes this blend a void, built between the same two planes as the outer
                // solid.
                Blend blend2 = famFactory.NewBlend(false, curvesRec, curvesCir, sketchplane1);

                Element ele1 = m_familyDocument.GetElement(blend1.Id);
                Element ele2 = m_familyDocument.GetElement(blend2.Id);

                // The solid and void blends are joined into one geometry combination. Blends are
                // generic forms, so the casts to CombinableElement hold.
                CombinableElementArray listCEA = new CombinableElementArray();

                CombinableElement combElement1 = (CombinableElement)ele1;
                CombinableElement combElement2 = (CombinableElement)ele2;

                listCEA.Append(combElement1);
                listCEA.Append(combElement2);

                m_familyDocument.CombineElements(listCEA);
            }
            catch (Exception ex2)
            {
                // Any failing step ends here with the usual counting and logging; elements created
                // before the throw are not removed by this method.
                ex = ex2;
                m_errCount++;
                geomErr = 1;
                m_errorInfo += "QMDCir_Rect_Reduction/Unexpected exceptions occur When Creating Cir_Rect_Reduction : " + ex.ToString() + "\r\n";
            }
        }
    }
}

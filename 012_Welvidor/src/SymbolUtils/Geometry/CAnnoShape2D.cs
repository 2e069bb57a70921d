/*
 * Turns annotation outlines into fill curves. Most public methods build one filled shape
 * (triangle, quadrilateral, circle, sector or ring) in a fresh CBase2D, and on success they append
 * that CBase2D's curve array to the shared shapes list, so one instance collects many shapes
 * across calls. Quadrilaterals are reduced to triangles. A triangle that fails the acute test is
 * split recursively until createTriangle can fill each piece with an incircle plus three arcs. The
 * BYLine variants instead fill triangles with straight lines fanned from one vertex. Any exception
 * is caught in the method where it occurs, shown in a message box, counted, appended to the error
 * text and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils.Geometry
{
    internal class CAnnoShape2D
    {
        /// <summary>
        /// Count of exceptions caught by any method of this instance; the shown code only
        /// increments it, so it grows across calls.
        /// </summary>
        private int m_errCount;
        /// <summary>
        /// Accumulated exception dumps, one per CRLF-terminated line. It starts as null, which C#
        /// string concatenation treats as empty, so the first append works.
        /// </summary>
        private string m_errorInfo;
        /// <summary>
        /// One CurveArray per successfully built piece, in call order. If a later piece of a split
        /// polygon fails, pieces already added stay in the list.
        /// </summary>
        private List<CurveArray> m_shapes;

        public int errCount => m_errCount;
        public string errInfo => m_errorInfo;
        /// <summary>
        /// Returns the field itself, so a caller holding this list sees shapes added by later
        /// calls.
        /// </summary>
        public List<CurveArray> shapes => m_shapes;

        public CAnnoShape2D()
        {
            m_shapes = new List<CurveArray>();
        }


        //
        // 인수 점 3개로 이루어지는 삼각형 채우기
        //
        public bool newFilledPolyLine(
            XYZ endPoint0,
            XYZ endPoint1,
            XYZ endPoint2)
        {
            CTriangle triangle = null;
            XYZ[] pts;
            bool ret; Exception errMessage;

            pts = null;
            errMessage = null;

            try
            {
                // Acute triangles go straight to createTriangle. Anything else is split, and each
                // half goes back through this method, so splitting repeats until every piece
                // passes the acute test.
                triangle = new CTriangle();
                if (triangle.isAcuteTriangle(endPoint0, endPoint1, endPoint2))
                {
                    ret = createTriangle(endPoint0, endPoint1, endPoint2);
                    return ret;
                }

                // Only the first six returned points are used: indices 0-2 form one sub-triangle
                // and 3-5 the other.
                pts = triangle.divideInToTwo(endPoint0, endPoint1, endPoint2).ToArray();
                ret = newFilledPolyLine(
                    (XYZ)pts.GetValue(0), (XYZ)pts.GetValue(1), (XYZ)pts.GetValue(2));
                // && skips the second half when the first fails, leaving only the first half's
                // curves in shapes.
                ret = ret &&
                    newFilledPolyLine(
                    (XYZ)pts.GetValue(3), (XYZ)pts.GetValue(4), (XYZ)pts.GetValue(5));
                return ret;
            }
            catch (Exception e)
            {
                // Recursive calls catch their own exceptions and return false, so each exception
                // produces exactly one message box and one count.
                errMessage = e;
                System.Windows.Forms.MessageBox.Show(errMessage.Message, "Exception!", System.Windows.Forms.MessageBoxButtons.OK);
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur : " + errMessage.ToString() + "\r\n";
                return false;

            }
        }


        //
        // 인수 점 4개로 이루어지는 사각형 채우기
        //
        public bool newFilledPolyLine(
            XYZ endPoint0,
            XYZ endPoint1,
            XYZ endPoint2,
            XYZ endPoint3)
        {
            Line line0; Line line1;
            XYZ intersectPoint;
            bool intersect01 = false, intersect23 = false;
            CSupport support = null;
            line0 = null; line1 = null; intersectPoint = null;
            Exception errMessage;

            errMessage = null;

            try
            {
                // The edge checks run in order 0-1, 1-2, 2-3, 3-0, and the first edge shorter than
                // 0.1 drops one of its endpoints. For example, (0,0),(0.05,0),(5,0),(5,5) becomes
                // the triangle (0.05,0),(5,0),(5,5). The threshold uses the same units as the
                // coordinates.
                support = new CSupport();

                // 1. 일단 외곽선을 이어보고
                // 외곽선의 어느 하나의 길이가 0.1보다 작다면 꼭지점의 위치가 거의 겹치고 있는 것
                // 그렇다면 삼각형을 채운다.
                if (endPoint0.DistanceTo(endPoint1) < 0.1)
                    return newFilledPolyLine(endPoint1, endPoint2, endPoint3);
                if (endPoint1.DistanceTo(endPoint2) < 0.1)
                    return newFilledPolyLine(endPoint0, endPoint2, endPoint3);
                if (endPoint2.DistanceTo(endPoint3) < 0.1)
                    return newFilledPolyLine(endPoint0, endPoint1, endPoint3);
                // For edge 3-0 the kept triangle retains point 0 but passes it last.
                if (endPoint3.DistanceTo(endPoint0) < 0.1)
                    return newFilledPolyLine(endPoint1, endPoint2, endPoint0);

                // 2. 점의 배치가 엑스자로 배치되는지 아닌지 검사
                line0 = null; line1 = null;
                intersect01 = false; intersect23 = false;
                intersectPoint = null;

                // intersect01 is set to true when GetIntersection returns null for sides 0-1 and
                // 2-3, so true means that pair gave no point. intersect23 works the same way for
                // sides 1-2 and 3-0.
                line0 = Line.CreateBound(endPoint0, endPoint1);
                line1 = Line.CreateBound(endPoint2, endPoint3);
                intersectPoint = support.GetIntersection(line0, line1);
                if (intersectPoint == null) intersect01 = true;
                // Saved because intersectPoint is overwritten by the second test.
                XYZ intersectPoint01 = intersectPoint;

                line0 = Line.CreateBound(endPoint1, endPoint2);
                line1 = Line.CreateBound(endPoint3, endPoint0);
                intersectPoint =support.GetIntersection(line0, line1);
                if (intersectPoint == null) intersect23 = true;

                // 3. 그럴 일은 없겠지만
                // 만약 두개모두 엑스 자로 배치되어 있다면 그냥 사각형의 모습을 취하고 있는 것
                // 1번 과 2번찍은 나눔
                if (intersect01 && intersect23)
                {
                    // Neither pair of opposite sides gave a point, so the diagonal 0-2 splits the
                    // outline into triangles 0-1-2 and 2-3-0.
                    return (newFilledPolyLine(endPoint0, endPoint1, endPoint2) &&
                        newFilledPolyLine(endPoint2, endPoint3, endPoint0)) == true ? true : false;
                }
                // 4. ㄴ ㄱ 모양이어도 1번 2번 찍은 나눔
                if (!intersect01 & intersect23)
                {
                    // Only sides 0-1 and 2-3 cross, a bow-tie order. The two lobes share that
                    // crossing point: one with corners 3 and 0, the other with corners 1 and 2.
                    return (newFilledPolyLine(intersectPoint01, endPoint3, endPoint0) &&
                        newFilledPolyLine(intersectPoint01, endPoint1, endPoint2)) == true ? true : false;
                }
                // 5. ㄴ ㄱ 모양이어도 1번 2번 찍은 나눔
                if (intersect01 & !intersect23)
                {
                    // Mirror case: only sides 1-2 and 3-0 cross, so the lobes around the second
                    // crossing point are ip-0-1 and ip-2-3.
                    return (newFilledPolyLine(intersectPoint, endPoint0, endPoint1) &&
                        newFilledPolyLine(intersectPoint, endPoint2, endPoint3)) == true ? true : false;
                }

            }
            catch (Exception e)
            {
                errMessage = e;
                System.Windows.Forms.MessageBox.Show(errMessage.Message, "Exception!", System.Windows.Forms.MessageBoxButtons.OK);
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur : " + errMessage.ToString() + "\r\n";
                return false;
            }

            // Reached when both side pairs return an intersection point; nothing is added and
            // false is returned.
            return false;
        }

        //
        // 인수 점 3개로 이루어지는 삼각형 채우기
        //
        public bool createTriangle(
            XYZ endPoint0,
            XYZ endPoint1,
            XYZ endPoint2)
        {
            CBase2D base2D = null;
            CTriangle triangle = null;
            XYZ centerOfIncircle = null;
            XYZ[] threeArcPoints;
            Exception errMessage;

            threeArcPoints = null;
            errMessage = null;

            try
            {
                // Both helpers are created per call, so the curves recorded at the end belong to
                // this triangle alone.
                base2D = new CBase2D();
                triangle = new CTriangle();

                // 2. 내접원의 중심과 반지름을 구한다.
                centerOfIncircle = triangle.centerOfIncentralCircle(endPoint0, endPoint1, endPoint2);
                double radiusOfIncircle = triangle.radiusOfIncenralCicle(endPoint0, endPoint1, endPoint2);

                // 3. 내접원을 Revit 평면에 그림
                base2D.newCircle(centerOfIncircle, radiusOfIncircle);

                // newCircle is called before the arcs and its return value is ignored.
                // calcThreeArcs must return exactly six points; otherwise ret stays false and
                // nothing is recorded.
                threeArcPoints = triangle.calcThreeArcs(endPoint0, endPoint1, endPoint2).ToArray();
                bool ret = false;
                if (threeArcPoints.Length == 6) {
                    ret = true;
                    int i; short j; short k;
                    // Each pass pairs point i with the next of points 0-2 (wrapping) and with
                    // point i+3: i=0 uses 0,1,3; i=1 uses 1,2,4; i=2 uses 2,0,5. The
                    // non-short-circuit & still attempts every arc after a failure, but any
                    // failure keeps the triangle out of shapes.
                    for (i = 0; i < 3; i++)
                    {
                        j = (short)(i + 1);
                        // j wraps from 3 back to 0, which happens only at i=2.
                        k = (short)(i + 3); if (j > 2) j = (short)(j - 3);
                        ret = ret & base2D.newArc(
                            (XYZ)threeArcPoints.GetValue(i),
                            (XYZ)threeArcPoints.GetValue(j),
                            (XYZ)threeArcPoints.GetValue(k));
                    }
                    if(ret)
                        this.m_shapes.Add(base2D.curves);
                }

                return ret;
            }
            catch (Exception e)
            {
                errMessage = e;
                System.Windows.Forms.MessageBox.Show(errMessage.Message, "Exception!", System.Windows.Forms.MessageBoxButtons.OK);
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur : " + errMessage.ToString() + "\r\n";
                return false;

            }
        }

        // 삼각형 그리기
        public bool newFilledPolyLineBYLine(
            XYZ endPoint0,
            XYZ endPoint1,
            XYZ endPoint2,
            double ScaleFactor)
        {
            CBase2D base2D  = null;
            Exception errMessage = null;
            double dist01;
            XYZ startPoint, endPoint, thirdPoint, dir, midPoint;
            startPoint = null; endPoint = null; thirdPoint = null;

            try
            {
                // The three outline edges are drawn first. Hatch lines are then fanned from the
                // vertex opposite the shortest edge to evenly spaced points on that edge.
                base2D = new CBase2D();
                base2D.newLine(endPoint0, endPoint1);
                base2D.newLine(endPoint1, endPoint2);
                base2D.newLine(endPoint2, endPoint0);

                thirdPoint = null;
                startPoint = null;
                endPoint = null;
                dist01 = endPoint0.DistanceTo(endPoint1);
                startPoint = endPoint0;
                endPoint = endPoint1;
                thirdPoint = endPoint2;

                // Strict < keeps the earlier edge on ties, so an equilateral triangle hatches edge
                // 0-1 from point 2.
                if (endPoint1.DistanceTo(endPoint2) < dist01)
                {
                    dist01 = endPoint1.DistanceTo(endPoint2);
                    startPoint = endPoint1;
                    endPoint = endPoint2;
                    thirdPoint = endPoint0;
                }
                if (endPoint2.DistanceTo(endPoint0) < dist01)
                {
                    dist01 = endPoint2.DistanceTo(endPoint0);
                    startPoint = endPoint2;
                    endPoint = endPoint0;
                    thirdPoint = endPoint1;
                }
                // Spacing scales with ScaleFactor. For example, ScaleFactor 100 gives interval 3,
                // and a shortest edge of 30 gives count 10. The loop then draws count-1 = 9 lines
                // meeting the edge at 3, 6, ..., 27 from startPoint, leaving both endpoints to the
                // outline.
                double interval = 0.03*ScaleFactor;

                // Math.Round defaults to banker's rounding, so a ratio of 2.5 becomes 2. A count
                // of 1 or less draws no hatch lines, only the outline.
                int count = (int)Math.Round(dist01 / interval);

                dir = endPoint.Subtract(startPoint);
                dir = dir.Normalize();

                midPoint = new XYZ(startPoint.X, startPoint.Y, startPoint.Z);
                for (int i = 0; i < count-1; i++)
                {
                    midPoint = midPoint.Add(dir.Multiply(interval));
                    base2D.newLine(thirdPoint, midPoint);
                }
                // No CBase2D result is checked here: the curves are added and true returned
                // whenever no exception occurs.
                m_shapes.Add(base2D.curves);

                return true;
            }
            catch (Exception e)
            {
                errMessage = e;
                System.Windows.Forms.MessageBox.Show(errMessage.Message, "Exception!", System.Windows.Forms.MessageBoxButtons.OK);
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur : " + errMessage.ToString() + "\r\n";
                return false;
            }
        }

        //
        // 인수 점 4개로 이루어지는 사각형 채우기
        //
        public bool newFilledPolyLineBYLine(
            XYZ endPoint0,
            XYZ endPoint1,
            XYZ endPoint2,
            XYZ endPoint3,
            double ScaleFactor)
        {
            Line line0; Line line1;
            XYZ intersectPoint;
            bool intersect01 = false, intersect23 = false;
            CSupport support = null;
            line0 = null; line1 = null; intersectPoint = null;
            Exception errMessage;

            errMessage = null;

            try
            {
                // Same reduction as the four-point newFilledPolyLine. ScaleFactor is passed
                // through, so every resulting triangle is hatched at the same spacing.
                support = new CSupport();

                // 1. 일단 외곽선을 이어보고
                // 외곽선의 어느 하나의 길이가 0.1보다 작다면 꼭지점의 위치가 거의 겹치고 있는 것
                // 그렇다면 삼각형을 채운다.
                if (endPoint0.DistanceTo(endPoint1) < 0.1)
                    return newFilledPolyLineBYLine(endPoint1, endPoint2, endPoint3, ScaleFactor);
                if (endPoint1.DistanceTo(endPoint2) < 0.1)
                    return newFilledPolyLineBYLine(endPoint0, endPoint2, endPoint3, ScaleFactor);
                if (endPoint2.DistanceTo(endPoint3) < 0.1)
                    return newFilledPolyLineBYLine(endPoint0, endPoint1, endPoint3, ScaleFactor);
                if (endPoint3.DistanceTo(endPoint0) < 0.1)
                    return newFilledPolyLineBYLine(endPoint1, endPoint2, endPoint0, ScaleFactor);

                // 2. 점의 배치가 엑스자로 배치되는지 아닌지 검사
                line0 = null; line1 = null;
                intersect01 = false; intersect23 = false;
                intersectPoint = null;

                line0 = Line.CreateBound(endPoint0, endPoint1);
                line1 = Line.CreateBound(endPoint2, endPoint3);
                intersectPoint = support.GetIntersection(line0, line1);
                if (intersectPoint == null) intersect01 = true;
                XYZ intersectPoint01 = intersectPoint;

                line0 = Line.CreateBound(endPoint1, endPoint2);
                line1 = Line.CreateBound(endPoint3, endPoint0);
                intersectPoint = support.GetIntersection(line0, line1);
                if (intersectPoint == null) intersect23 = true;

                // 3. 그럴 일은 없겠지만
                // 만약 두개모두 엑스 자로 배치되어 있다면 그냥 사각형의 모습을 취하고 있는 것
                // 1번 과 2번찍은 나눔
                if (intersect01 && intersect23)
                {
                    return (newFilledPolyLineBYLine(endPoint0, endPoint1, endPoint2, ScaleFactor) &&
                        newFilledPolyLineBYLine(endPoint2, endPoint3, endPoint0, ScaleFactor)) == true ? true : false;
                }
                // 4. ㄴ ㄱ 모양이어도 1번 2번 찍은 나눔
                if (!intersect01 & intersect23)
                {
                    return (newFilledPolyLineBYLine(intersectPoint01, endPoint3, endPoint0, ScaleFactor) &&
                        newFilledPolyLineBYLine(intersectPoint01, endPoint1, endPoint2, ScaleFactor)) == true ? true : false;
                }
                // 5. ㄴ ㄱ 모양이어도 1번 2번 찍은 나눔
                if (intersect01 & !intersect23)
                {
                    return (newFilledPolyLineBYLine(intersectPoint, endPoint0, endPoint1, ScaleFactor) &&
                        newFilledPolyLineBYLine(intersectPoint, endPoint2, endPoint3, ScaleFactor)) == true ? true : false;
                }

            }
            catch (Exception e)
            {
                errMessage = e;
                System.Windows.Forms.MessageBox.Show(errMessage.Message, "Exception!", System.Windows.Forms.MessageBoxButtons.OK);
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur : " + errMessage.ToString() + "\r\n";
                return false;
            }

            // As in the unhatched version, intersection points found for both side pairs fall
            // through to false with nothing added.
            return false;
        }


        // 원채우기
        public bool newFilledCircle(XYZ centerPoint, double radius)
        {
            Exception errMessage = null;
            CBase2D base2D = null;

            try
            {
                base2D = new CBase2D();
                // The outline comes from a single newTwoArcCircle call; its curves are recorded
                // only when that call reports success.
                bool ret = base2D.newTwoArcCircle(centerPoint, radius);
                if (ret) { m_shapes.Add(base2D.curves); return true; }
                else return false;
            }
            catch (Exception e)
            {
                errMessage = e;
                System.Windows.Forms.MessageBox.Show(errMessage.Message, "Exception!", System.Windows.Forms.MessageBoxButtons.OK);
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur : " + errMessage.ToString() + "\r\n";
                return false;
            }
        }

        // 부채꼴 채우기
        public bool newFilledSegment(XYZ centerPoint, double radius,
            double angle, XYZ xAxis, XYZ yAxis)
        {
            Exception errMessage = null;
            CBase2D base2D = null;

            try
            {
                base2D = new CBase2D();
                // The sector is a single newArc call spanning 0 to angle with the given axes; its
                // curves are recorded only on success.
                bool ret = base2D.newArc(centerPoint, radius, 0, angle, xAxis, yAxis);
                if (ret) 
                {
                    m_shapes.Add(base2D.curves);
                    return true;
                }
                else return false;
            }
            catch (Exception e)
            {
                errMessage = e;
                System.Windows.Forms.MessageBox.Show(errMessage.Message, "Exception!", System.Windows.Forms.MessageBoxButtons.OK);
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur : " + errMessage.ToString() + "\r\n";
                return false;
            }
        }

        // 고리 채우기
        public bool newFilledRingSector(XYZ centerPoint, double radius,
            double width, double angle, XYZ xAxis, XYZ yAxis)
        {
            Exception errMessage = null;
            CBase2D base2D = null;
            bool ret;

            try
            {
                base2D= new CBase2D();
                // Draws count+1 = 9 concentric arcs, from radius inward to radius - width in steps
                // of width/8. For example, radius 10 and width 4 give radii 10, 9.5, ..., 6.
                int count = 8;
                double interval = width / count;
                double currentRadius = radius;
                ret = true;
                for (int i = 0; i < count+1; i++)
                {
                    // & rather than && attempts every arc; a single failure keeps the whole ring
                    // out of shapes.
                    ret = ret & base2D.newArc(centerPoint, currentRadius, 0, angle, xAxis, yAxis);
                    currentRadius = currentRadius - interval;
                }

                if (ret) { m_shapes.Add(base2D.curves); return true; }
                else return false;
            }
            catch (Exception e)
            {
                errMessage = e;
                System.Windows.Forms.MessageBox.Show(errMessage.Message, "Exception!", System.Windows.Forms.MessageBoxButtons.OK);
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur : " + errMessage.ToString() + "\r\n";
                return false;

            }
        }

        // 고리 채우기
        public bool newFilledRingSegment(XYZ centerPoint, double radius,
            double width, double angle, XYZ xAxis, XYZ yAxis)
        {
            Exception errMessage = null;
            CBase2D base2D = null;
            bool ret;
            Arc arc = null;
            XYZ p0, p1, midP, centerP, dir, arcCenterToMidPoint, w, onePoint, twoPoint, threePoint;
            Line lin0, lin1;
            Autodesk.Revit.DB.XYZ sumPoint = null;

            double len;
            onePoint = null;
            twoPoint = null;
            threePoint = null;
            lin0 = null;
            lin1 = null;
            w = null;
            dir = null;
            arcCenterToMidPoint = null;
            centerP = null;
            midP = null;
            p0 = null;
            p1 = null;

            try
            {
                base2D = new CBase2D();
                int count = 8;
                double interval = width / count;
                double currentRadius = radius;
                ret = true;

                // 반지름이 가장 큰 호를 그립니다.
                arc = null;
                // The ref overload returns the outer arc, so its end points, its midpoint
                // (normalized parameter 0.5) and its center can be read back. These are converted
                // with CUnit.feetTommXYZ before the inner curves are built.
                ret = base2D.newArc(centerPoint, radius, 0, angle, xAxis, yAxis, ref arc);
                p0 = CUnit.feetTommXYZ(arc.GetEndPoint(0));
                p1 = CUnit.feetTommXYZ(arc.GetEndPoint(1));
                midP = CUnit.feetTommXYZ(arc.Evaluate(0.5, true));
                centerP = CUnit.feetTommXYZ(arc.Center);

                // 원호모양이 만들어졌으면 가운데 호에서 바깥쪽으로 직선을 그어야됨
                // 첫번째 직선

                dir = p0.Subtract(p1).Normalize();
                // Equals width * sin(angle/2): the difference between the half-chords at radius
                // and at radius - width. For example, radius 10, width 2 and angle π/2 give 2 ×
                // 0.7071 ≈ 1.414.
                len = radius * Math.Sin(angle / 2.0) - (radius - width) * Math.Sin(angle / 2.0);

                // onePoint and twoPoint are the outer end points moved toward each other along the
                // chord by len, one from each end.
                onePoint = p1.Add(dir.Multiply(len));

                // Points from the arc midpoint toward the center, so adding width times it gives
                // the inner-edge point on the symmetry axis.
                arcCenterToMidPoint = centerP.Subtract(midP).Normalize();

                sumPoint = midP.Add(arcCenterToMidPoint.Multiply(width));

                dir = p1.Subtract(p0).Normalize();

                twoPoint = p0.Add(dir.Multiply(len));

                // Arc through the two shortened chord points and that axis point forms the inner
                // edge of the segment.
                ret = ret & base2D.newArc(onePoint, twoPoint, sumPoint);

                double interval2 = len / count;
                // lin0 and lin1 run from each outer end point to its shortened counterpart; the
                // loop interpolates along both.
                lin0 = Line.CreateBound(p1, onePoint);
                lin1 = Line.CreateBound(p0, twoPoint);

                // For i = 1..8 the radius steps inward by width/8 and ratio = i/8. Each arc joins
                // the matching points on lin0 and lin1 through the axis point currentRadius from
                // the center. At i = 8 the ends reach the shortened chord points and the radius
                // reaches radius - width.
                for (int i = 1; i < count + 1; i++)
                {
                    currentRadius = currentRadius - interval;
                    threePoint = centerP.Add(arcCenterToMidPoint.Negate().Multiply(currentRadius));

                    double ratio = ((double)i/(double)count);
                    // sumPoint and onePoint are reused here as scratch points; lin0 and lin1
                    // already hold the earlier values.
                    sumPoint = lin0.Evaluate(ratio, true);
                    onePoint = lin1.Evaluate(ratio, true);
                    ret = ret & base2D.newArc(sumPoint, onePoint, threePoint);
                }

                // All ten newArc calls (outer, inner and eight in the loop) must succeed for the
                // shape to be recorded.
                if (ret) { m_shapes.Add(base2D.curves); return true; }
                else return false;
            }
            catch (Exception e)
            {
                errMessage = e;
                System.Windows.Forms.MessageBox.Show(errMessage.Message, "Exception!", System.Windows.Forms.MessageBoxButtons.OK);
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur : " + errMessage.ToString() + "\r\n";
                return false;

            }
        }

    }
}

using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.SymbolUtils.Utility
{
    /// <summary>
    /// This class is used to create an circle in any triangle.
    /// </summary>
    class CTriangle
    {
        /// <summary>
        /// This fuctions devides the 3 points in to 2 lists. The first point is a endpoint (endPoint0, endPoint1), 
        /// the other two points (the second and the third point) are sorted respectively to the point with the smallest angle.
        /// E.g endPoint0 is a endpoint, endPoint1 is the next point to endpoint0, otherPoint is the next point to endpoint1 or next point to endpoint0.
        /// If endPoint0 and endPoint1 are two nearest points for the triangle, endPoint1 and otherPoint are second nearest points,
        /// the ourput is a list which has the 3 points and the points are sorted respectively to the point with the smallest angle
        /// {endPoint0,otherPoint,endPoint1}.
        /// or {endPoint1,otherPoint,endPoint0} for the case endPoint0 and otherPoint are sorted nearest points. 3 endpoints        
        /// </summary>
        /// <param name="endPoint0">Endpoint0</param>
        /// <param name="endPoint1">Endpoint1</param>
        /// <param name="otherPoint">Otherpoint</param>
        /// <returns>A list with the smallest angle edge with given endPoint0, endPoint1 and otherPoint</returns>
        List<XYZ> smallestAngleEdgeWithGivenEdge(XYZ endPoint0, XYZ endPoint1, XYZ otherPoint)
        {
            // Returns null if any point is null; callers that iterate the result must check for
            // that.
            List<XYZ> uRet = null;

            uRet = new List<XYZ>();
            if (endPoint0 != null && endPoint1 != null && otherPoint != null)
            {
                double angleForOtherPoint, angleForEndPoint1;

                // AngleTo returns an angle between 0 and pi, so after the folding below both
                // angles lie between 0 and pi/2.
                angleForOtherPoint = otherPoint.Subtract(endPoint0).AngleTo(endPoint1.Subtract(endPoint0));
                angleForEndPoint1 = endPoint0.Subtract(endPoint1).AngleTo(otherPoint.Subtract(endPoint1));
                //An angle greater than 90° is replaced by 180° - angle.
                if (angleForOtherPoint > Math.PI / 2)
                    angleForOtherPoint = Math.PI - angleForOtherPoint;
                if (angleForEndPoint1 > Math.PI / 2)
                    angleForEndPoint1 = Math.PI - angleForEndPoint1;

                // When the two angles are equal, the else branch is taken and endPoint1 comes
                // first.
                if (angleForOtherPoint < angleForEndPoint1)
                {
                    uRet.Add(endPoint0);
                    uRet.Add(otherPoint);
                    uRet.Add(endPoint1);
                }
                else
                {
                    uRet.Add(endPoint1);
                    uRet.Add(otherPoint);
                    uRet.Add(endPoint0);
                }
                return uRet;
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// This function calculates the thrid point of a arc. 
        /// The arc starts at the first point of the sorted points, is tangent there to the edge to the second point
        /// and ends at the third point. The returned point lies in the middle of this arc.
        /// </summary>
        /// <param name="endPoint0">Endpoint0</param>
        /// <param name="endPoint1">Endpoint1</param>
        /// <param name="otherPoint">Otherpoint</param>
        /// <returns>The middle point of the arc.</returns>
        XYZ thirdPointOfArc(XYZ endPoint0, XYZ endPoint1, XYZ otherPoint)
        {
            double a, c;
            XYZ centerPoint;
            bool aNull, cNull, xNull, mNull;
            double m, yy, x, y;
            short counterP;
            XYZ aPoint;
            double aStraightLineRadius;
            XYZ calcDirection;
            double aWidth;
            XYZ directionForSpecialChack;
            List<XYZ> aList = null;
            aPoint = null;
            centerPoint = null;
            directionForSpecialChack = null;
            calcDirection = null;
            // The caller's arguments are overwritten with the reordered points; a null list makes
            // the foreach throw.
            aList = smallestAngleEdgeWithGivenEdge(endPoint0, endPoint1, otherPoint);
            counterP = 0;
            foreach (var T in aList)
            {
                aPoint = T;
                if (aPoint != null)
                {
                    if (counterP == 0)
                        endPoint0 = aPoint;
                    else if (counterP == 1)
                        endPoint1 = aPoint;
                    else if (counterP == 2)
                        otherPoint = aPoint;
                    ++counterP;
                }
            }
            //Initiate
            a = 0.0d;
            c = 0.0d;
            m = 0.0d;
            y = 0.0d;
            yy = 0.0d;
            x = 0.0d;
            aStraightLineRadius = 0.0d;
            aNull = false;
            cNull = false;
            xNull = false;
            mNull = false;

            //Center point is calculated in the center of line from endPoint0 to otherPoint
            centerPoint = endPoint0.Add(otherPoint);
            centerPoint = centerPoint.Divide(2.0d);

            #region calculation of a and c
            // Exact zero comparisons treat only perfectly axis-aligned edges as special; nearly
            // aligned edges give very large slopes.
            if ((endPoint1.Y - endPoint0.Y) == 0 || (endPoint1.X - endPoint0.X) == 0)
            {
                if ((endPoint1.Y - endPoint0.Y) == 0)
                {
                    a = endPoint0.X;
                    aNull = true;
                }
                if ((endPoint1.X - endPoint0.X) == 0)
                {
                    c = endPoint0.Y;
                    cNull = true;
                }
            }
            else if ((otherPoint.Y - endPoint0.Y) == 0 || (otherPoint.X - endPoint0.X) == 0)
            {
                if ((otherPoint.Y - endPoint0.Y) == 0)
                {
                    a = centerPoint.X;
                    xNull = true;
                }
                if ((otherPoint.X - endPoint0.X) == 0)
                {
                    c = centerPoint.Y;
                    mNull = true;
                }
            }
            // yy is the slope of the perpendicular to edge endPoint0-endPoint1 through endPoint0,
            // and y is its intercept; the arc centre lies on this line, so the arc is tangent to
            // that edge.
            if (!aNull && !cNull)
            {
                // Example: endPoint0 (0,0) and endPoint1 (2,1) give m 0.5, yy -2, y 0.
                m = (endPoint1.Y - endPoint0.Y) / (endPoint1.X - endPoint0.X);
                yy = (-1) * (1 / m);
                y = endPoint0.Y - yy * endPoint0.X;
            }
            // x is the slope of the perpendicular bisector of endPoint0-otherPoint, and
            // aStraightLineRadius holds its intercept; the arc centre lies on this line as well.
            if (!xNull && !mNull)
            {
                aStraightLineRadius = (otherPoint.Y - endPoint0.Y) / (otherPoint.X - endPoint0.X);
                x = (-1) * (1 / aStraightLineRadius);
                aStraightLineRadius = centerPoint.Y - x * centerPoint.X;//Reuse the variable aStraightLineRadius
            }

            // When both lines are generic, the centre (a,c) is their intersection; yy equal to x,
            // meaning parallel lines, divides by zero.
            if (!aNull && !cNull && !xNull && !mNull)
            {
                a = (aStraightLineRadius - y) / (yy - x);
                c = x * a + aStraightLineRadius;
            }
            else if (aNull && !cNull && !xNull && !mNull)
            {
                c = x * a + aStraightLineRadius;
            }
            else if (!aNull && cNull && !xNull && !mNull)
            {
                a = (c - aStraightLineRadius) / x;
            }
            else if (!aNull && !cNull && xNull && !mNull)
            {
                c = yy * a + y;
            }
            else if (!aNull && !cNull && !xNull && mNull)
            {
                a = (c - y) / yy;
            }
            #endregion
            // The centre keeps the Z of endPoint0, so the result is planar in XY at that height.
            calcDirection = new XYZ(a, c, endPoint0.Z);

            //Get radius of the arc
            aWidth = calcDirection.DistanceTo(endPoint0);
            //Direction from the arc center to the middle of endPoint0 and otherPoint
            centerPoint = centerPoint.Subtract(calcDirection);
            //Normalize direction.
            directionForSpecialChack = centerPoint.Normalize();
            // The returned point lies one radius from the centre towards the midpoint of the
            // chord, which is the middle of the arc.
            centerPoint = calcDirection.Add(directionForSpecialChack.Multiply(aWidth));

            return centerPoint;
        }

        /// <summary>
        /// This fuction check the triangle is an accute triangle.
        /// </summary>
        /// <param name="point1">Triangle point.</param>
        /// <param name="point2">Triangle point.</param>
        /// <param name="point3">Triangle point.</param>
        /// <returns>true, if each angle in triangle is lesser 90°.</returns>
        public bool isAcuteTriangle(XYZ point1, XYZ point2, XYZ point3)
        {
            // A null point gives false, the same result as a non-acute triangle.
            if (point1 != null && point2 != null && point3 != null)
            {
                double alphaAngle, betaAngle, gamaAngle;

                alphaAngle = point2.Subtract(point1).AngleTo(point3.Subtract(point1));              //Angle between point2 and point3 from point1
                betaAngle = point1.Subtract(point2).AngleTo(point3.Subtract(point2));               //Angle between point3 and point1 from point2
                gamaAngle = point1.Subtract(point3).AngleTo(point2.Subtract(point3));               //Angle between point1 and point2 from point3

                // Right angles count as acute here because the test uses <=.
                if (alphaAngle <= Math.PI / 2 && betaAngle <= Math.PI / 2 && gamaAngle <= Math.PI / 2)
                    return true;
                //Attention if you have an long line consisting out of three points, and the third point has the same coordinate as one of the point from the 2, the result of this calculation is allways an accute triangle. (becaus of the calculation)
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// This function devides a triangle into two triangles.
        /// If one angle is greater than 90° the triangle is a nontriangle.
        /// If the function isAcuteTriangle(point1,point2,point3) describes a true,
        /// make no sense to call this function.
        /// If you have an nontriangle this function devides it into two triangles
        /// by the middle point of the edge opposite to the obtuse angle.
        /// When all angles less than 90° you can call the function: calcThreeArcs(.) 
        /// </summary>
        /// <param name="point1">Point of Triangle</param>
        /// <param name="point2">Point of Triangle</param>
        /// <param name="point3">Point of Triangle</param>
        /// <returns>List with two triangles defined intego sixth points.(PreviosTriangleDefinied, PreviosTriangleDefinied, PreviosTriangleDefinied, 
        /// NewTriangleDefinied, NewTriangleDefinied, NewTriangleDefinied)</returns>
        public List<XYZ> divideInToTwo(XYZ point1, XYZ point2, XYZ point3)
        {
            List<XYZ> returnPointList = null;
            XYZ middlePointFrom2And3; //Middle point between point2 and point3
            XYZ middlePointFrom1And3; //Middle point between point3 and point1
            XYZ middlePointFrom1And2; //Middle point between point1 and point2

            returnPointList = new List<XYZ>();
            if (point1 != null && point2 != null && point3 != null)
            {
                double alphaAngle, betaAngle, gamaAngle;

                alphaAngle = point2.Subtract(point1).AngleTo(point3.Subtract(point1));              //Angle between point2 and point3 from point1
                betaAngle = point1.Subtract(point2).AngleTo(point3.Subtract(point2));               //Angle between point3 and point1 from point2
                gamaAngle = point1.Subtract(point3).AngleTo(point2.Subtract(point3));               //Angle between point1 and point2 from point3

                // Only the first obtuse angle found is handled; a triangle can have at most one.
                if (alphaAngle > Math.PI / 2)
                {
                    // XYZ.Divide never returns null, so the else branches below are never reached.
                    middlePointFrom2And3 = point2.Add(point3).Divide(2.0d);
                    if (middlePointFrom2And3 != null)
                    {
                        // Both halves share the obtuse vertex and the midpoint of the opposite
                        // edge, each listed as three consecutive points.
                        returnPointList.Add(point1);
                        returnPointList.Add(point2);
                        returnPointList.Add(middlePointFrom2And3);
                        returnPointList.Add(point1);
                        returnPointList.Add(middlePointFrom2And3);
                        returnPointList.Add(point3);
                        return returnPointList;
                    }
                    else
                    {
                        return returnPointList;
                    }
                }
                else if (betaAngle > Math.PI / 2)
                {
                    middlePointFrom1And3 = point3.Add(point1).Divide(2.0d);
                    if (middlePointFrom1And3 != null)
                    {
                        returnPointList.Add(point2);
                        returnPointList.Add(point1);
                        returnPointList.Add(middlePointFrom1And3);
                        returnPointList.Add(point2);
                        returnPointList.Add(middlePointFrom1And3);
                        returnPointList.Add(point3);
                        return returnPointList;
                    }
                    else
                    {
                        return returnPointList;
                    }
                }
                else if (gamaAngle > Math.PI / 2)
                {
                    middlePointFrom1And2 = point1.Add(point2).Divide(2.0d);
                    if (middlePointFrom1And2 != null)
                    {
                        returnPointList.Add(point3);
                        returnPointList.Add(point1);
                        returnPointList.Add(middlePointFrom1And2);
                        returnPointList.Add(point3);
                        returnPointList.Add(middlePointFrom1And2);
                        returnPointList.Add(point2);
                        return returnPointList;
                    }
                    else
                    {
                        return returnPointList;
                    }
                }
                else
                {
                    // An empty list means no angle is obtuse or a point was null.
                    return returnPointList;
                }
            }
            else
            {
                return returnPointList;
            }
        }

        /// <summary>
        /// This function calculates the radius of the incentral circle (a circle inside of triangle).
        /// </summary>
        /// <param name="point1">First point of triangle</param>
        /// <param name="point2">Second point of triangle</param>
        /// <param name="point3">Third point of Triangle</param>
        /// <returns>The radius of incentral circle</returns>
        public double radiusOfIncenralCicle(XYZ point1, XYZ point2, XYZ point3)
        {
            double m, radius, halbCircumference;
            // This is the shoelace area using X and Y only, so Z is ignored here although the side
            // lengths below use 3D distances.
            m = System.Math.Abs(0.5 * (point1.X * (point2.Y - point3.Y) + point2.X * (point3.Y - point1.Y) + point3.X * (point1.Y - point2.Y)));
            halbCircumference = (point1.DistanceTo(point2) + point2.DistanceTo(point3) + point3.DistanceTo(point1))/2;
            // r = area / semiperimeter; example 3-4-5 right triangle: area 6, s 6, r 1. Collinear
            // points give 0, and identical points divide 0 by 0.
            radius = m / (halbCircumference);
            return radius;
        }
        /// <summary>
        /// This function calculates the centerpoint of incentral circle (a circle inside of triangle.)
        /// </summary>
        /// <param name="point1">Corner point of triangle.</param>
        /// <param name="point2">Coner point of triangle.</param>
        /// <param name="point3">Corner point of triangle.</param>
        /// <returns></returns>
        public XYZ centerOfIncentralCircle(XYZ point1, XYZ point2, XYZ point3)
        {
            double a, b, c, GLChecker, X, Y;
            XYZ result;

            //Distance between point2 and point3.
            a = point2.DistanceTo(point3);
            //Distance between point3 and point1.
            b = point1.DistanceTo(point3);
            //Distance between point1 and point2.
            c = point1.DistanceTo(point2);
            //Proportionality factor and weighted average for point coordinates.
            GLChecker = a + b + c;
            // Each vertex is weighted by the length of the opposite side; example
            // (0,0),(4,0),(0,3): a 5, b 3, c 4, centre (1,1).
            X = (a * point1.X + b * point2.X + c * point3.X) / GLChecker;
            Y = (a * point1.Y + b * point2.Y + c * point3.Y) / GLChecker;

            // Z is taken from point1 only.
            result = new XYZ(X, Y, point1.Z);
            return result;
        }

        /// <summary>
        /// This function calculates for each edge of the triangle a point of an arc (function thirdPointOfArc(,,)).
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <returns>The three given points followed by the calculated arc points.</returns>
        public List<XYZ> calcThreeArcs(XYZ point1, XYZ point2, XYZ point3)
        {
            List<XYZ> returnPoints = null;
            short i, j, k;
            XYZ[] endPointsForTriangle = null;
            XYZ calculatedCenter = null;//New center.
            
            returnPoints = new List<XYZ>();
            returnPoints.Add(point1);
            returnPoints.Add(point2);
            returnPoints.Add(point3);
            endPointsForTriangle = returnPoints.ToArray();
            // j and k are the next two indices cyclically, so for i = 0, 1, 2 the triples are
            // (0,1,2), (1,2,0), (2,0,1).
            for (i = 0; i < 3; ++i)
            {
                j = (short)(i + 1);
                if (j > 2) { j = (short)(j - 3); }
                k = (short)(i + 2);
                if (k > 2) { k = (short)(k - 3); }
                calculatedCenter = thirdPointOfArc(endPointsForTriangle[i], endPointsForTriangle[j], endPointsForTriangle[k]);
                // thirdPointOfArc never returns null, so the list always ends with six points
                // unless an exception is thrown.
                if (calculatedCenter != null) { returnPoints.Add(calculatedCenter); }
            }
            return returnPoints;
        }
    }
}

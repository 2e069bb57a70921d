/*
 * Builds filled 2D outlines as Revit curve loops and keeps them in a list of CurveArrArray, one
 * entry per shape. Each newFilled method draws its edges into a fresh CBase2D. Only when every
 * required edge succeeds is that CBase2D's curve array wrapped in a new CurveArrArray and added to
 * m_shapes. Otherwise the CBase2D's error count and text are added to this object's totals and
 * false is returned. The four-point polyline calls the three-point one to drop a corner on a short
 * edge, or to split a crossing outline into two triangles. getShapes later returns scaled copies
 * of the stored shapes through CSupport.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils.Geometry
{
  internal class CShape2D
  {
    /// <summary>
    /// Running total of failures across all calls. A failed build with CBase2D errors adds one for
    /// itself plus the count that CBase2D reports. Nothing in this class resets it.
    /// </summary>
    int m_errCount;
    /// <summary>
    /// Starts null, which string += treats as empty, so the first message needs no special case;
    /// later messages are appended after it.
    /// </summary>
    string m_errorInfo;

    /// <summary>
    /// One CurveArrArray per stored shape. A ring puts two loops into its entry; each other shape
    /// puts one.
    /// </summary>
    List<CurveArrArray> m_shapes;

    public CShape2D()
    {
      m_shapes = new List<CurveArrArray>();
    }

    public int errCount
    {
      get { return m_errCount; }
    }

    public string errInfo
    {
      get { return m_errorInfo; }
    }

    public List<CurveArrArray> shapes
    {
      get { return m_shapes; }
    }

    /// <summary>
    /// Builds a new list and leaves m_shapes unchanged. Every loop of every stored shape goes to
    /// CSupport.getScaledCurves with the reciprocal of scalFactor, keeping shape and loop order.
    /// For example, a scalFactor of 4 passes 0.25. A scalFactor of zero does not throw here,
    /// because double division gives infinity.
    /// </summary>
    public List<CurveArrArray> getShapes(double scalFactor, bool isAirArrow)
    {
      List<CurveArrArray> shape = null;

      CurveArrArray newTCurveArrArray = null;
      CurveArrArray tCurveArrArray = null;
      CurveArrArrayIterator iTer = null;
      CurveArray tCurveArray = null;
      CSupport support = null;

      shape = new List<CurveArrArray>();
      support = new CSupport();

      double rfactor = 1 / scalFactor;

      foreach (CurveArrArray curveArrArray in m_shapes)
      {
        newTCurveArrArray = new CurveArrArray();

        iTer = curveArrArray.ForwardIterator();

        while (iTer.MoveNext())
        {
          tCurveArray = (CurveArray) iTer.Current;

          newTCurveArrArray.Append(support.getScaledCurves(tCurveArray,
            rfactor, false, true));
        }

        shape.Add(newTCurveArrArray);
      }

      return shape;
    }

    /// <summary>
    /// Closes the list into a loop by joining each point to the next and the last point back to the
    /// first, so [A,B,C] gives A-B, B-C, C-A. A failed edge only counts when its two points are not
    /// almost equal, so [A,B,B,C] skips the B-B edge instead of rejecting the shape.
    /// </summary>
    public bool newFilledPolyLine(List<XYZ> pointList)
    {
      CBase2D tCBase = null;
      CurveArrArray curves = null;

      try
      {
        tCBase = new CBase2D();

        // Set once any edge between two distinct points fails; from then on the shape cannot be
        // stored.
        bool temp1 = false;

        for (int i = 0; i < pointList.Count; i++)
        {
          bool failed;

          if (i == (pointList.Count - 1))
          {
            if (!tCBase.newLine(pointList[i],
              pointList[0]))
              failed = true;

            else
              failed = false;

            // A repeated point gives a zero-length edge; without it the loop is still closed.
            temp1 |= failed && !pointList[i].IsAlmostEqualTo(pointList[0]);
          }
          else
          {
            if (!tCBase.newLine(pointList[i], pointList[i + 1]))
              failed = true;

            else
              failed = false;

            temp1 |= failed && !pointList[i].IsAlmostEqualTo(pointList[i + 1]);
          }
        }

        // Needs at least one drawn edge as well as no counted failure.
        if (tCBase.curves.Size > 0 && !temp1)
        {
          curves = new CurveArrArray();
          curves.Append(tCBase.curves);
          m_shapes.Add(curves);

          return true;
        }
        else
        {
          // A failure that left no error on the CBase2D records nothing here but still returns
          // false.
          if (tCBase.errCount > 0)
          {
            m_errCount++;
            m_errorInfo +=
              "Unexpected exceptions occur When Creating Static Filled PolyLine : \r\n";
            m_errCount += tCBase.errCount;
            m_errorInfo += tCBase.errInfo;
          }

          return false;
        }
      }
      catch (Exception e)
      {
        m_errCount++;
        m_errorInfo +=
          "Unexpected exceptions occur When Creating Static Filled PolyLine : " +
          e.ToString() + "\r\n";

        return false;
      }
    }

    /// <summary>
    /// Triangle from three corners. All three newLine calls run even if an earlier one fails,
    /// because each initializer is evaluated before the test. Any failure rejects the whole
    /// triangle.
    /// </summary>
    public bool newFilledPolyLine(XYZ endPoint0, XYZ endPoint1, XYZ endPoint2)
    {
      CBase2D tCBase = null;

      CurveArrArray curves = null;

      try
      {
        tCBase = new CBase2D();

        bool temp1 = tCBase.newLine(endPoint0, endPoint1),
          temp2 = tCBase.newLine(endPoint1, endPoint2),
          temp3 = tCBase.newLine(endPoint2, endPoint0);

        if (temp1 && temp2 && temp3)
        {
          curves = new CurveArrArray();
          curves.Append(tCBase.curves);
          m_shapes.Add(curves);

          return true;
        }
        else
        {
          if (tCBase.errCount > 0)
          {
            m_errCount++;
            m_errorInfo +=
              "Unexpected exceptions occur When Creating Static Filled PolyLine : \r\n";
            m_errCount += tCBase.errCount;
            m_errorInfo += tCBase.errInfo;
          }

          return false;
        }
      }
      catch (Exception e)
      {
        m_errCount++;
        m_errorInfo +=
          "Unexpected exceptions occur When Creating Static Filled PolyLine : " +
          e.ToString() + "\r\n";

        return false;
      }
    }

    /// <summary>
    /// Four-corner outline. It first drops a corner when an edge is shorter than 0.1, turning the
    /// shape into a triangle. The checks go in edge order 0-1, 1-2, 2-3, 3-0, and only the first
    /// short edge found is handled. A short 0-1 drops corner 0, a short 3-0 drops corner 3.
    /// </summary>
    public bool newFilledPolyLine(XYZ endPoint0, XYZ endPoint1, XYZ endPoint2,
      XYZ endPoint3)
    {
      bool temp = false;
      CBase2D tCBase = null;
      XYZ intersection = null, firstIntersection = null;
      Line line0 = null, line1 = null;
      CurveArrArray curves = null;

      try
      {
        CSupport support = new CSupport();

        if (endPoint0.DistanceTo(endPoint1) < 0.1)
          temp = newFilledPolyLine(endPoint1, endPoint2,
            endPoint3);
        else
        {
          if (endPoint1.DistanceTo(endPoint2) < 0.1)
            temp = newFilledPolyLine(endPoint0, endPoint2,
              endPoint3);
          else
          {
            if (endPoint2.DistanceTo(endPoint3) < 0.1)
              temp = newFilledPolyLine(endPoint0, endPoint1,
                endPoint3);
            else
            {
              if (endPoint3.DistanceTo(endPoint0) < 0.1)
                temp = newFilledPolyLine(endPoint1, endPoint2,
                  endPoint0);
              else
              {
                // Tests the two pairs of opposite edges, 0-1 with 2-3 and then 1-2 with 3-0. A
                // null from GetIntersection marks a pair as not crossing.
                line0 = null;
                line1 = null;
                bool temp0 = false, temp1 = false;
                intersection = null;

                line0 = Line.CreateBound(endPoint0, endPoint1);
                line1 = Line.CreateBound(endPoint2, endPoint3);
                intersection = support.GetIntersection(line0, line1);
                // Saved because the second test overwrites intersection.
                firstIntersection = intersection;

                if (intersection == null)
                  temp0 = true;

                line0 = Line.CreateBound(endPoint1, endPoint2);
                line1 = Line.CreateBound(endPoint3, endPoint0);
                intersection = support.GetIntersection(line0, line1);

                if (intersection == null)
                  temp1 = true;

                // Neither pair crosses, so the four corners are drawn as one quadrilateral loop,
                // with all four newLine calls run before the check.
                if (temp0 && temp1)
                {
                  tCBase = new CBase2D();

                  bool temp3 = tCBase.newLine(endPoint0, endPoint1),
                    temp4 = tCBase.newLine(endPoint1, endPoint2),
                    temp5 = tCBase.newLine(endPoint2, endPoint3),
                    temp6 = tCBase.newLine(endPoint3, endPoint0);

                  if (temp3 && temp4 && temp5 && temp6)
                  {
                    curves = new CurveArrArray();
                    curves.Append(tCBase.curves);
                    m_shapes.Add(curves);

                    return true;
                  }
                  else
                  {
                    if (tCBase.errCount > 0)
                    {
                      m_errCount++;
                      m_errorInfo +=
                        "Unexpected exceptions occur When Creating Static Filled PolyLine : \r\n";
                      m_errCount += tCBase.errCount;
                      m_errorInfo += tCBase.errInfo;
                    }

                    return false;
                  }
                }
                else
                {
                  // Edges 0-1 and 2-3 cross, so the outline is stored as two triangles that meet
                  // at the crossing. For corners (0,0), (2,2), (2,0), (0,2), if GetIntersection
                  // returns (1,1), the triangles are (1,1),(0,2),(0,0) and (1,1),(2,2),(2,0). The
                  // && skips the second triangle when the first fails. A first triangle that was
                  // already stored stays in m_shapes.
                  if (!temp0 && temp1)
                  {
                    if (
                      newFilledPolyLine(firstIntersection, endPoint3, endPoint0) &&
                      newFilledPolyLine(firstIntersection, endPoint1, endPoint2))
                      return true;
                    else
                      return false;
                  }
                  else
                  {
                    // Edges 1-2 and 3-0 cross, so the split uses this second crossing point, with
                    // corners 0,1 in one triangle and 2,3 in the other.
                    if (temp0 && !temp1)
                    {
                      if (
                        newFilledPolyLine(intersection, endPoint0, endPoint1) &&
                        newFilledPolyLine(intersection, endPoint2, endPoint3))
                        return true;
                      else
                        return false;
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        m_errCount++;
        m_errorInfo +=
          "Unexpected exceptions occur When Creating Static Filled PolyLine : " +
          e.ToString() + "\r\n";

        return false;
      }

      // Carries the triangle result after a dropped corner. When both pairs of opposite edges
      // cross, it is still the initial false.
      return temp;
    }

    /// <summary>
    /// Circle made by CBase2D from two arcs and stored as a single loop.
    /// </summary>
    public bool newFilledCircle(XYZ centerPoint, double radius)
    {
      CBase2D tCBase = null;

      CurveArrArray curves = null;

      try
      {
        tCBase = new CBase2D();

        bool temp = tCBase.newTwoArcCircle(centerPoint, radius);

        if (temp)
        {
          curves = new CurveArrArray();
          curves.Append(tCBase.curves);
          m_shapes.Add(curves);

          return true;
        }
        else
        {
          if (tCBase.errCount > 0)
          {
            m_errCount++;
            m_errorInfo +=
              "Unexpected exceptions occur When Creating Static Filled Circle : \r\n";
            m_errCount += tCBase.errCount;
            m_errorInfo += tCBase.errInfo;
          }

          return false;
        }
      }
      catch (Exception e)
      {
        m_errCount++;
        m_errorInfo +=
          "Unexpected exceptions occur When Creating Static Filled Circle : " +
          e.ToString() + "\r\n";

        return false;
      }
    }

    /// <summary>
    /// Pie slice: a line from the centre to the arc start, the arc, then a line from the arc end
    /// back to the centre. They are added in that order so each curve starts where the previous one
    /// ends. The Arc built here only supplies the end points; tCBase.newArc draws its own arc with
    /// the same centre, radius, angles and axes. Angles are in radians, so Math.PI / 2 gives a
    /// quarter disc.
    /// </summary>
    public bool newFilledSector(XYZ centerPoint, double radius, double angle,
      XYZ xAxis, XYZ yAxis)
    {
      bool temp = false, temp0 = false, temp1 = false;

      CBase2D tCBase = null;
      Curve arc = null;
      CurveArrArray curves = null;
      XYZ tempXYZ0, tempXYZ1 = null;
      tempXYZ0 = null;
      curves = null;

      try
      {
        tCBase = new CBase2D();
        arc = null;

        // Arc.Create expects unit-length axes.
        xAxis = xAxis.Normalize();
        yAxis = yAxis.Normalize();

        arc = Arc.Create(centerPoint, radius, 0, angle, xAxis, yAxis);

        if (arc != null)
        {
          tempXYZ0 = arc.GetEndPoint(0);
          tempXYZ1 = arc.GetEndPoint(1);
          temp1 = tCBase.newLine(centerPoint, tempXYZ0);
          temp0 = tCBase.newArc(centerPoint, radius, 0, angle, xAxis, yAxis);
          temp = tCBase.newLine(tempXYZ1, centerPoint);
        }

        // A null arc leaves all three flags false, so the shape is rejected.
        if (temp1 && temp0 && temp)
        {
          curves = new CurveArrArray();
          curves.Append(tCBase.curves);
          m_shapes.Add(curves);

          return true;
        }
        else
        {
          if (tCBase.errCount > 0)
          {
            m_errCount++;
            m_errorInfo +=
              "Unexpected exceptions occur When Creating Static Filled Sector : \r\n";
            m_errCount += tCBase.errCount;
            m_errorInfo += tCBase.errInfo;
          }

          return false;
        }
      }
      catch (Exception e)
      {
        m_errCount++;
        m_errorInfo +=
          "Unexpected exceptions occur When Creating Static Filled Sector: " +
          e.ToString() + "\r\n";

        return false;
      }
    }

    /// <summary>
    /// Circular segment: the chord from the arc end back to its start, plus the arc, forming a
    /// closed loop of two curves. The &amp;= still runs newArc when the chord fails, and the shape
    /// is stored only if both succeed.
    /// </summary>
    public bool newFilledSegment(XYZ centerPoint, double radius,
      double angle,
      XYZ xAxis, XYZ yAxis)
    {
      bool temp = false;
      CBase2D tCBase = null;
      Curve arc = null;
      CurveArrArray curves = null;
      XYZ tempXYZ0, tempXYZ1 = null;
      tempXYZ1 = null;
      curves = null;

      try
      {
        tCBase = new CBase2D();
        arc = null;

        xAxis = xAxis.Normalize();
        yAxis = yAxis.Normalize();

        arc = Arc.Create(centerPoint, radius, 0, angle, xAxis, yAxis);

        if (arc != null)
        {
          tempXYZ0 = arc.GetEndPoint(1);
          tempXYZ1 = arc.GetEndPoint(0);
          temp = tCBase.newLine(tempXYZ0, tempXYZ1);
          temp &= tCBase.newArc(centerPoint, radius, 0, angle, xAxis,
            yAxis);
        }

        if (temp)
        {
          curves = new CurveArrArray();
          curves.Append(tCBase.curves);
          m_shapes.Add(curves);

          return true;
        }
        else
        {
          if (tCBase.errCount > 0)
          {
            m_errCount++;
            m_errorInfo +=
              "Unexpected exceptions occur When Creating Static Filled Segment : \r\n";
            m_errCount += tCBase.errCount;
            m_errorInfo += tCBase.errInfo;
          }

          return false;
        }
      }
      catch (Exception e)
      {
        m_errCount++;
        m_errorInfo +=
          "Unexpected exceptions occur When Creating Static Filled Segment : " +
          e.ToString() + "\r\n";

        return false;
      }
    }

    /// <summary>
    /// Annulus stored as two loops in one CurveArrArray: the outer circle of radius and the inner
    /// circle of radius - width. For example, radius 10 and width 2 give an inner radius of 8. Both
    /// circles are built before the check, and errors from each are reported separately.
    /// </summary>
    public bool newFilledRing(XYZ centerPoint, double radius, double width)
    {
      CBase2D tCBase0 = null,
        tCBase = null;
      tCBase0 = null;

      CurveArrArray curves = null;

      try
      {
        bool temp0, temp;
        double tempRadius = radius - width;
        tCBase0 = new CBase2D();
        tCBase = new CBase2D();

        temp0 = tCBase0.newTwoArcCircle(centerPoint, radius);
        temp = tCBase.newTwoArcCircle(centerPoint, tempRadius);

        if (temp0 && temp)
        {
          curves = new CurveArrArray();
          curves.Append(tCBase0.curves);
          curves.Append(tCBase.curves);
          m_shapes.Add(curves);

          return true;
        }
        else
        {
          if (tCBase0.errCount > 0)
          {
            m_errCount++;
            m_errorInfo +=
              "Unexpected exceptions occur When Creating Static Filled Ring : \r\n";
            m_errCount += tCBase0.errCount;
            m_errorInfo += tCBase0.errInfo;
          }

          if (tCBase.errCount > 0)
          {
            m_errCount++;
            m_errorInfo +=
              "Unexpected exceptions occur When Creating Static Filled Ring : \r\n";
            m_errCount += tCBase.errCount;
            m_errorInfo += tCBase.errInfo;
          }

          return false;
        }
      }
      catch (Exception e)
      {
        m_errCount++;
        m_errorInfo +=
          "Unexpected exceptions occur When Creating Static Filled Ring : " +
          e.ToString() + "\r\n";

        return false;
      }
    }

    /// <summary>
    /// Ring slice bounded by the outer arc, an inward edge at the arc end, an inner arc, and an
    /// outward edge at the arc start. newArc returns the outer arc through tCArc. Its ends,
    /// midpoint and centre then pass through CUnit.feetTommXYZ, and each inner point is the outer
    /// point moved width along the unit vector toward the centre. If tCArc stays null, GetEndPoint
    /// throws and the catch records the error.
    /// </summary>
    public bool newFilledRingSector(XYZ centerPoint, double radius,
      double width,
      double angle, XYZ xAxis,
      XYZ yAxis)
    {
      CBase2D tCBase = null;
      bool temp;
      Arc tCArc = null;
      XYZ point0, point1;
      point1 = null;
      CurveArrArray curves = null;
      XYZ normal0;
      XYZ point2, point3;
      XYZ centerPoint2 = null;
      normal0 = null;
      XYZ point = null;

      try
      {
        double tempRadius = radius - width;
        tCBase = new CBase2D();
        tCArc = null;

        temp = tCBase.newArc(centerPoint, radius, 0, angle, xAxis, yAxis,
          ref tCArc);

        point0 = CUnit.feetTommXYZ(tCArc.GetEndPoint(0));
        point1 = CUnit.feetTommXYZ(tCArc.GetEndPoint(1));
        // With true the parameter is normalized, so 0.5 is the arc's midpoint. Its inward copy
        // sets which way the inner three-point arc bends.
        point = CUnit.feetTommXYZ(tCArc.Evaluate(0.5, true));

        centerPoint2 = CUnit.feetTommXYZ(tCArc.Center);
        normal0 = centerPoint2.Subtract(point1).Normalize();
        point2 = point1.Add(normal0.Multiply(width));
        temp &= tCBase.newLine(point1, point2);

        XYZ normal = centerPoint2.Subtract(point).Normalize();
        XYZ point4 = point.Add(normal.Multiply(width));
        XYZ normal2 = centerPoint2.Subtract(point0).Normalize();
        point3 = point0.Add(normal2.Multiply(width));
        // Take converted values with the centre at the origin, ends (10,0,0) and (0,10,0), and
        // width 2. Then point2 = (0,8,0), point3 = (8,0,0) and point4 ≈ (5.66,5.66,0), so the
        // inner arc runs from point2 to point3, and the next line closes the loop at point0.
        temp &= tCBase.newArc(point2, point3, point4);
        temp &= tCBase.newLine(point3, point0);

        if (temp)
        {
          curves = new CurveArrArray();
          curves.Append(tCBase.curves);
          m_shapes.Add(curves);

          return true;
        }
        else
        {
          if (tCBase.errCount > 0)
          {
            m_errCount++;
            m_errorInfo +=
              "Unexpected exceptions occur When Creating Static Filled Ring : \r\n";
            m_errCount += tCBase.errCount;
            m_errorInfo += tCBase.errInfo;
          }

          return false;
        }
      }
      catch (Exception e)
      {
        m_errCount++;
        m_errorInfo +=
          "Unexpected exceptions occur When Creating Static Filled Ring : " +
          e.ToString() + "\r\n";

        return false;
      }
    }

    /// <summary>
    /// Ring-shaped segment whose side edges lie on the chord instead of on radii. point2 and point3
    /// are the outer arc ends moved toward each other along the chord. The loop is the outer arc, a
    /// chord piece at the end, the inner arc through point4, and a chord piece at the start.
    /// </summary>
    public bool newFilledRingSegmnet(XYZ centerPoint, double radius,
      double width,
      double angle, XYZ xAxis,
      XYZ yAxis)
    {
      double tempThickness;

      CBase2D tCBase = null;
      bool temp;
      Arc tCArc = null;
      XYZ point0, point1;
      point1 = null;
      CurveArrArray curves = null;
      XYZ normal0;
      XYZ point2, point3;
      XYZ centerPoint2 = null;
      normal0 = null;
      XYZ point = null;

      try
      {
        double tempRadius = radius - width;
        tCBase = new CBase2D();
        tCArc = null;

        temp = tCBase.newArc(centerPoint, radius, 0, angle, xAxis, yAxis,
          ref tCArc);

        point0 = CUnit.feetTommXYZ(tCArc.GetEndPoint(0));

        point1 = CUnit.feetTommXYZ(tCArc.GetEndPoint(1));
        point = CUnit.feetTommXYZ(tCArc.Evaluate(0.5, true));

        centerPoint2 = CUnit.feetTommXYZ(tCArc.Center);
        normal0 = point0.Subtract(point1).Normalize();
        // Equals width * sin(angle / 2), because tempRadius is radius - width. For angle = Math.PI
        // / 2 and width 2 this is about 1.414.
        tempThickness = radius * Math.Sin(angle / 2) - tempRadius*Math.Sin(angle / 2);


        point2 = point1.Add(normal0.Multiply(tempThickness));
        temp &= tCBase.newLine(point1, point2);

        XYZ normal = centerPoint2.Subtract(point).Normalize();
        XYZ point4 = point.Add(normal.Multiply(width));
        XYZ normal2 = point1.Subtract(point0).Normalize();
        point3 = point0.Add(normal2.Multiply(tempThickness));
        // Take converted values with the centre at the origin, ends (10,0,0) and (0,10,0), angle
        // Math.PI / 2 and width 2. Then point2 = (1,9,0), point3 = (9,1,0) and point4 ≈
        // (5.66,5.66,0).
        temp &= tCBase.newArc(point2, point3, point4);
        temp &= tCBase.newLine(point3, point0);

        if (temp)
        {
          curves = new CurveArrArray();
          curves.Append(tCBase.curves);
          m_shapes.Add(curves);

          return true;
        }
        else
        {
          if (tCBase.errCount > 0)
          {
            m_errCount++;
            m_errorInfo +=
              "Unexpected exceptions occur When Creating Static Filled Ring : \r\n";
            m_errCount += tCBase.errCount;
            m_errorInfo += tCBase.errInfo;
          }

          return false;
        }
      }
      catch (Exception e)
      {
        m_errCount++;
        m_errorInfo +=
          "Unexpected exceptions occur When Creating Static Filled Ring : " +
          e.ToString() + "\r\n";

        return false;
      }
    }
  }
}

/*
 * Builds a list of 2D curves (lines, polylines, arcs, circles, ellipses) from coordinates in input
 * units and collects them in one shared CurveArray that callers read through curves or, rescaled,
 * through getCurves. Each creation method converts its input with CUnit before creating the Revit
 * curve. When the curve's size is 1 input unit or less, it instead creates the curve at input size
 * and then applies the scaling transform set up in the constructor. Success appends the curve and
 * returns true. Failure or an exception increments a counter and appends the inputs to an error
 * text, so callers can check errCount and errInfo after a batch of calls.
 */
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Geometry;
using Welvidor.SymbolUtils.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.SymbolUtils.Geometry
{
    /// <summary>
    /// The instance keeps its state across calls: every successful creation adds to the same curve
    /// array, and errors only accumulate, because nothing here clears them.
    /// </summary>
    class CBase2D
    {
        /// <summary>
        /// Incremented once per failed creation, including each failed segment of a polyline; it is
        /// never reset here.
        /// </summary>
        private int m_errCount;
        /// <summary>
        /// Starts as null and grows by concatenation, since appending to a null string in C# yields
        /// the appended text; each failure adds its message followed by the inputs logged for that
        /// call.
        /// </summary>
        private string m_errorInfo;

        /// <summary>
        /// Output collection shared by all creation methods, in the order the calls succeeded.
        /// </summary>
        private CurveArray m_curveArray;
        /// <summary>
        /// Scales only the basis vectors, so it scales about the origin by CUnit.mmTofeet(1). It is
        /// applied to small curves that are created first at input size.
        /// </summary>
        private Transform m_transform;

        public CBase2D()
        {
            m_curveArray = new CurveArray();
            m_transform = Transform.Identity;
            // ScaleBasis returns a new transform, so the result must be assigned back; the
            // identity alone would leave small curves unconverted.
            m_transform = m_transform.ScaleBasis(CUnit.mmTofeet(1));
        }

        public int errCount => m_errCount;
        public string errInfo => m_errorInfo;
        public CurveArray curves => m_curveArray;

        /// <summary>
        /// Get curve array which is scaled with scale value
        /// </summary>
        /// <param name="scale">Scale value to apply</param>
        /// <param name="isAirArrow">Apply Arrow Scale not PointSymbolScale</param>
        /// <returns>Scaled Curve Array</returns>
        public CurveArray getCurves(double scale, bool isAirArrow)
        {
            CSupport support = null;
            support = new CSupport();

            CurveArray _retCAarr;
            // The inverse of the requested scale is what is passed on, so a scale of 2 yields a
            // factor of 0.5. A scale of 0 gives an infinite double rather than an exception.
            var revScale = 1 / scale;

            // The stored array is handed over together with the inverse scale; the stored curves
            // are not changed by this method.
            _retCAarr = support.getScaledCurves(m_curveArray, revScale, isAirArrow, false);
            return _retCAarr;
        }

        /// <summary>
        /// Creates an arc from a center, radius, angle range and local axes. On success it appends
        /// the arc and also returns it through arcOut, which is left untouched on failure.
        /// </summary>
        public bool newArc(XYZ centerPoint, double radius, double startAngle, double endAngle, XYZ xAxis,
            XYZ yAxis, ref Arc arcOut)
        {
            string _logInfo = null;
            Curve _arc = null;

            _arc = null;
            Exception _except = null;

            _logInfo = "";
            try
            {
                // Inputs are logged before any work so the error text can show them whatever step
                // fails.
                _logInfo += "Center Point : " + centerPoint.ToString() + "\r\n";
                _logInfo += "Radius : " + radius + "\r\n";
                _logInfo += "Start Angle : " + startAngle + "\r\n";
                _logInfo += "End Angle : " + endAngle + "\r\n";
                _logInfo += "X axis : " + xAxis.ToString() + "\r\n";
                _logInfo += "Y axis : " + yAxis.ToString() + "\r\n";

                var _cast = new CUnit();

                _arc = null;

                // Ordering is fixed before wrapping, and checked again after it, so the sweep always
                // runs forward from start to end. Example: start 3π/2 and end π/2 become start -π/2,
                // a sweep of π.
                if (startAngle >= endAngle)
                {
                    startAngle = startAngle - Math.PI * 2;
                }

                // Each bound is corrected by a single turn only. A start of 7 becomes about 0.717,
                // but a start of -15 becomes about -8.717, which is still below -2π.
                if (startAngle < -2 * Math.PI)
                {
                    startAngle = startAngle + Math.PI * 2;
                }
                else
                {
                    if (startAngle > 2 * Math.PI)
                    {
                        startAngle = startAngle - Math.PI * 2;
                    }
                }

                if (endAngle < -2 * Math.PI)
                {
                    endAngle = endAngle + Math.PI * 2;
                }
                else
                {
                    if (endAngle > 2 * Math.PI)
                    {
                        endAngle = endAngle - Math.PI * 2;
                    }
                }

                // This second check is needed because wrapping the end can put it behind the
                // start. For example, start 1 and end 7 pass the first check, end wraps to about
                // 0.717, and start becomes about -5.283, giving a sweep of about 6.0.
                if (startAngle >= endAngle)
                {
                    startAngle = startAngle - Math.PI * 2;
                }

                // The axes are normalized before creation, so callers may pass vectors of any
                // nonzero length.
                xAxis = xAxis.Normalize();
                yAxis = yAxis.Normalize();

                // Arc length in input units selects the branch. Radius 0.5 with a sweep of π gives
                // about 1.57 and takes the converted path; radius 0.2 with the same sweep gives
                // about 0.63 and is built at input size and then scaled.
                var _lineLength = radius * Math.Abs(endAngle - startAngle);

                if (_lineLength > 1)
                {
                    _arc = Arc.Create(CUnit.mmTofeetXYZ(centerPoint), CUnit.mmTofeet(radius), startAngle, endAngle, xAxis, yAxis);
                }
                else
                {
                    _arc = Arc.Create(centerPoint, radius, startAngle, endAngle, xAxis, yAxis);
                    _arc = _arc.CreateTransformed(m_transform);
                }

                if (_arc != null)
                {
                    m_curveArray.Append(_arc);
                    // The transformed branch returns a general Curve, so the cast to Arc yields
                    // null if the result is not an Arc.
                    arcOut = _arc as Arc;
                    return true;
                }
                else
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Line : " + "\r\n";
                    m_errorInfo += _logInfo;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _except = ex;
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur when creating Arc : " + _except.ToString() + "\r\n";
                m_errorInfo += _logInfo;
            }
            return false;
        }

        /// <summary>
        /// Convenience overload for callers that only need the success flag; the created arc is
        /// discarded.
        /// </summary>
        public bool newArc(XYZ centerPoint, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            bool _ok;

            Arc _arc = null;

            _arc = null;
            _ok = newArc(centerPoint, radius, startAngle, endAngle, xAxis, yAxis, ref _arc);
            return _ok;
        }
        /// <summary>
        /// This method creates an arc through two end points and a point on the arc.
        /// </summary>
        /// <param name="endPoint0">Point to start curve.</param>
        /// <param name="endPoint1">Point to end curve</param>
        /// <param name="pointOnArc">The point on the curve.</param>
        public bool newArc(XYZ endPoint0, XYZ endPoint1, XYZ pointOnArc)
        {
            string _logInfo = null;
            Curve _arc = null;

            _arc = null;
            Exception _except = null;

            _logInfo = "";
            try
            {
                var _cast = new CUnit();

                _logInfo += "Start Point : " + endPoint0.ToString() + "\r\n";
                _logInfo += "End Point : " + endPoint1.ToString() + "\r\n";
                _logInfo += "Mid Point : " + pointOnArc.ToString() + "\r\n";

                _arc = null;
                // The distances are measured in input units before any conversion, so the
                // threshold of 1 is in those units too.
                var _arcChord = endPoint0.DistanceTo(endPoint1);
                var _arcChordDerived1 = endPoint1.DistanceTo(pointOnArc);
                var _arcChordDervied2 = pointOnArc.DistanceTo(endPoint0);
                if (_arcChord > 1 && _arcChordDerived1 > 1 && _arcChordDervied2 > 1)
                {
                    _arc = Arc.Create(CUnit.mmTofeetXYZ(endPoint0), CUnit.mmTofeetXYZ(endPoint1), CUnit.mmTofeetXYZ(pointOnArc));
                }
                else
                {
                    _arc = Arc.Create(endPoint0, endPoint1, pointOnArc);
                    _arc = _arc.CreateTransformed(m_transform);
                }
                if (_arc != null)
                {
                    m_curveArray.Append(_arc);
                    return true;
                }
                else
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Line : " + "\r\n";
                    m_errorInfo += _logInfo;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _except = ex;
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur when creating Arc : " + _except.ToString() + "\r\n";
                m_errorInfo += _logInfo;
            }
            return false;
        }
        /// <summary>
        /// Creates a full circle as a single arc swept from 0 to 2π in the world X and Y axes. The
        /// branch depends on the radius alone rather than on the circumference, so a radius of 1 or
        /// less uses the transform path.
        /// </summary>
        public bool newCircle(XYZ centerPoint, double radius)
        {
            Curve _circle;
            string _logInfo = null;

            _circle = null;
            Exception _except = null;

            _logInfo = "";
            try
            {
                _logInfo += "Center Point : " + centerPoint.ToString() + "\r\n";
                _logInfo += "Radius : " + radius + "\r\n";
                var _circCast = new CUnit();
                _circle = null;
                // The circle always lies in a plane parallel to world XY through the center; no
                // axes are taken from the caller.
                if (radius > 1)
                {
                    _circle = Arc.Create(CUnit.mmTofeetXYZ(centerPoint), CUnit.mmTofeet(radius), 0, Math.PI * 2.0, new XYZ(1, 0, 0), new XYZ(0, 1, 0));
                }
                else
                {
                    _circle = Arc.Create(centerPoint, radius, 0, Math.PI * 2.0, new XYZ(1, 0, 0), new XYZ(0, 1, 0));
                    _circle = _circle.CreateTransformed(m_transform);
                }
                if (_circle != null)
                {
                    m_curveArray.Append(_circle);
                    return true;
                }
                else
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Line : " + "\r\n";
                    m_errorInfo += _logInfo;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _except = ex;
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Circle : " + _except.ToString() + "\r\n";
                m_errorInfo += _logInfo;
            }
            return false;
        }
        /// <summary>
        /// Creates the same circle as newCircle but as two half arcs. The arc from 0 to π, on the
        /// +Y side of the center, is appended first, followed by the arc from π to 2π, so the two
        /// join end to end.
        /// </summary>
        public bool newTwoArcCircle(XYZ centerPoint, double radius)
        {
            Curve _circleTop, _circleBottom;
            string _logInfo = null;

            _circleBottom = null;
            _circleTop = null;
            Exception _except = null;

            _logInfo = "";
            try
            {
                _logInfo += "Center Point : " + centerPoint.ToString() + "\r\n";
                _logInfo += "Radius : " + radius + "\r\n";
                var _circCast = new CUnit();
                _circleBottom = null;
                _circleTop = null;
                if (radius > 1)
                {
                    _circleBottom = Arc.Create(CUnit.mmTofeetXYZ(centerPoint), CUnit.mmTofeet(radius), 0, Math.PI, new XYZ(1, 0, 0), new XYZ(0, 1, 0));
                    _circleTop = Arc.Create(CUnit.mmTofeetXYZ(centerPoint), CUnit.mmTofeet(radius), Math.PI, Math.PI * 2.0, new XYZ(1, 0, 0), new XYZ(0, 1, 0));
                }
                else
                {
                    _circleBottom = Arc.Create(centerPoint, radius, 0, Math.PI, new XYZ(1, 0, 0), new XYZ(0, 1, 0));
                    _circleBottom = _circleBottom.CreateTransformed(m_transform);
                    _circleTop = Arc.Create(centerPoint, radius, Math.PI, Math.PI * 2.0, new XYZ(1, 0, 0), new XYZ(0, 1, 0));
                    _circleTop = _circleTop.CreateTransformed(m_transform);
                }
                // Both halves must exist before either is appended. A failure therefore never
                // leaves a single half in the curve array.
                if (_circleBottom != null && _circleTop != null)
                {
                    m_curveArray.Append(_circleBottom);
                    m_curveArray.Append(_circleTop);
                    return true;
                }
                else
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Line : " + "\r\n";
                    m_errorInfo += _logInfo;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _except = ex;
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Circle : " + _except.ToString() + "\r\n";
                m_errorInfo += _logInfo;
            }
            return false;
        }

        /// <summary>
        /// Unlike newArc, the range is not first corrected for a start at or past the end; only the
        /// per-bound wrap and the single final check are applied.
        /// </summary>
        public bool newEllipse(XYZ centerPoint, double radiusX, double radiusY, XYZ xVec, XYZ yVec, double startAngle, double endAngle)
        {
            string _logInfo = null;
            Curve _ell = null;

            _ell = null;
            Exception _except = null;
            _logInfo = "";
            try
            {
                _logInfo += "Center Point : " + centerPoint.ToString() + "\r\n";
                _logInfo += "Radius X: " + radiusX + "\r\n";
                _logInfo += "Radius Y: " + radiusY + "\r\n";
                _logInfo += "Start Angle : " + startAngle + "\r\n";
                _logInfo += "End Angle : " + endAngle + "\r\n";
                _logInfo += "X axis : " + xVec + "\r\n";
                _logInfo += "Y axis : " + yVec + "\r\n";

                var _cast = new CUnit();
                _ell = null;

                if (startAngle < -2 * Math.PI)
                {
                    startAngle = startAngle + Math.PI * 2;
                }
                else
                {
                    if (startAngle > 2 * Math.PI)
                    {
                        startAngle = startAngle - Math.PI * 2;
                    }
                }

                if (endAngle < -2 * Math.PI)
                {
                    endAngle = endAngle + Math.PI * 2;
                }
                else
                {
                    if (endAngle > 2 * Math.PI)
                    {
                        endAngle = endAngle - Math.PI * 2;
                    }
                }

                // After wrapping, a start at or past the end is moved back one full turn. For
                // example, start π and end π/2 become start -π with a sweep of 3π/2.
                if (startAngle >= endAngle)
                {
                    startAngle = startAngle - Math.PI * 2;
                }

                // Each radius times the sweep is used as a size measure for that axis. The
                // converted path needs both to exceed 1, so a thin ellipse with one small radius
                // is built at input size and then scaled.
                var _arcLength = radiusX * Math.Abs(endAngle - startAngle);
                var _arcLengthY = radiusY * Math.Abs(endAngle - startAngle);

                // Normalization runs after the lengths are computed; the lengths use only the
                // radii and the sweep, so the order makes no difference to them.
                xVec = xVec.Normalize();
                yVec = yVec.Normalize();

                if ((_arcLength > 1) && (_arcLengthY > 1))
                {
                    _ell = EllipseExtension.Create(CUnit.mmTofeetXYZ(centerPoint), CUnit.mmTofeet(radiusX), CUnit.mmTofeet(radiusY), xVec, yVec,
                        startAngle, endAngle);
                }
                else
                {
                    // The ellipse is created with the unconverted radii, and the transform then
                    // scales the center and both radii together.
                    _ell = EllipseExtension.Create(centerPoint, radiusX, radiusY, xVec, yVec, startAngle, endAngle);
                    _ell = _ell.CreateTransformed(m_transform);
                }

                if (_ell != null)
                {
                    m_curveArray.Append(_ell);
                    return true;
                }
                else
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Line : " + "\r\n";
                    m_errorInfo += _logInfo;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _except = ex;
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Ellipse : " + _except.ToString() + "\r\n";
                m_errorInfo += _logInfo;
            }
            return false;
        }
        /// <summary>
        /// Creates a bounded line between two points. The input-unit length picks the branch, so a
        /// segment of length 0.8 is created at input size and then scaled.
        /// </summary>
        public bool newLine(XYZ endPoint0, XYZ endPoint1)
        {
            Curve _line;
            string _logInfo = null;

            _line = null;
            Exception _except = null;
            _logInfo = "";
            try
            {
                _logInfo += "Start Point : " + endPoint0.ToString() + "\r\n";
                _logInfo += "End Point : " + endPoint1.ToString() + "\r\n";
                var _cast = new CUnit();
                var _len = endPoint0.DistanceTo(endPoint1);
                _line = null;
                if (_len > 1)
                {
                    _line = Line.CreateBound(CUnit.mmTofeetXYZ(endPoint0), CUnit.mmTofeetXYZ(endPoint1));
                }
                else
                {
                    // Line.CreateBound throws for coincident or too-close points. The exception is
                    // caught below and recorded as a failure instead of being propagated.
                    _line = Line.CreateBound(endPoint0, endPoint1);
                    _line = _line.CreateTransformed(m_transform);
                }
                if (_line != null)
                {
                    m_curveArray.Append(_line);
                    return true;
                }
                else
                {
                    m_errCount++;
                    m_errorInfo += "Unexpected exceptions occur When Creating Line : " + "\r\n";
                    m_errorInfo += _logInfo;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _except = ex;
                m_errCount++;
                m_errorInfo += "Unexpected exceptions occur When Creating Line : " + _except.ToString() + "\r\n";
                m_errorInfo += _logInfo;
            }
            return false;
        }

        /// <summary>
        /// This algorithm creates a poly line with line components.
        /// </summary>
        /// <param name="poinList">The list of points to draw poly line.</param>
        public bool newPolyLine(List<XYZ> poinList)
        {
            int _i;
            XYZ[] _array = null;

            var _retBool = false;
            XYZ _p0, _p1;
            _p1 = _p0 = null;
            Exception _excep = null;
            try
            {
                // A null list makes ToArray throw here. The catch then records the error and the
                // method returns false.
                _array = poinList.ToArray();
                var _ok = true;
                // A list with zero or one point never enters the loop, so the method returns true
                // and appends nothing.
                for (_i = 0; _i < _array.Length - 1; _i++)
                {
                    _p0 = (XYZ)(_array.GetValue(_i));
                    _p1 = (XYZ)(_array.GetValue(_i + 1));
                    // The non-short-circuit & makes sure every segment is attempted even after one
                    // fails. The result is false if any segment failed, and each failed segment
                    // has already logged its own error through newLine.
                    _ok = _ok & newLine(_p0, _p1);
                }

                _retBool = _ok;
            }
            catch (Exception ex)
            {
                _excep = ex;
                m_errCount++;
                // Unlike the single-curve methods, no point inputs are logged here; only the
                // exception text is recorded.
                m_errorInfo += "Unexpected exceptions occur When Creating PolyLine: " + _excep.ToString() + "\r\n";
            }
            return _retBool;
        }
    }
}

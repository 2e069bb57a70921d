// Stand-in for the host's (Autodesk Revit) curves: lines, arcs and ellipses, evaluated, projected,
// transformed and intersected with their math.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Revit's enum also has the empty-set results LeftEmpty, RightEmpty and BothEmpty, which this
    /// stub leaves out.
    /// </summary>
    public enum SetComparisonResult
    {
        Disjoint = 8,
        Overlap = 16,
        Subset = 32,
        Superset = 64,
        Equal = 128
    }

    public abstract partial class Curve : GeometryObject
    {
        protected double start;
        protected double end;

        public bool IsBound { get; protected set; } = true;

        public bool IsCyclic => this is Arc || this is Ellipse;

        public Reference Reference { get; internal set; }

        /// <summary>The point at a raw parameter of the curve.</summary>
        internal abstract XYZ At(double parameter);

        internal abstract Curve Transformed(Transform transform);

        public XYZ GetEndPoint(int index)
        {
            if (!IsBound)
            {
                throw new Exceptions.InvalidOperationException("The curve is unbound.");
            }
            return At(index == 0 ? start : end);
        }

        public XYZ Evaluate(double parameter, bool normalized) => At(normalized ? start + parameter * (end - start) : parameter);

        /// <summary>
        /// Lines and arcs override this, so only an ellipse sums the chords of its 128-segment
        /// tessellation and gets an approximate length, while Revit returns the exact length.
        /// </summary>
        public virtual double Length => Tessellate().Zip(Tessellate().Skip(1), (a, b) => a.DistanceTo(b)).Sum();

        public double ApproximateLength => Length;

        public virtual IList<XYZ> Tessellate()
        {
            // This stub samples 129 evenly spaced points, while Revit's tessellation adapts its
            // points to the curvature.
            const int n = 128;
            return Enumerable.Range(0, n + 1).Select(i => At(start + (end - start) * i / n)).ToList();
        }

        public Curve CreateTransformed(Transform transform) => Transformed(transform);

        /// <summary>
        /// An ellipse does not override this, so reversing one throws in this stub, while Revit's
        /// CreateReversed works on ellipses too.
        /// </summary>
        internal virtual Curve ReversedCopy() => throw new Exceptions.InvalidOperationException("The stand-in cannot reverse this curve.");

        public Curve CreateReversed() => ReversedCopy();

        /// <summary>The closest point of the curve, its parameter and its distance.</summary>
        public virtual IntersectionResult Project(XYZ point)
        {
            // The projection here is numeric, 257 samples and then 60 ternary steps within one
            // sample step either side, while Revit projects exactly.
            const int n = 256;
            double best = start, bestD = double.MaxValue;
            for (int i = 0; i <= n; i++)
            {
                double t = start + (end - start) * i / n;
                double d = At(t).DistanceTo(point);
                if (d < bestD) { bestD = d; best = t; }
            }
            // Refine by ternary search around the best sample.
            double step = (end - start) / n, lo = Math.Max(start, best - step), hi = Math.Min(end, best + step);
            for (int i = 0; i < 60; i++)
            {
                double m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (At(m1).DistanceTo(point) < At(m2).DistanceTo(point)) hi = m2; else lo = m1;
            }
            double p = (lo + hi) / 2;
            return new IntersectionResult { XYZPoint = At(p), Parameter = p, Distance = At(p).DistanceTo(point) };
        }

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);

        /// <summary>Intersects the two curves by their tessellations (exactly for two lines).</summary>
        public virtual SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            // Unless both curves are lines, crossings here come from the chords of the two
            // tessellations, so hit points are approximate and any collinear chord pair returns
            // Overlap with no points, unlike Revit's exact intersection.
            resultArray = new IntersectionResultArray();
            var a = Tessellate();
            var b = curve.Tessellate();
            for (int i = 0; i + 1 < a.Count; i++)
            {
                for (int j = 0; j + 1 < b.Count; j++)
                {
                    var hit = Line.SegmentIntersection(a[i], a[i + 1], b[j], b[j + 1], out bool collinear);
                    if (collinear)
                    {
                        return SetComparisonResult.Overlap;
                    }
                    if (hit != null && !resultArray.Cast<IntersectionResult>().Any(r => r.XYZPoint.IsAlmostEqualTo(hit, 1e-6)))
                    {
                        resultArray.Append(new IntersectionResult
                        {
                            XYZPoint = hit,
                            Parameter = Project(hit).Parameter,
                            UVPoint = new UV(Project(hit).Parameter, curve.Project(hit).Parameter)
                        });
                    }
                }
            }
            if (resultArray.Size == 0)
            {
                resultArray = null;
                return SetComparisonResult.Disjoint;
            }
            return SetComparisonResult.Overlap;
        }
    }

    public partial class Line : Curve
    {
        private XYZ origin;
        private XYZ direction;

        private Line()
        {
        }

        public XYZ Origin => origin.Add(direction.Multiply(IsBound ? start : 0));

        public XYZ Direction => direction;

        public override double Length => IsBound ? end - start : double.PositiveInfinity;

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            // Only points under 1e-6 apart are refused here, while Revit also refuses any line
            // shorter than the session's short-curve tolerance of 1/256 ft.
            if (length < 1e-6)
            {
                throw new Exceptions.ArgumentsInconsistentException("The points are too close together.");
            }
            return new Line { origin = endpoint1, direction = endpoint2.Subtract(endpoint1).Normalize(), start = 0, end = length };
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            return new Line { origin = origin, direction = direction.Normalize(), start = 0, end = 1, IsBound = false };
        }

        internal override XYZ At(double parameter) => origin.Add(direction.Multiply(parameter));

        internal override Curve Transformed(Transform transform)
        {
            var copy = new Line { origin = transform.OfPoint(origin), direction = transform.OfVector(direction).Normalize(), IsBound = IsBound };
            double scale = transform.OfVector(direction).GetLength();
            copy.start = start * scale;
            copy.end = end * scale;
            return copy;
        }

        internal override Curve ReversedCopy() => IsBound ? CreateBound(GetEndPoint(1), GetEndPoint(0)) : CreateUnbound(origin, direction.Negate());

        public override IList<XYZ> Tessellate() => new List<XYZ> { At(start), At(end) };

        public override IntersectionResult Project(XYZ point)
        {
            double t = point.Subtract(origin).DotProduct(direction);
            if (IsBound)
            {
                t = Math.Max(start, Math.Min(end, t));
            }
            return new IntersectionResult { XYZPoint = At(t), Parameter = t, Distance = At(t).DistanceTo(point) };
        }

        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            if (!(curve is Line other))
            {
                return base.Intersect(curve, out resultArray);
            }
            resultArray = new IntersectionResultArray();
            var n = direction.CrossProduct(other.direction);
            var w = other.origin.Subtract(origin);
            if (n.IsZeroLength())
            {
                if (!w.CrossProduct(direction).IsZeroLength())
                {
                    resultArray = null;
                    return SetComparisonResult.Disjoint;
                }
                if (!IsBound || !other.IsBound)
                {
                    return SetComparisonResult.Overlap;
                }
                double a0 = other.GetEndPoint(0).Subtract(origin).DotProduct(direction);
                double a1 = other.GetEndPoint(1).Subtract(origin).DotProduct(direction);
                double lo = Math.Min(a0, a1), hi = Math.Max(a0, a1);
                if (hi < start - 1e-9 || lo > end + 1e-9)
                {
                    resultArray = null;
                    return SetComparisonResult.Disjoint;
                }
                if (Math.Abs(lo - start) < 1e-9 && Math.Abs(hi - end) < 1e-9) return SetComparisonResult.Equal;
                if (lo >= start - 1e-9 && hi <= end + 1e-9) return SetComparisonResult.Superset;
                if (lo <= start + 1e-9 && hi >= end - 1e-9) return SetComparisonResult.Subset;
                return SetComparisonResult.Overlap;
            }
            if (Math.Abs(w.DotProduct(n)) > 1e-9 * Math.Max(1, w.GetLength()))
            {
                resultArray = null;
                return SetComparisonResult.Disjoint;
            }
            double nn = n.DotProduct(n);
            double t = w.CrossProduct(other.direction).DotProduct(n) / nn;
            double s = w.CrossProduct(direction).DotProduct(n) / nn;
            if ((IsBound && (t < start - 1e-9 || t > end + 1e-9)) || (other.IsBound && (s < other.start - 1e-9 || s > other.end + 1e-9)))
            {
                resultArray = null;
                return SetComparisonResult.Disjoint;
            }
            resultArray.Append(new IntersectionResult { XYZPoint = At(t), Parameter = t, UVPoint = new UV(t, s) });
            return SetComparisonResult.Overlap;
        }

        /// <summary>The crossing point of two segments, or null; collinear overlapping segments set the flag.</summary>
        internal static XYZ SegmentIntersection(XYZ p0, XYZ p1, XYZ q0, XYZ q1, out bool collinear)
        {
            collinear = false;
            var d1 = p1.Subtract(p0);
            var d2 = q1.Subtract(q0);
            var n = d1.CrossProduct(d2);
            var w = q0.Subtract(p0);
            if (n.IsZeroLength())
            {
                collinear = w.CrossProduct(d1).IsZeroLength()
                    && !(Math.Max(q0.Subtract(p0).DotProduct(d1), q1.Subtract(p0).DotProduct(d1)) < 0
                         || Math.Min(q0.Subtract(p0).DotProduct(d1), q1.Subtract(p0).DotProduct(d1)) > d1.DotProduct(d1));
                return null;
            }
            if (Math.Abs(w.DotProduct(n)) > 1e-9)
            {
                return null;
            }
            double nn = n.DotProduct(n);
            double t = w.CrossProduct(d2).DotProduct(n) / nn;
            double s = w.CrossProduct(d1).DotProduct(n) / nn;
            return t >= -1e-9 && t <= 1 + 1e-9 && s >= -1e-9 && s <= 1 + 1e-9 ? p0.Add(d1.Multiply(t)) : null;
        }
    }

    public partial class Arc : Curve
    {
        private Arc()
        {
        }

        public XYZ Center { get; private set; }

        public double Radius { get; private set; }

        public XYZ XDirection { get; private set; }

        public XYZ YDirection { get; private set; }

        public XYZ Normal => XDirection.CrossProduct(YDirection);

        public override double Length => Radius * (end - start);

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (radius <= 0 || endAngle <= startAngle)
            {
                throw new Exceptions.ArgumentException("The radius or the angles are not valid.");
            }
            return new Arc { Center = center, Radius = radius, XDirection = xAxis.Normalize(), YDirection = yAxis.Normalize(), start = startAngle, end = endAngle };
        }

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
        {
            return Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);
        }

        /// <summary>The arc from end0 to end1 through pointOnArc.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            var a = end0.Subtract(pointOnArc);
            var b = end1.Subtract(pointOnArc);
            var n = a.CrossProduct(b);
            if (n.IsZeroLength())
            {
                throw new Exceptions.ArgumentException("The points lie on one line.");
            }
            // Circumcentre of the triangle.
            var center = pointOnArc.Add(b.Multiply(a.DotProduct(a)).Subtract(a.Multiply(b.DotProduct(b))).CrossProduct(n).Divide(2 * n.DotProduct(n)));
            var normal = end1.Subtract(end0).CrossProduct(pointOnArc.Subtract(end0)).Normalize().Negate();
            var x = end0.Subtract(center).Normalize();
            var y = normal.CrossProduct(x);
            double Angle(XYZ p)
            {
                var v = p.Subtract(center);
                double t = Math.Atan2(v.DotProduct(y), v.DotProduct(x));
                return t < 0 ? t + 2 * Math.PI : t;
            }
            return new Arc { Center = center, Radius = end0.DistanceTo(center), XDirection = x, YDirection = y, start = 0, end = Angle(end1) };
        }

        internal override XYZ At(double parameter)
        {
            return Center.Add(XDirection.Multiply(Radius * Math.Cos(parameter))).Add(YDirection.Multiply(Radius * Math.Sin(parameter)));
        }

        internal override Curve Transformed(Transform transform)
        {
            var x = transform.OfVector(XDirection);
            return new Arc { Center = transform.OfPoint(Center), Radius = Radius * x.GetLength(), XDirection = x.Normalize(), YDirection = transform.OfVector(YDirection).Normalize(), start = start, end = end, IsBound = IsBound };
        }

        /// <summary>The same arc run from its end to its start: parameter t of the copy is end - t of this arc.</summary>
        internal override Curve ReversedCopy()
        {
            var x = XDirection.Multiply(Math.Cos(end)).Add(YDirection.Multiply(Math.Sin(end)));
            var y = XDirection.Multiply(Math.Sin(end)).Subtract(YDirection.Multiply(Math.Cos(end)));
            return new Arc { Center = Center, Radius = Radius, XDirection = x, YDirection = y, start = 0, end = end - start, IsBound = IsBound };
        }
    }

    public partial class Ellipse : Curve
    {
        private Ellipse()
        {
        }

        public XYZ Center { get; private set; }
        public double RadiusX { get; private set; }
        public double RadiusY { get; private set; }
        public XYZ XDirection { get; private set; }
        public XYZ YDirection { get; private set; }

        public static Curve CreateCurve(XYZ center, double xRadius, double yRadius, XYZ xAxis, XYZ yAxis, double startParameter, double endParameter)
        {
            if (xRadius <= 0 || yRadius <= 0 || endParameter <= startParameter)
            {
                throw new Exceptions.ArgumentException("The radii or the parameters are not valid.");
            }
            return new Ellipse { Center = center, RadiusX = xRadius, RadiusY = yRadius, XDirection = xAxis.Normalize(), YDirection = yAxis.Normalize(), start = startParameter, end = endParameter };
        }

        internal override XYZ At(double parameter)
        {
            return Center.Add(XDirection.Multiply(RadiusX * Math.Cos(parameter))).Add(YDirection.Multiply(RadiusY * Math.Sin(parameter)));
        }

        internal override Curve Transformed(Transform transform)
        {
            var x = transform.OfVector(XDirection);
            double s = x.GetLength();
            return new Ellipse { Center = transform.OfPoint(Center), RadiusX = RadiusX * s, RadiusY = RadiusY * s, XDirection = x.Normalize(), YDirection = transform.OfVector(YDirection).Normalize(), start = start, end = end, IsBound = IsBound };
        }
    }
}

// Stand-in for the host's (Autodesk Revit) geometry objects. The stand-in has no solid modeller:
// solids are polyhedra with planar faces, built from the tessellated profiles of extrusions and
// revolutions, which is enough for face projection, line clipping and bounding boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel
    {
        Undefined,
        Coarse,
        Medium,
        Fine
    }

    public abstract partial class GeometryObject
    {
        public ElementId GraphicsStyleId { get; internal set; } = ElementId.InvalidElementId;
    }

    public partial class Options
    {
        public bool ComputeReferences { get; set; }

        public bool IncludeNonVisibleObjects { get; set; }

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Undefined;
    }

    public partial class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;

        /// <summary>Stand-in: the geometry made of these objects.</summary>
        internal GeometryElement(IEnumerable<GeometryObject> objects)
        {
            this.objects = objects.ToList();
        }

        public GeometryElement GetTransformed(Transform transform)
        {
            return new GeometryElement(objects.Select(o => Transformed(o, transform)));
        }

        internal static GeometryObject Transformed(GeometryObject o, Transform t)
        {
            switch (o)
            {
                case Curve c: return c.CreateTransformed(t);
                case Solid s: return SolidUtils.CreateTransformed(s, t);
                case GeometryInstance gi: return new GeometryInstance(gi.SymbolGeometry, t.Multiply(gi.Transform));
                case GeometryElement ge: return ge.GetTransformed(t);
                default: return o;
            }
        }

        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class GeometryInstance : GeometryObject
    {
        /// <summary>Stand-in: the symbol's geometry placed by the transform.</summary>
        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            SymbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public GeometryElement SymbolGeometry { get; }

        public Transform Transform { get; }

        public GeometryElement GetSymbolGeometry() => SymbolGeometry;

        public GeometryElement GetInstanceGeometry(Transform transform) => SymbolGeometry.GetTransformed(transform.Multiply(Transform));
    }

    public abstract partial class Face : GeometryObject
    {
        public Reference Reference { get; internal set; }

        public abstract XYZ ComputeNormal(UV point);

        public abstract XYZ Evaluate(UV point);

        public abstract bool IsInside(UV point);

        /// <summary>The closest point of the face, or null when the foot of the point lies outside it.</summary>
        public abstract IntersectionResult Project(XYZ point);
    }

    public partial class PlanarFace : Face
    {
        private readonly List<XYZ> boundary;

        /// <summary>Stand-in: a planar polygon face; the normal follows the boundary's winding.</summary>
        internal PlanarFace(IList<XYZ> boundary)
        {
            this.boundary = boundary.ToList();
            var n = XYZ.Zero;
            for (int i = 0; i < this.boundary.Count; i++)
            {
                n = n.Add(this.boundary[i].CrossProduct(this.boundary[(i + 1) % this.boundary.Count]));
            }
            FaceNormal = n.Normalize();
            Origin = this.boundary[0];
            XVector = this.boundary[1].Subtract(this.boundary[0]).Normalize();
            YVector = FaceNormal.CrossProduct(XVector);
        }

        public XYZ FaceNormal { get; private set; }

        public XYZ Origin { get; private set; }

        public XYZ XVector { get; private set; }

        public XYZ YVector { get; private set; }

        internal IReadOnlyList<XYZ> Boundary => boundary;

        public override XYZ ComputeNormal(UV point) => FaceNormal;

        public override XYZ Evaluate(UV point) => Origin.Add(XVector.Multiply(point.U)).Add(YVector.Multiply(point.V));

        private UV ToUV(XYZ p)
        {
            var v = p.Subtract(Origin);
            return new UV(v.DotProduct(XVector), v.DotProduct(YVector));
        }

        public override bool IsInside(UV point)
        {
            var poly = boundary.Select(ToUV).ToList();
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                var a = poly[i];
                var b = poly[j];
                // A point on an edge counts as inside.
                var ab = b.Subtract(a);
                var ap = point.Subtract(a);
                if (Math.Abs(ab.CrossProduct(ap)) < 1e-9 && ap.DotProduct(ab) >= -1e-9 && ap.DotProduct(ab) <= ab.DotProduct(ab) + 1e-9)
                {
                    return true;
                }
                if ((a.V > point.V) != (b.V > point.V) && point.U < (b.U - a.U) * (point.V - a.V) / (b.V - a.V) + a.U)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        public override IntersectionResult Project(XYZ point)
        {
            var uv = ToUV(point);
            if (!IsInside(uv))
            {
                return null;
            }
            var foot = Evaluate(uv);
            return new IntersectionResult { XYZPoint = foot, UVPoint = uv, Distance = foot.DistanceTo(point) };
        }

        internal bool IsOnFace(XYZ point, out UV uv)
        {
            uv = ToUV(point);
            return Math.Abs(point.Subtract(Origin).DotProduct(FaceNormal)) < 1e-6 && IsInside(uv);
        }

        internal PlanarFace Transformed(Transform t) => new PlanarFace(boundary.Select(t.OfPoint).ToList());
    }

    public partial class FaceArray : IEnumerable
    {
        private readonly List<Face> items;

        internal FaceArray(IEnumerable<Face> faces)
        {
            items = faces.ToList();
        }

        public int Size => items.Count;

        public Face get_Item(int index) => items[index];

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class Solid : GeometryObject
    {
        private readonly List<PlanarFace> faces;

        internal Solid(IEnumerable<PlanarFace> faces)
        {
            this.faces = faces.ToList();
        }

        public FaceArray Faces => new FaceArray(faces);

        internal IEnumerable<PlanarFace> PlanarFaces => faces;

        /// <summary>The solid's extent, given around its centre: Min and Max are relative to Transform.</summary>
        public BoundingBoxXYZ GetBoundingBox()
        {
            var points = Vertices.ToList();
            if (points.Count == 0)
            {
                return null;
            }
            var min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z));
            var max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z));
            var centre = min.Add(max).Divide(2);
            return new BoundingBoxXYZ { Min = min.Subtract(centre), Max = max.Subtract(centre), Transform = Transform.CreateTranslation(centre) };
        }

        internal IEnumerable<XYZ> Vertices => faces.SelectMany(f => f.Boundary);

        /// <summary>The parts of the curve inside the solid: the line is cut at every face it crosses.</summary>
        public SolidCurveIntersection IntersectWithCurve(Curve curve, SolidCurveIntersectionOptions options)
        {
            // The options argument is never read: every call returns the segments inside the
            // solid, whereas Revit can also return the segments outside it through ResultType.
            var line = curve as Line ?? throw new Exceptions.ArgumentException("The stand-in intersects solids with lines only.");
            var p0 = line.GetEndPoint(0);
            var dir = line.Direction;
            double length = line.Length;
            var hits = new List<double>();
            foreach (var f in faces)
            {
                double denom = dir.DotProduct(f.FaceNormal);
                if (Math.Abs(denom) < 1e-12)
                {
                    continue;
                }
                double t = f.Origin.Subtract(p0).DotProduct(f.FaceNormal) / denom;
                if (f.IsOnFace(p0.Add(dir.Multiply(t)), out _) && !hits.Any(h => Math.Abs(h - t) < 1e-9))
                {
                    hits.Add(t);
                }
            }
            hits.Sort();
            var segments = new List<Curve>();
            for (int i = 0; i + 1 < hits.Count; i += 2)
            {
                double a = Math.Max(0, hits[i]), b = Math.Min(length, hits[i + 1]);
                if (b - a > 1e-6)
                {
                    segments.Add(Line.CreateBound(p0.Add(dir.Multiply(a)), p0.Add(dir.Multiply(b))));
                }
            }
            return new SolidCurveIntersection(segments);
        }
    }

    public static partial class SolidUtils
    {
        public static Solid CreateTransformed(Solid solid, Transform transform) => new Solid(solid.PlanarFaces.Select(f => f.Transformed(transform)));
    }

    public enum SolidCurveIntersectionMode
    {
        CurveSegmentsInside
    }

    public partial class SolidCurveIntersectionOptions
    {
        public SolidCurveIntersectionMode ResultType { get; set; }
    }

    public partial class SolidCurveIntersection
    {
        private readonly List<Curve> segments;

        internal SolidCurveIntersection(List<Curve> segments)
        {
            this.segments = segments;
        }

        public int SegmentCount => segments.Count;

        public Curve GetCurveSegment(int index) => segments[index];
    }

    public partial class SolidOptions
    {
    }

    public static partial class GeometryCreationUtilities
    {
        private static List<XYZ> Polygon(CurveLoop loop)
        {
            var points = new List<XYZ>();
            foreach (var c in loop)
            {
                // Faces swept from an arc come out as PlanarFace facets here, where Revit gives
                // curved face types such as CylindricalFace, so a type test on a face can differ
                // from the host.
                var t = c.Tessellate();
                points.AddRange(t.Take(t.Count - 1));
            }
            return points;
        }

        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            if (profileLoops.Count == 0 || Math.Abs(extrusionDist) < 1e-9 || profileLoops.Any(l => l.IsOpen()))
            {
                throw new Exceptions.ArgumentException("The profile is not closed or the distance is zero.");
            }
            var faces = new List<PlanarFace>();
            var offset = extrusionDir.Normalize().Multiply(extrusionDist);
            // Revit reads the first loop as the outer boundary and the others as holes; this stub
            // extrudes every loop as its own prism, so an inner loop gives solid material instead
            // of a void.
            foreach (var loop in profileLoops)
            {
                var bottom = Polygon(loop);
                var top = bottom.Select(p => p.Add(offset)).ToList();
                faces.Add(new PlanarFace(bottom));
                faces.Add(new PlanarFace(top));
                for (int i = 0; i < bottom.Count; i++)
                {
                    int j = (i + 1) % bottom.Count;
                    faces.Add(new PlanarFace(new List<XYZ> { bottom[i], bottom[j], top[j], top[i] }));
                }
            }
            return Oriented(faces);
        }

        public static Solid CreateRevolvedGeometry(Frame coordinateFrame, IList<CurveLoop> profileLoops, double startAngle, double endAngle)
        {
            return CreateRevolvedGeometry(coordinateFrame, profileLoops, startAngle, endAngle, null);
        }

        /// <summary>Revolves the profile about the frame's Z axis in steps of at most 10 degrees.</summary>
        public static Solid CreateRevolvedGeometry(Frame coordinateFrame, IList<CurveLoop> profileLoops, double startAngle, double endAngle, SolidOptions solidOptions)
        {
            // The solidOptions argument is ignored here, while Revit applies its material and
            // graphics style to the new solid.
            if (profileLoops.Count == 0 || endAngle <= startAngle || profileLoops.Any(l => l.IsOpen()))
            {
                throw new Exceptions.ArgumentException("The profile is not closed or the angles are not valid.");
            }
            int steps = Math.Max(3, (int)Math.Ceiling((endAngle - startAngle) / (Math.PI / 18)));
            var faces = new List<PlanarFace>();
            // As with extrusions, each loop is revolved into its own body here rather than cutting
            // a hole as an inner loop does in Revit.
            foreach (var loop in profileLoops)
            {
                var profile = Polygon(loop);
                var rings = Enumerable.Range(0, steps + 1)
                    .Select(k => Transform.CreateRotationAtPoint(coordinateFrame.BasisZ, startAngle + (endAngle - startAngle) * k / steps, coordinateFrame.Origin))
                    .Select(t => profile.Select(t.OfPoint).ToList()).ToList();
                for (int k = 0; k < steps; k++)
                {
                    for (int i = 0; i < profile.Count; i++)
                    {
                        int j = (i + 1) % profile.Count;
                        var quad = new List<XYZ> { rings[k][i], rings[k][j], rings[k + 1][j], rings[k + 1][i] };
                        // Points on the axis make a quad degenerate into a triangle.
                        var distinct = quad.Where((p, n) => !p.IsAlmostEqualTo(quad[(n + 1) % 4], 1e-9)).ToList();
                        if (distinct.Count >= 3)
                        {
                            faces.Add(new PlanarFace(distinct));
                        }
                    }
                }
                if (endAngle - startAngle < 2 * Math.PI - 1e-9)
                {
                    faces.Add(new PlanarFace(rings[0]));
                    faces.Add(new PlanarFace(rings[steps]));
                }
            }
            return Oriented(faces);
        }

        // Turns every face's normal away from the solid's centre (exact for convex solids).
        private static Solid Oriented(List<PlanarFace> faces)
        {
            var all = faces.SelectMany(f => f.Boundary).ToList();
            var centre = new XYZ(all.Average(p => p.X), all.Average(p => p.Y), all.Average(p => p.Z));
            return new Solid(faces.Select(f => f.Origin.Subtract(centre).DotProduct(f.FaceNormal) < 0 ? new PlanarFace(f.Boundary.Reverse().ToList()) : f));
        }
    }
}

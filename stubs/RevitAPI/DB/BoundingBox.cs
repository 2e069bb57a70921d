// Stand-in for the host's (Autodesk Revit) boxes: BoundingBoxXYZ (with its transform) and Outline.
using System;

namespace Autodesk.Revit.DB
{
    public partial class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;

        public XYZ Max { get; set; } = XYZ.Zero;

        public Transform Transform { get; set; } = Transform.Identity;
    }

    public partial class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; set; }

        public XYZ MaximumPoint { get; set; }

        public bool IsEmpty => MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z;

        public bool Contains(XYZ point, double tolerance)
        {
            return point.X >= MinimumPoint.X - tolerance && point.X <= MaximumPoint.X + tolerance
                && point.Y >= MinimumPoint.Y - tolerance && point.Y <= MaximumPoint.Y + tolerance
                && point.Z >= MinimumPoint.Z - tolerance && point.Z <= MaximumPoint.Z + tolerance;
        }

        public bool Intersects(Outline other, double tolerance)
        {
            var a = Normalized(this);
            var b = Normalized(other);
            return a.MinimumPoint.X <= b.MaximumPoint.X + tolerance && b.MinimumPoint.X <= a.MaximumPoint.X + tolerance
                && a.MinimumPoint.Y <= b.MaximumPoint.Y + tolerance && b.MinimumPoint.Y <= a.MaximumPoint.Y + tolerance
                && a.MinimumPoint.Z <= b.MaximumPoint.Z + tolerance && b.MinimumPoint.Z <= a.MaximumPoint.Z + tolerance;
        }

        private static Outline Normalized(Outline o)
        {
            var p = o.MinimumPoint;
            var q = o.MaximumPoint;
            return new Outline(new XYZ(Math.Min(p.X, q.X), Math.Min(p.Y, q.Y), Math.Min(p.Z, q.Z)), new XYZ(Math.Max(p.X, q.X), Math.Max(p.Y, q.Y), Math.Max(p.Z, q.Z)));
        }
    }
}

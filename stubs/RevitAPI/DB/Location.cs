// Stand-in for the host's (Autodesk Revit) element locations: a point or a curve. Tests place their
// elements with the LocationPoint constructor, which the host lacks.
namespace Autodesk.Revit.DB
{
    public abstract partial class Location
    {
    }

    public partial class LocationPoint : Location
    {
        internal LocationPoint(XYZ point)
        {
            Point = point;
        }

        public XYZ Point { get; set; }

        public double Rotation { get; internal set; }
    }

    public partial class LocationCurve : Location
    {
        internal LocationCurve(Curve curve)
        {
            Curve = curve;
        }

        public Curve Curve { get; set; }
    }
}

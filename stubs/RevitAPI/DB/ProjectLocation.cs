// Stand-in for the host's (Autodesk Revit) project location: the shared coordinates of the project
// given by an offset and an angle to true north. Tests make one with the ProjectLocation
// constructor, which the host lacks.
namespace Autodesk.Revit.DB
{
    public partial class ProjectPosition
    {
        public ProjectPosition(double eastWest, double northSouth, double elevation, double angle)
        {
            EastWest = eastWest;
            NorthSouth = northSouth;
            Elevation = elevation;
            Angle = angle;
        }

        public double EastWest { get; set; }
        public double NorthSouth { get; set; }
        public double Elevation { get; set; }
        public double Angle { get; set; }
    }

    public partial class ProjectLocation : Element
    {
        /// <summary>Stand-in: the location whose shared origin sits at the position given for the internal origin.</summary>
        internal ProjectLocation(Document document, ProjectPosition position) : base(document)
        {
            Position = position;
        }

        internal ProjectPosition Position { get; set; }

        /// <summary>The shared coordinates of a point of the project.</summary>
        public ProjectPosition GetProjectPosition(XYZ point)
        {
            var p = GetTransform().OfPoint(point);
            return new ProjectPosition(p.X, p.Y, p.Z, Position.Angle);
        }

        /// <summary>The transform from internal to shared coordinates: turned back by the angle to true north, then offset.</summary>
        public Transform GetTransform()
        {
            var t = Transform.CreateRotation(XYZ.BasisZ, -Position.Angle);
            t.Origin = new XYZ(Position.EastWest, Position.NorthSouth, Position.Elevation);
            return t;
        }
    }
}

// Stand-in for the host's (Autodesk Revit) project location: the shared coordinates of the project
// given by an offset and an angle to true north.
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
        public ProjectLocation(Document document, ProjectPosition position) : base(document)
        {
            Position = position;
        }

        public ProjectPosition Position { get; set; }

        /// <summary>The position of a point: the location's offset plus the point turned by the angle.</summary>
        public ProjectPosition GetProjectPosition(XYZ point)
        {
            var p = Transform.CreateRotation(XYZ.BasisZ, Position.Angle).OfPoint(point);
            return new ProjectPosition(Position.EastWest + p.X, Position.NorthSouth + p.Y, Position.Elevation + point.Z, Position.Angle);
        }

        /// <summary>The transform from internal to shared coordinates.</summary>
        public Transform GetTransform()
        {
            var t = Transform.CreateRotation(XYZ.BasisZ, Position.Angle);
            t.Origin = new XYZ(Position.EastWest, Position.NorthSouth, Position.Elevation);
            return t;
        }
    }
}

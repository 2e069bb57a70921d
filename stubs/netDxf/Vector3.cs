// Stand-in for the DXF library netDxf (not served by the package feed here): 2D and 3D vectors.
namespace netDxf
{
    public struct Vector3
    {
        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public static Vector3 Zero => new Vector3(0, 0, 0);
        public static Vector3 UnitZ => new Vector3(0, 0, 1);
    }

    public struct Vector2
    {
        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}

using System.Windows.Media.Media3D;

namespace Welvidor.RevitCommonUtils.Geometries
{
    /// <summary>
    /// A connection point of a product model: its id, and position (mm) and direction in the
    /// model's coordinates.
    /// </summary>
    public class ConnectionPort
    {
        public int ID { get; set; }

        public Point3D Position { get; set; }

        public Vector3D Direction { get; set; }

        public Vector3D Normal { get; set; }
    }
}

using System.Windows.Media.Media3D;

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// A point or direction of a connection, in millimetres in the unit's own coordinate system.
	/// The WPF 3D types convert to it; the model itself holds none of them, so it can be loaded
	/// and serialized where WPF is not installed.
	/// </summary>
	public class ConnectionVector
	{
		public ConnectionVector()
		{
		}

		public ConnectionVector(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public double X { get; set; }

		public double Y { get; set; }

		public double Z { get; set; }

		public static implicit operator ConnectionVector(Point3D point)
		{
			return new ConnectionVector(point.X, point.Y, point.Z);
		}

		public static implicit operator ConnectionVector(Vector3D vector)
		{
			return new ConnectionVector(vector.X, vector.Y, vector.Z);
		}
	}
}

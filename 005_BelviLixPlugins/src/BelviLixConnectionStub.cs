/*
 * Mutable data holder for IBelviLixConnectionStub: cross-section sizes, a shape ID, a 3D position
 * with direction and normal vectors, and a system type.
 */
using System.Windows.Media.Media3D;
using BelviLix.Plugins;

namespace BelviLix.Plugins
{
	public class BelviLixConnectionStub : IBelviLixConnectionStub
	{

		public double Diameter { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }

		public int ShapeID { get; set; }

		public Point3D Position { get; set; }
		public Vector3D Direction { get; set; }
		public Vector3D Normal { get; set; }
		public MagiDefines.EWA_SystemType SysType { get; set; }		
	}
}

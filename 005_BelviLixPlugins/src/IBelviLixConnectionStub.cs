namespace BelviLix.Plugins
{
	/// <summary>
	/// Size and shape of a connection point.
	/// </summary>
	public interface IBelviLixConnectionStub
	{
		double Diameter { get; }
		double Width { get; }
		double Height { get; }
		int ShapeID { get; }
	}
}

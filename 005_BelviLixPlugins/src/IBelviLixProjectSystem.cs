namespace BelviLix.Plugins
{
	/// <summary>
	/// A duct or pipe system of the project, as stored and read back by its JSON constructor.
	/// </summary>
	public interface IBelviLixProjectSystem
	{
		string ID { get; }
		string Title { get; }
		MagiDefines.EWA_SystemType SystemTypeID { get; }
		Utils.PipeSystemType PipeSystemType { get; }
	}
}

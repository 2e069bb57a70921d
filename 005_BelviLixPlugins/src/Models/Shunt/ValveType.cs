namespace BelviLix.Plugins.Models.Shunt
{
	/// <summary>
	/// Valve configuration numbers stored in Valve.Type. Type 1 carries the KVS limits (KVSMin,
	/// KVSMax) and type 2 the pressure drop limits (DPMin_Pa, DPMax_Pa), as the shunt service reads
	/// and writes them.
	/// </summary>
	public enum ValveType
	{
		VotronicWith3Wayvalve = 1,
		VotronicWith2Wayvalve = 2,
	}
}

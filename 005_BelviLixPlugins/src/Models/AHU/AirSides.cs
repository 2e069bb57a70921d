namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// The air systems picked for a unit, on its supply side and its extract side.
	/// </summary>
	public class AirSides
	{
		public AirSide SupplyAirSide { get; } = new AirSide();

		public AirSide ExtractAirSide { get; } = new AirSide();

		/// <summary>
		/// The side that a system type belongs to, null for other types.
		/// </summary>
		public AirSide GetSide(MagiDefines.EWA_SystemType systemType)
		{
			switch (systemType)
			{
				case MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR:
				case MagiDefines.EWA_SystemType.ESTYPE_OUTSIDEAIR:
					return SupplyAirSide;
				case MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR:
				case MagiDefines.EWA_SystemType.ESTYPE_EXHAUSTAIR:
					return ExtractAirSide;
			}
			return null;
		}
	}
}

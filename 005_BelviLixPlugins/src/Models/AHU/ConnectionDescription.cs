using System;
using System.Linq;

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// The duct connection codes (SystemTypeID) of a unit: their names and air system types. The
	/// supply side of a unit is outdoor and supply air, the extract side extract and exhaust air.
	/// </summary>
	public static class ConnectionDescription
	{
		private static readonly Tuple<string, string, MagiDefines.EWA_SystemType>[] connections =
		{
			Tuple.Create("211", "Outdoor air", MagiDefines.EWA_SystemType.ESTYPE_OUTSIDEAIR),
			Tuple.Create("221", "Supply air", MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR),
			Tuple.Create("231", "Exhaust air", MagiDefines.EWA_SystemType.ESTYPE_EXHAUSTAIR),
			Tuple.Create("241", "Extract air", MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR),
		};

		/// <summary>
		/// An unknown code is returned as it is.
		/// </summary>
		public static string GetDescription(string systemTypeId)
		{
			var connection = connections.FirstOrDefault(c => c.Item1 == systemTypeId);
			return connection != null ? connection.Item2 : systemTypeId;
		}

		public static MagiDefines.EWA_SystemType GetSystemType(string systemTypeId)
		{
			var connection = connections.FirstOrDefault(c => c.Item1 == systemTypeId);
			return connection != null ? connection.Item3 : MagiDefines.EWA_SystemType.UnknownSystem;
		}

		public static string GetSystemTypeId(MagiDefines.EWA_SystemType systemType)
		{
			var connection = connections.FirstOrDefault(c => c.Item3 == systemType);
			return connection != null ? connection.Item1 : string.Empty;
		}
	}
}

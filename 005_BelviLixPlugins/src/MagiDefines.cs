/*
 * Shared constants and lookups: string codes for provisions, sizing modes, system-related limits,
 * the system type enum with its aliases, and static maps from part class IDs and class names to
 * part type names and from system types to display colors. The ID-to-type map and the
 * ID-to-class-name map cover the same seven IDs. For those IDs, passing the result of
 * GetQPDClassNameByQPDClassID to GetTypeDefineByQPDClassName gives the same answer as
 * GetTypeDefineByQPDClassID.
 */
using System;
using System.Windows.Media;
using BelviLix.Plugins;

namespace BelviLix.Plugins
{
	public class MagiDefines
	{
		#region CONSTANTS

		#region PROVISION

		public const string ProvisionShapeCircular = "0";
		public const string ProvisionShapeRectangular = "1";

		public const string ProvisionExisting = "0";
		public const string ProvisionNew = "1";

		//Status
		public const string ProvisionStatusNotSet = "0";
		public const string ProvisionStatusAcceptedAsWas = "1";
		public const string ProvisionStatusAcceptedChanges = "2";
		public const string ProvisionStatusNotAccepted = "3";
		public const string ProvisionStatusRejected = "4";

		#endregion PROVISION

		#region SIZING

		public const short SizingMode0 = 0;
		public const short SizingMode1 = 1;
		public const short SizingMode2 = 2;

		#endregion SIZING

		#region SYSTEM

		public const int EWASYSTEMIDOTHERS = 11;
		public const int EWASYSTEMCODELEN = 8;
		public const int EWASYSTEMNAMELEN = 30;

		/// <summary>
		/// Several names share one value. Besides the aliases at the end,
		/// EWA_SYSTEMTYPE_OVERPRESSURE equals SUPPLY (0) and UNDERPRESSURE equals EXTRACT (1). Such
		/// names cannot be told apart at run time, and Enum.ToString on a shared value may return
		/// any of them, so compare values rather than names.
		/// </summary>
		public enum EWA_SystemType
		{
			EWA_SUBSYSTEMTYPE_NONE = -1,
			EWA_SUBSYSTEMTYPE_OUTDOOR = 3,

			EWA_SUBSYSTEMTYPE_SUPPLY = 0,
			EWA_SUBSYSTEMTYPE_EXTRACT = 1,
			EWA_SUBSYSTEMTYPE_EXHAUST = 2,

			// Heating
			EWA_SYSTEMTYPE_HEAT = 20,
			EWA_SYSTEMTYPE_HEAT_RETURN = 21,

			// Water
			EWA_SYSTEMTYPE_WATER = 30,
			EWA_SYSTEMTYPE_WATER_WARM = 31,
			EWA_SYSTEMTYPE_WATER_RETURN = 32,

			// Others
			EWA_SYSTEMTYPE_SEWER = 40,

			EWA_SYSTEMTYPE_PIPING = 50,
			EWA_SYSTEMTYPE_SPRINKLER = 60,
			EWA_SYSTEMTYPE_GAS = 80,
			EWA_SYSTEMTYPE_OTHERS = 70,

			EWA_SYSTEMTYPE_OVERPRESSURE = 0,
			EWA_SYSTEMTYPE_UNDERPRESSURE = 1,

			// The same types as the other parts name them
			UnknownSystem = EWA_SUBSYSTEMTYPE_NONE, SystemTypeNone = EWA_SUBSYSTEMTYPE_NONE,
			SystemTypeSupply = EWA_SUBSYSTEMTYPE_SUPPLY, ESTYPE_SUPPLYAIR = EWA_SUBSYSTEMTYPE_SUPPLY,
			SystemTypeExtract = EWA_SUBSYSTEMTYPE_EXTRACT, ESTYPE_EXTRACTAIR = EWA_SUBSYSTEMTYPE_EXTRACT,
			SystemTypeExhaust = EWA_SUBSYSTEMTYPE_EXHAUST, SysTyp_Exh = EWA_SUBSYSTEMTYPE_EXHAUST, ESTYPE_EXHAUSTAIR = EWA_SUBSYSTEMTYPE_EXHAUST,
			SysTyp_OA = EWA_SUBSYSTEMTYPE_OUTDOOR, ESTYPE_OUTSIDEAIR = EWA_SUBSYSTEMTYPE_OUTDOOR,
			/// <summary>
			/// SystemTypeRecycling is the only member in the alias block with its own value, 4,
			/// which no other member uses.
			/// </summary>
			SystemTypeRecycling = 4,
			// Pipe supply (inlet) and return (outlet); heating and cooling differ by pipe system type
			SystemTypePiping = EWA_SYSTEMTYPE_HEAT, SupplyPipe = EWA_SYSTEMTYPE_HEAT, HW_SUPPLY = EWA_SYSTEMTYPE_HEAT,
			WatersourceHeatingSupply = EWA_SYSTEMTYPE_HEAT, ESTYPE_COOLER = EWA_SYSTEMTYPE_HEAT,
			SystemTypePipingReturn = EWA_SYSTEMTYPE_HEAT_RETURN, ReturnPipe = EWA_SYSTEMTYPE_HEAT_RETURN, CHW_RETURN = EWA_SYSTEMTYPE_HEAT_RETURN,
			WatersourceHeatingReturn = EWA_SYSTEMTYPE_HEAT_RETURN, ESTYPE_HEATER = EWA_SYSTEMTYPE_HEAT_RETURN, SysTyp_RetCool = EWA_SYSTEMTYPE_HEAT_RETURN
		}
		#endregion SYSTEM

		#endregion CONSTANTS



		#region METHODS

		/// <summary>
		/// Plain switch over fixed IDs. An unmatched ID returns string.Empty, so callers must check
		/// for an empty result.
		/// </summary>
		public static string GetTypeDefineByQPDClassID(uint qpd_class_id)
		{
			switch (qpd_class_id)
			{
				case 5920328: return "EWAPART_ZONEVALVE";
				case 5461576: return "EWAPART_STOPVALVE";
				case 4477761: return "EWAPART_SUPPLY";
				case 4474177: return "EWAPART_EXTRACT";
				case 4476737: return "EWAPART_OUTDOOR";
				case 5784897: return "EWAPART_EXHAUST";
				case 5462081: return "EWAPART_SILENCER";
			}
			new ArgumentException("GetTypeDefineByQPDClassName: Unknown qpd class id " + qpd_class_id);
			return string.Empty;
		}




		/// <summary>
		/// Exact, case-sensitive match on the class name. CoolingBeamType has no counterpart in the
		/// two ID-based maps, so EWAPART_COOLINGBEAM can only be reached by name.
		/// </summary>
		public static string GetTypeDefineByQPDClassName(string qpdClassName)
		{
			switch (qpdClassName)
			{
				case "hZoneValveType": return "EWAPART_ZONEVALVE";
				case "hStopValveType": return "EWAPART_STOPVALVE";
				case "dSupplyType": return "EWAPART_SUPPLY";
				case "dExtractType": return "EWAPART_EXTRACT";
				case "dOutdoorType": return "EWAPART_OUTDOOR";
				case "dExhaustType": return "EWAPART_EXHAUST";
				case "dSilencerType": return "EWAPART_SILENCER";
				case "CoolingBeamType": return "EWAPART_COOLINGBEAM";
			}
			new ArgumentException("GetTypeDefineByQPDClassName: Unknown qpd class " + qpdClassName);
			return string.Empty;
		}



		/// <summary>
		/// Returns the class name that GetTypeDefineByQPDClassName accepts for each of the seven
		/// IDs; unknown IDs give string.Empty.
		/// </summary>
		public static string GetQPDClassNameByQPDClassID(uint qpdClassId)
		{
			switch (qpdClassId)
			{
				case 5920328: return "hZoneValveType";
				case 5461576: return "hStopValveType";
				case 4477761: return "dSupplyType";
				case 4474177: return "dExtractType";
				case 4476737: return "dOutdoorType";
				case 5784897: return "dExhaustType";
				case 5462081: return "dSilencerType";
			}
			new ArgumentException("GetQPDClassNameByQPDClassID: Unknown qpd class " + qpdClassId);
			return string.Empty;
		}

		/// <summary>
		/// The switch works on the numeric value, so aliases share a color. SupplyPipe and
		/// HW_SUPPLY (20) get the EWA_SYSTEMTYPE_HEAT color, and EWA_SYSTEMTYPE_OVERPRESSURE (0)
		/// gets the supply color.
		/// </summary>
		public static Color GetSystemColor(EWA_SystemType system_type)
		{
			switch (system_type)
			{
				case EWA_SystemType.EWA_SUBSYSTEMTYPE_SUPPLY:
					return System.Windows.Media.Color.FromRgb(255, 0, 128);
				case EWA_SystemType.EWA_SUBSYSTEMTYPE_EXHAUST:
					return System.Windows.Media.Color.FromRgb(127, 95, 0);
				case EWA_SystemType.EWA_SUBSYSTEMTYPE_OUTDOOR:
					return System.Windows.Media.Color.FromRgb(0, 43, 183);
				case EWA_SystemType.EWA_SUBSYSTEMTYPE_EXTRACT:
					return System.Windows.Media.Color.FromRgb(183, 137, 0);
				case EWA_SystemType.EWA_SYSTEMTYPE_HEAT:
					return System.Windows.Media.Color.FromRgb(254, 0, 254);
				case EWA_SystemType.EWA_SYSTEMTYPE_HEAT_RETURN:
					return System.Windows.Media.Color.FromRgb(0, 254, 254);
			}

			// Every other type, including water, sewer, gas, NONE and SystemTypeRecycling, falls
			// back to white.
			return System.Windows.Media.Color.FromRgb(255, 255, 255);
		}
		#endregion METHODS

	}
}

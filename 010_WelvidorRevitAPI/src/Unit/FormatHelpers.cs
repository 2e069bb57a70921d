/*
 * Static forwarders over the FormatOptions and Units extensions, plus a helper that clears the
 * unit symbol.
 */
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitAPI.Unit
{
	public class FormatHelpers
	{
		public static ForgeTypeId GetUnitTypeId(FormatOptions fo)
		{
			return fo.GetUnitTypeId();
		}

		public static ForgeTypeId GetSymbolTypeId(FormatOptions fo)
		{
			return fo.GetSymbolTypeId();
		}

		public static FormatOptions GetFormatOptions(Autodesk.Revit.DB.Units units, ForgeTypeId spec)
		{
			return units.GetFormatOptions(spec);
		}

		public static void RemoveUnitSymbol(FormatOptions fops)
		{
			// Mutates the passed options in place; nothing is returned or applied to any Units
			// object here.
			fops.UnitSymbol = UnitSymbolType.UST_NONE;
		}
	}
}

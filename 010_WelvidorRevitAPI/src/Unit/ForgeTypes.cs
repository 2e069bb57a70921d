/*
 * Builds a ForgeTypeId from a string or an older Revit enum, sending each enum overload to the
 * spec, unit or symbol lookup that matches it.
 */
using System;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitAPI.Unit
{
	/// <summary>
	/// Helpers to create an instance of ForgeTypeId based on string or older enums.
	/// </summary>
	public static class ForgeTypes
	{
		public static ForgeTypeId Get(string typeId)
		{
			if (string.IsNullOrEmpty(typeId))
				throw new ArgumentException("typeId is null or invalid");

			// A string is tried as a spec, then a unit, then a symbol, and the first table that
			// knows it wins. An unknown string returns null, while a null or empty string throws.
			ForgeTypeId spec = SpecTypeId.Get(typeId);
			if (null != spec)
				return spec;

			ForgeTypeId unit = UnitTypeId.Get(typeId);
			if (null != unit)
				return unit;

			ForgeTypeId symbol = SymbolTypeId.Get(typeId);
			if (null != symbol)
				return symbol;

			return null;
		}

		public static ForgeTypeId Get(UnitType id)
		{
			return SpecTypeId.Get(id);
		}

		public static ForgeTypeId Get(DisplayUnitType id)
		{
			return UnitTypeId.Get(id);
		}

		public static ForgeTypeId Get(UnitSymbolType id)
		{
			return SymbolTypeId.Get(id);
		}
	}
}

/*
 * Extension methods bridging ForgeTypeId values and the enum-based Revit unit API. Getters read an
 * enum from a Parameter, FormatOptions, Definition or size table column and look up the matching
 * ForgeTypeId. Setters take the enum back out of a ForgeTypeId and pass it to Revit.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Unit.ForgeEmulate
{
	public static class ForgeExtensions
	{
		public static ForgeTypeId GetUnitTypeId(this Autodesk.Revit.DB.Parameter p)
		{
			return UnitUtils.GetUnitTypeId(p.DisplayUnitType);
		}

		public static ForgeTypeId GetUnitTypeId(this FormatOptions fo)
		{
			return UnitUtils.GetUnitTypeId(fo.DisplayUnits);
		}

		public static FormatOptions SetUnitTypeId(this FormatOptions fo, ForgeTypeId unitTypeId)
		{
			// A null id becomes DUT_UNDEFINED rather than throwing, and the same instance is
			// returned so calls can be chained.
			fo.DisplayUnits = ((null != unitTypeId) ? unitTypeId.DisplayUnitType : DisplayUnitType.DUT_UNDEFINED);

			return fo;
		}

		public static ForgeTypeId GetSymbolTypeId(this FormatOptions fo)
		{
			return SymbolTypeId.Get(fo.UnitSymbol);
		}

		public static ForgeTypeId GetSpecTypeId(this Definition d)
		{
			return SpecTypeId.Get(d.UnitType);
		}

		public static FormatOptions GetFormatOptions(this Autodesk.Revit.DB.Units units, ForgeTypeId spec)
		{
			// This binds to Revit's instance overload taking UnitType, which wins over this
			// extension, so there is no recursion.
			return units.GetFormatOptions(spec.UnitType);
		}

		public static void SetFormatOptions(this Autodesk.Revit.DB.Units units, ForgeTypeId specTypeId, FormatOptions options)
		{
			if (specTypeId == null)
				throw new ArgumentNullException("specTypeId");

			if (options == null)
				throw new ArgumentNullException("options");

			units.SetFormatOptions(specTypeId.UnitType, options);
		}

		/// <summary>
		/// Returns the measurement type of a family size table column.
		/// </summary>
		public static ForgeTypeId GetSpecTypeId(this FamilySizeTableColumn fstc)
		{
			return SpecTypeId.Get(fstc.UnitType);
		}
	}
}

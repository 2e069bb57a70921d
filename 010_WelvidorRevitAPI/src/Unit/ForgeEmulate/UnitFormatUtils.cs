/*
 * Formats a value for a spec given as ForgeTypeId by forwarding its UnitType to Revit's
 * UnitFormatUtils.Format; both overloads throw ArgumentNullException on a null spec.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Unit.ForgeEmulate
{
	public static class UnitFormatUtils
	{
		public static string Format(Autodesk.Revit.DB.Units units, ForgeTypeId specTypeId, double value, bool forEditing)
		{
			if (null == specTypeId)
				throw new ArgumentNullException();

			// The boolean before forEditing is always passed as false, so callers cannot set it.
			return Autodesk.Revit.DB.UnitFormatUtils.Format(units, specTypeId.UnitType, value, false, forEditing);
		}

		public static string Format(Autodesk.Revit.DB.Units units, ForgeTypeId specTypeId, double value, bool forEditing, FormatValueOptions formatValueOptions)
		{
			if (null == specTypeId)
				throw new ArgumentNullException();

			return Autodesk.Revit.DB.UnitFormatUtils.Format(units, specTypeId.UnitType, value, false, forEditing, formatValueOptions);
		}
	}
}

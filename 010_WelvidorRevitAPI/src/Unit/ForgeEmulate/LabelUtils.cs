/*
 * Label lookups keyed by ForgeTypeId: each method rejects null, then passes the id's enum to
 * Revit's same-named LabelUtils, fully qualified because this class shadows it.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Unit.ForgeEmulate
{
	public static class LabelUtils
	{
		public static string GetLabelForSymbol(ForgeTypeId symbolTypeId)
		{
			if (null == symbolTypeId)
				throw new ArgumentNullException();

			return Autodesk.Revit.DB.LabelUtils.GetLabelFor(symbolTypeId.UnitSymbolType);
		}

		public static string GetLabelForSpec(ForgeTypeId specTypeId)
		{
			if (null == specTypeId)
				throw new ArgumentNullException();

			return Autodesk.Revit.DB.LabelUtils.GetLabelFor(specTypeId.UnitType);
		}
	}
}

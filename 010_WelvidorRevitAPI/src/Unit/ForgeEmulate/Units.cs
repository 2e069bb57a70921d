/*
 * Checks whether a spec's format can be changed; a null spec is treated as UT_Undefined instead of
 * throwing.
 */
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Unit.ForgeEmulate
{
	public static class Units
	{
		public static bool IsModifiableSpec(ForgeTypeId specTypeId)
		{
			return Autodesk.Revit.DB.Units.IsModifiableUnitType((null != specTypeId) ? specTypeId.UnitType : UnitType.UT_Undefined);
		}
	}
}

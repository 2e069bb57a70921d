/*
 * Gives a plain static entry point for reading a family size table column's spec.
 */
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Unit
{
	public static class FamilySizeTableHelpers
	{
		public static ForgeTypeId GetSpecTypeId(FamilySizeTableColumn fstc)
		{
			return fstc.GetSpecTypeId();
		}
	}
}

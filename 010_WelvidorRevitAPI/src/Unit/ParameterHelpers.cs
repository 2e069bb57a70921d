/*
 * Non-extension static wrappers that read a parameter's display unit and a definition's spec as
 * ForgeTypeId.
 */
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitAPI.Unit
{
	public class ParameterHelpers
	{
		public static ForgeTypeId GetUnitTypeId(Autodesk.Revit.DB.Parameter p)
		{
			return p.GetUnitTypeId();
		}

		public static ForgeTypeId GetSpecTypeId(Autodesk.Revit.DB.Definition d)
		{
			return d.GetSpecTypeId();
		}
	}
}

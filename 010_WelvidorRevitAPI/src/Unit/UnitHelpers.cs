/*
 * Reports a spec as valid only when it is non-null and IsSpec accepts it.
 */
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitAPI.Unit
{
	public static class UnitHelpers
	{
		public static bool IsValidSpec(ForgeTypeId spec)
		{
			return spec != null && UnitUtils.IsSpec(spec);
		}
	}
}

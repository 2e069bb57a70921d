/*
 * Orders ForgeTypeId values by ordinal comparison of their TypeId strings, with null sorting
 * before any non-null value.
 */
using System.Collections;
using System.Collections.Generic;
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitAPI.Unit
{
	public class ForgeTypeIdComparer : IComparer, IComparer<ForgeTypeId>
	{
		public int Compare(object x, object y)
		{
			// Objects that are not ForgeTypeId become null here and so compare as null.
			ForgeTypeId a = x as ForgeTypeId;
			ForgeTypeId b = y as ForgeTypeId;

			return Compare(a, b);
		}

		public int Compare(ForgeTypeId x, ForgeTypeId y)
		{
			if (null == x && null == y)
				return 0;

			if (null == x)
				return -1;

			if (null == y)
				return 1;

			if (ReferenceEquals(x, y))
				return 0;

			return string.CompareOrdinal(x.TypeId, y.TypeId);
		}
	}
}

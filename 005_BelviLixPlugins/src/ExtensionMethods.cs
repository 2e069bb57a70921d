/*
 * Tolerance-based equality for doubles and for WPF 3D vectors and points, plus a fixed-width
 * Version formatter.
 */
using System;
using System.Windows.Media.Media3D;

namespace BelviLix.Plugins
{
	public static class ExtensionMethods
	{
		public static bool IsApproximatelyEqualTo(this double initialValue, double value)
		{
			// The default scalar tolerance is 0.00001, which is tighter than the 0.001 default of
			// the vector and point overloads.
			return IsApproximatelyEqualTo(initialValue, value, 0.00001);
		}


		public static bool IsApproximatelyEqualTo(this double initialValue, double value, double maximumDifferenceAllowed)
		{
			// The test is strictly less than, so a difference exactly equal to the tolerance
			// counts as unequal, and a NaN operand is always unequal.
			return (Math.Abs(initialValue - value) < maximumDifferenceAllowed);
		}

		public static bool IsApproximatelyEqualVectors(this Vector3D vector1, Vector3D vector2, double maximumDifferenceAllowed = 0.001)
		{
			if (!vector1.X.IsApproximatelyEqualTo(vector2.X, maximumDifferenceAllowed))
				return false;
			if (!vector1.Y.IsApproximatelyEqualTo(vector2.Y, maximumDifferenceAllowed))
				return false;
			if (!vector1.Z.IsApproximatelyEqualTo(vector2.Z, maximumDifferenceAllowed))
				return false;
			return true;
		}

		public static bool IsApproximatelyEqualPoints(this Point3D point1, Point3D point2, double maximumDifferenceAllowed = 0.001)
		{
			if (!point1.X.IsApproximatelyEqualTo(point2.X, maximumDifferenceAllowed))
				return false;
			if (!point1.Y.IsApproximatelyEqualTo(point2.Y, maximumDifferenceAllowed))
				return false;
			if (!point1.Z.IsApproximatelyEqualTo(point2.Z, maximumDifferenceAllowed))
				return false;
			return true;
		}

		public static string ToStringType(this Version version, string separator = ".", int width = 1)
		{
			// Revision is dropped. Example: 2.5.13 with separator "." and width 2 gives 02.05.13.
			// A Version built from two parts has Build -1, which prints as -1.
			return $"{version.Major.ToString().PadLeft(width, '0')}{separator}{version.Minor.ToString().PadLeft(width, '0')}{separator}{version.Build.ToString().PadLeft(width, '0')}";
		}
	}
}

using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
    /// <summary>
    /// A set of UV parameters functions
    /// </summary>
    public static class UVExtensions
    {
        #region predicates

        /// <summary>
        /// Compares two UV objects for parallelism
        /// </summary>
        /// <param name="uv"></param>
        /// <param name="other"></param>
        /// <returns></returns>
        public static bool IsParallelTo(this UV uv, UV other)
        {
            // Zero-length vectors are not guarded here; what Normalize does with them decides the
            // result.
            UV normalized = uv.Normalize();
            UV otherNormalized = other.Normalize();
            if (normalized.IsAlmostEqualTo(otherNormalized))
                return true;
            // Opposite directions also count as parallel.
            if (normalized.IsAlmostEqualTo(otherNormalized.Negate()))
                return true;

            return false;
        }

        /// <summary>
        /// Compares two UV objects for parallelism with specified error tolerance
        /// </summary>
        /// <param name="uv"></param>
        /// <param name="other"></param>
        /// <param name="tolerance">error tolerance</param>
        /// <returns>Result of the comparison</returns>
        public static bool IsParallelTo(this UV uv, UV other, double tolerance)
        {
            UV normalized = uv.Normalize();
            UV otherNormalized = other.Normalize();
            if (normalized.IsAlmostEqualTo(otherNormalized, tolerance))
                return true;
            if (normalized.IsAlmostEqualTo(otherNormalized.Negate(), tolerance))
                return true;

            return false;
        }
        #endregion

        #region create

        /// <summary>
        /// Creates XYZ from UV data
        /// </summary>
        /// <param name="uv"></param>
        /// <param name="z"></param>
        /// <returns>Created XYZ value</returns>
        public static XYZ ToXYZ(this UV uv, double z = 0)
        {
            // Z defaults to 0, which puts the point in the XY plane.
            return new XYZ(uv.U, uv.V, z);
        }
        #endregion

    }
}

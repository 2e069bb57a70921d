using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Autodesk.Revit.DB;
using System;
using ForgeTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.ForgeTypeId;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Welvidor.RevitAPI.Geometry
{
    /// <summary>
    /// A set of XYZ parameters functions
    /// </summary>
    public static class XYZExtensions
    {
        #region Unit conversion

        /// <summary>
        /// Covets the A length from the one unit type to the Revit Internal units.
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="from">The unit type which is being converted from</param>
        /// <returns>a converted from unit type</returns>
        public static XYZ ToInternalUnits(this XYZ xyz, ForgeTypeId from)
        {
            // Each coordinate is converted on its own with the same unit, so only length-like
            // units make sense here.
            return new XYZ(UnitUtils.ConvertToInternalUnits(xyz.X, from),
                           UnitUtils.ConvertToInternalUnits(xyz.Y, from),
                           UnitUtils.ConvertToInternalUnits(xyz.Z, from));
        }

        /// <summary>
        /// Convert the length from the Revit internal units to a the to unit type.
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="to">The unit type which is being converted to</param>
        /// <returns>a converted from unit type</returns>
        public static XYZ FromInternalUnits(this XYZ xyz, ForgeTypeId to)
        {
            return new XYZ(UnitUtils.ConvertFromInternalUnits(xyz.X, to),
                           UnitUtils.ConvertFromInternalUnits(xyz.Y, to),
                           UnitUtils.ConvertFromInternalUnits(xyz.Z, to));
        }
        #endregion

        #region create

        /// <summary>
        /// Converts a XYZ point to UV
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns>Converted XYZ value</returns>
        public static UV ToUV(this XYZ xyz)
        {
            // Z is dropped without any projection along a plane normal.
            return new UV(xyz.X, xyz.Y);
        }

        /// <summary>
        /// Converts a XYZ point to a flat XY vector (where Z is set to 0)
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns>Converted XYZ value</returns>
        public static XYZ ToXy(this XYZ xyz)
        {
            return new XYZ(xyz.X, xyz.Y, 0);
        }
        #endregion

        #region predicates

        /// <summary>
        /// Compares two XYZ objects for parallelism.
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="other"></param>
        /// <returns>true - objects are parallel, false - they are not</returns>
        public static bool IsParallelTo(this XYZ xyz, XYZ other)
        {
            // Both vectors get normalized first, so their lengths play no part; the default
            // tolerance of IsAlmostEqualTo applies.
            XYZ normalized = xyz.Normalize();
            XYZ otherNormalized = other.Normalize();
            if (normalized.IsAlmostEqualTo(otherNormalized))
                return true;
            if (normalized.IsAlmostEqualTo(otherNormalized.Negate()))
                return true;

            return false;
        }

        /// <summary>
        /// Compares two XYZ objects for parallelism with specified error tolerance
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="other"></param>
        /// <param name="tolerance">error tolerance</param>
        /// <returns>Result of the comparison</returns>
        public static bool IsParallelTo(this XYZ xyz, XYZ other, double tolerance)
        {
            XYZ normalized = xyz.Normalize();
            XYZ otherNormalized = other.Normalize();
            if (normalized.IsAlmostEqualTo(otherNormalized, tolerance))
                return true;
            if (normalized.IsAlmostEqualTo(otherNormalized.Negate(), tolerance))
                return true;

            return false;
        }
        #endregion

        #region transform operations


        /// <summary>
        /// Convert the XYZ coordinate from Revit global to the Transform local coordinate system
        /// ("To" function transform).
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="tr"></param>
        /// <param name="isRotationalOnly">If true Origin isn't considered. Otherwise - everything is (Default).</param>
        /// <returns></returns>
        public static XYZ TransformTo(this XYZ pt, Transform tr, bool isRotationalOnly = false)
        {
            // Uses the inverse transform; with isRotationalOnly the inverse's origin is dropped,
            // which leaves only the inverse basis applied.
            return pt.TransformFrom(tr.Inverse, isRotationalOnly);
        }

        /// <summary>
        /// Convert the XYZ coordinate from the Transform local to Revit global coordinate system
        /// ("From" function transform)
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="tr"></param>
        /// <param name="isRotationalOnly">If true Origin isn't considered. Otherwise - everything is (Default).</param>
        /// <returns></returns>
        public static XYZ TransformFrom(this XYZ pt, Transform tr, bool isRotationalOnly = false)
        {
            double x = pt.X;
            double y = pt.Y;
            double z = pt.Z;

            XYZ basisX = tr.BasisX;
            XYZ basisY = tr.BasisY;
            XYZ basisZ = tr.BasisZ;
            XYZ origin = tr.Origin;
            // Dropping the origin suits direction vectors, which must not be translated.
            if (isRotationalOnly)
            {
                origin = XYZ.Zero;
            }
            // Each result axis adds the coordinates times the matching basis components, so the
            // basis need not be orthonormal.
            double new_x = (x * basisX.X) + (y * basisY.X) + (z * basisZ.X) + origin.X;
            double new_y = (x * basisX.Y) + (y * basisY.Y) + (z * basisZ.Y) + origin.Y;
            double new_z = (x * basisX.Z) + (y * basisY.Z) + (z * basisZ.Z) + origin.Z;

            return new XYZ(new_x, new_y, new_z);
        }
        #endregion

    }
}

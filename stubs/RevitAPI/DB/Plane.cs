// Stand-in for the host's (Autodesk Revit) Plane: an origin, a normal and two in-plane axes.
using System;

namespace Autodesk.Revit.DB
{
    public partial class Plane : GeometryObject
    {
        private Plane()
        {
        }

        public XYZ Origin { get; private set; }
        public XYZ Normal { get; private set; }
        public XYZ XVec { get; private set; }
        public XYZ YVec { get; private set; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            var n = normal.Normalize();
            if (n.IsZeroLength())
            {
                throw new Exceptions.ArgumentException("The normal is zero.");
            }
            // Any axis not parallel to the normal gives the in-plane X direction.
            var helper = Math.Abs(n.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            var x = helper.CrossProduct(n).Normalize();
            return new Plane { Origin = origin, Normal = n, XVec = x, YVec = n.CrossProduct(x) };
        }

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            var x = basisX.Normalize();
            var y = basisY.Normalize();
            if (Math.Abs(x.DotProduct(y)) > 1e-9)
            {
                throw new Exceptions.ArgumentException("The basis vectors are not perpendicular.");
            }
            return new Plane { Origin = origin, Normal = x.CrossProduct(y), XVec = x, YVec = y };
        }
    }
}

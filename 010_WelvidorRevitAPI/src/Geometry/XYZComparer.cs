/*
 * Orders XYZ points lexicographically: by X, then by Y only when X is exactly equal, then by Z. No
 * tolerance is applied, so (1, 5, 0) sorts before (1.0000001, 0, 0). The non-generic overload
 * casts both arguments to XYZ and delegates.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
    public sealed class XYZComparer : IComparer<XYZ>, IComparer
    {
        public int Compare(object a, object b)
        {
            XYZ p1 = (XYZ)a;
            XYZ p2 = (XYZ)b;
            return Compare(p1, p2);
        }

        public int Compare(XYZ a, XYZ b)
        {
            int result = a.X.CompareTo(b.X);
            if (result == 0)
            {
                result = a.Y.CompareTo(b.Y);
                if (result == 0)
                {
                    result = a.Z.CompareTo(b.Z);
                }
            }

            return result;
        }
    }
}

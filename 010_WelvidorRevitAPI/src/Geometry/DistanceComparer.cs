/*
 * Orders XYZ points by their straight-line distance to a fixed reference point, nearest first or
 * farthest first, for use with either generic or non-generic sorting. The non-generic Compare
 * casts both arguments to XYZ and passes them on, so any other type throws an
 * InvalidCastException.
 */
using Autodesk.Revit.DB;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welvidor.RevitAPI.Geometry
{
    public sealed class DistanceComparer : IComparer<XYZ>, IComparer
    {
        private XYZ refPoint;

        private ListSortDirection sortDirection;

        public DistanceComparer(XYZ point,
                                ListSortDirection dir)
        {
            refPoint = point;
            sortDirection = dir;
        }

        public int Compare(object a, object b)
        {
            XYZ xp0 = (XYZ)a;
            XYZ xp1 = (XYZ)b;

            return Compare(xp0, xp1);
        }

        public int Compare(XYZ a, XYZ b)
        {
            double dist0 = refPoint.DistanceTo(a);
            double dist1 = refPoint.DistanceTo(b);
            int result = 0;
            // Distances are compared exactly, so only identical distances tie. Example: with
            // reference (0,0,0), a at distance 1 and b at distance 2 gives -1 here.
            if (dist0 > dist1)
            {
                result = 1;
            }
            else if (dist0 == dist1)
            {
                result = 0;
            }
            else
            {
                result = -1;
            }

            // The raw result puts nearer points first, so it is returned as is for Ascending and
            // flipped for Descending.
            if (sortDirection == ListSortDirection.Ascending)
            {
                return result;
            }

            if (result > 0)
            {
                return -1;
            }

            if (result < 0)
            {
                return 1;
            }

            return 0;
        }
    }
}

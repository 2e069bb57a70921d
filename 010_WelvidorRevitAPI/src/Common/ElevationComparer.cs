using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Compares two levels by their elevations.
    /// </summary>
    public class ElevationComparer : IComparer<Level>
    {
        public ElevationComparer()
        {
            
        }
        public int Compare(Level o1, Level o2)
        {
            // A null level compares equal to any level instead of sorting first.
            if (o1 == null)
            {
                return 0;
            }

            if (o2 == null)
            {
                return 0;
            }

            // Exact comparison with no tolerance, so levels with nearly the same elevation still
            // get ordered.
            double diff = o1.Elevation - o2.Elevation;

            if (diff < 0)
            {
                // here level o1 is lower than level o2
                return -1;
            }
            else if (diff > 0)
            {
                // here level o1 is higher than level o2
                return 1;
            }
            
            return 0;
        }
    }
}

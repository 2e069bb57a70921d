using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// An equality comparer to check if two Revit elements are equal to each other. Revit
    /// elements are considered to be equal if both are null, or if both are non-null
    /// and their UniqueIds are equal.
    /// </summary>
    public class ElementEqualityComparer : IEqualityComparer<Autodesk.Revit.DB.Element>
    {
        /// <summary>
        /// Compares two elements using their UniqueIds.
        /// <para>- Within one session of Revit comparing UniqueIds is sufficient 
        /// because the UniqueIds will never be the same for two different Revit elements within one session of Revit. </para>
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>True if the UniqueIds of the provided elements are the same, or if both elements are null.</returns>
        public bool Equals(Autodesk.Revit.DB.Element x, Autodesk.Revit.DB.Element y)
        {
            // Two nulls are equal; one null and one non-null are never equal; otherwise the
            // UniqueIds are compared as strings.
            return (x != null) && (y != null) ? string.Equals(x.UniqueId, y.UniqueId, System.StringComparison.InvariantCulture) : (x == null) && (y == null);
        }

        public int GetHashCode(Autodesk.Revit.DB.Element obj)
        {
            // The hash follows the UniqueId so equal elements hash alike; a null obj throws here,
            // although Equals accepts nulls.
            return obj.UniqueId.GetHashCode();
        }
    }
}

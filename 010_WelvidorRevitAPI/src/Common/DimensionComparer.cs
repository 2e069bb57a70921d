using System;
using System.Collections.Generic;

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Compares <see cref="IDimensional"/> objects by dimensions.
    /// </summary>
    public class DimensionComparer : IComparer<IDimensional>
    {
        /// <summary>
        /// If true - comparison is inversed (small things first, big things last).
        /// </summary>
        readonly bool inversed;

        /// <summary>
        /// Private, so callers go through Normal or Inversed.
        /// </summary>
        DimensionComparer(bool inv = false)
        {
            inversed = inv;
        }

        /// <summary>
        /// Get regular comparer (size starts with smallest).
        /// </summary>
        public static DimensionComparer Normal => new DimensionComparer();

        /// <summary>
        /// Get inversed comparer.
        /// </summary>
        public static DimensionComparer Inversed => new DimensionComparer(true);

        public int Compare(IDimensional x, IDimensional y)
        {
            // A null on either side compares equal to anything, so nulls are not pushed to one end
            // when sorting.
            if (x == null)
            {
                return 0;
            }

            if (y == null)
            {
                return 0;
            }

            if (inversed)
            {
                // Swapping the operands reverses the order, so the largest comes first.
                return y.Dimensions.CompareTo(x.Dimensions);
            }

            return x.Dimensions.CompareTo(y.Dimensions);
        }
    }
}

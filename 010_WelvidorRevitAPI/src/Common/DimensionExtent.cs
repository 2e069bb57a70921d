using System;
using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Represents dimension and length for use in geometry operations.
    /// </summary>
    public struct DimensionExtent
    {
        /// <summary>
        /// Create new instance of <see cref="DimensionExtent"/>.
        /// </summary>
        /// <param name="dim">Dimension.</param>
        /// <param name="l">Length.</param>
        public DimensionExtent(DimensionData dim, double l)
        {
            // Checked up front so that IsZero can use Dimensions without a null test.
            // default(DimensionExtent) still leaves it null.
            if (dim == null)
            {
                throw new ArgumentNullException(nameof(dim));
            }

            Length = l;
            Dimensions = dim;
        }

        /// <summary>
        /// <see cref="DimensionExtent"/> with zeros for dimension and length.
        /// </summary>
        public static DimensionExtent ZeroDimension => new DimensionExtent(DimensionData.ZeroDimension, 0);

        /// <summary>
        /// Dimension.
        /// </summary>
        public DimensionData Dimensions { get; }

        /// <summary>
        /// Length.
        /// </summary>
        public double Length { get; }

        /// <summary>
        /// True - if length is zero or dimensions are zero.
        /// </summary>
        public bool IsZero() => (Length == 0) || (Dimensions.IsZero);
    }
}

/*
 * Turns a justification into a signed half-size offset along one axis of a connector profile, so
 * an insertion point can be shifted from the shape's centre to an edge. Each overload picks the
 * relevant size (the diameter for round shapes, otherwise the width or the height), halves it, and
 * applies the sign that the justification selects.
 */
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Dimension utilities.
    /// </summary>
    public class DimensionUtils
    {
        /// <summary>
        /// Calculate offset for point when dimension has <see cref="HorizontalJustification"/>.
        /// </summary>
        /// <param name="dimensionData">Dimension data.</param>
        /// <param name="horizontalJustification">Justification.</param>
        /// <returns>Offset.</returns>
        public static double CalculateOffsetByJustification(DimensionData dimensionData, HorizontalJustification horizontalJustification)
        {
            double offset = 0;
            
            // Any justification other than the two listed leaves the sign at 0, so centred
            // justification gives an offset of 0.
            int sign = 0;
            switch (horizontalJustification)
            {
                case HorizontalJustification.Left:
                    sign = -1;
                    break;
                case HorizontalJustification.Right:
                    sign = 1;
                    break;
            }

            // Round profiles use the diameter on both axes. Any other shape, including the zero
            // dimension, uses the width here.
            if (dimensionData.Shape == ConnectorProfileType.Round)
            {
                offset = dimensionData.Diameter;
            }
            else
            {
                offset = dimensionData.Width;
            }

            // Example: a width of 0.5 ft with Right gives 0.5 * 1 / 2 = 0.25, and with Left it
            // gives -0.25.
            offset *= sign;
            offset /= 2;

            return offset;
        }
        
        /// <summary>
        /// Calculate offset for point when dimension has <see cref="VerticalJustification"/>.
        /// </summary>
        /// <param name="dimensionData">Dimension data.</param>
        /// <param name="verticalJustification">Justification.</param>
        /// <returns>Offset.</returns>
        public static double CalculateOffsetByJustification(DimensionData dimensionData, VerticalJustification verticalJustification)
        {
            double offset = 0;

            // The signs are mirrored against the horizontal case: Bottom gives +1 and Top gives
            // -1, so a 0.4 ft high rectangle aligned Top yields -0.2.
            int sign = 0;
            switch (verticalJustification)
            {
                case VerticalJustification.Bottom:
                    sign = 1;
                    break;
                case VerticalJustification.Top:
                    sign = -1;
                    break;
            }

            if (dimensionData.Shape == ConnectorProfileType.Round)
            {
                offset = dimensionData.Diameter;
            }
            else
            {
                offset = dimensionData.Height;
            }

            offset *= sign;
            offset /= 2;

            return offset;
        }
    }
}

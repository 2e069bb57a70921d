/*
 * Adds a percentage margin to the supply and extract pressure drops while keeping a minimum on the
 * smaller side. CalculatePressureDrops takes the lower of the two drops, multiplies it by (1 +
 * margin/100) in decimal arithmetic and rounds the result. If that is at or below the minimum, the
 * lower side is set to the minimum and the other side keeps its original gap above it. Otherwise
 * both sides get the margin. convertM3HToLs is a separate unit conversion.
 */
using System;
using System.Runtime.CompilerServices;

namespace BelviLix.Plugins.Dalvivia.ConnectionModule
{
    public static class CustomPressureDropCalculation
    {
        private const decimal ONE_DECIMAL = 1;
        private const decimal ONE_HUNDRED_DECIMAL = 100;

        public class CustomPressureDrop
        {
            public int Supply_Pa { get; set; }
            public int Extrat_Pa { get; set; }
        }

        /// <summary>
        /// Calculates pressure drop values for supply & extrat airflows
        /// </summary>
        /// <param name="minPressure_Pa">Minimum pressure drop (Pa)</param>
        /// <param name="supplyPressure_Pa">Existing supply pressure drop (Pa)</param>
        /// <param name="extratPressure_Pa">Existing extrat pressure drop (Pa)</param>
        /// <param name="addMargin_Procent">Additional pressure drop (%) percentage value</param>
        /// <returns>Results as object
        /// <para>Output object with components:</para>
        /// <para>· CustomPressureDrop.Supply_Pa (int) pressure drop value in Pascals</para>
        /// <para>· CustomPressureDrop.Extrat_Pa (int) pressure drop value in Pascals</para>
        /// </returns>
        public static CustomPressureDrop CalculatePressureDrops(int minPressure_Pa, double supplyPressure_Pa, double extratPressure_Pa, int addMargin_Procent)
        {
            // Equal drops go to the else branch, where extract is treated as the lower side.
            // Example: min 100, supply 60, extract 90 and margin 20 give diff 30 and 60*1.2=72,
            // which is at most 100, so the result is supply 100 and extract 130.
            if (supplyPressure_Pa < extratPressure_Pa)
            {
                var diff_Pa = (int)Math.Round(extratPressure_Pa - supplyPressure_Pa);

                // Dividing by ONE_HUNDRED_DECIMAL is decimal division, so a margin of 20 gives 0.2
                // and not 0. Math.Round on a decimal rounds halves to even, so 72.5 becomes 72. A
                // NaN or very large double throws OverflowException when cast to decimal.
                int supplyPDWithMargin_Pa = (int)Math.Round(( addMargin_Procent / ONE_HUNDRED_DECIMAL + ONE_DECIMAL)
                    * (decimal)supplyPressure_Pa);
                if(supplyPDWithMargin_Pa <= minPressure_Pa)
                {
                    return new CustomPressureDrop()
                    {
                        Supply_Pa = minPressure_Pa,
                        Extrat_Pa = minPressure_Pa + diff_Pa
                    };
                }

                int extratPDWithMargin_Pa = (int)Math.Round(( addMargin_Procent / ONE_HUNDRED_DECIMAL + ONE_DECIMAL)
                    * (decimal)extratPressure_Pa);

                // Example: min 70, supply 80, extract 100 and margin 20 give 80*1.2=96, which is
                // above 70, and 100*1.2=120, so the result is supply 96 and extract 120.
                return new CustomPressureDrop()
                {
                    Extrat_Pa = extratPDWithMargin_Pa,
                    Supply_Pa = supplyPDWithMargin_Pa
                };
            }
            else
            {
                var diff_Pa = (int)Math.Round(supplyPressure_Pa - extratPressure_Pa);

                int extratPDWithMargin_Pa = (int)Math.Round(( addMargin_Procent / ONE_HUNDRED_DECIMAL + ONE_DECIMAL)
                    * (decimal)extratPressure_Pa);
                // This mirrors the supply case: min 100, supply 90, extract 60 and margin 20 give
                // extract 100 and supply 130.
                if(extratPDWithMargin_Pa <= minPressure_Pa)
                {
                    return new CustomPressureDrop()
                    {
                        Supply_Pa = minPressure_Pa + diff_Pa,
                        Extrat_Pa = minPressure_Pa
                    };
                }

                int supplyPDWithMargin_Pa = (int)Math.Round(( addMargin_Procent / ONE_HUNDRED_DECIMAL + ONE_DECIMAL)
                    * (decimal)supplyPressure_Pa);

                return new CustomPressureDrop()
                {
                    Extrat_Pa = extratPDWithMargin_Pa,
                    Supply_Pa = supplyPDWithMargin_Pa
                };
            }
        }

        /// <summary>
        /// The value is multiplied by 1000m first so that the division is done in decimal; 300 m³/h
        /// gives 83.333… l/s.
        /// </summary>
        public static double convertM3HToLs(int airFlowValue_M3h)
        {
            return (double)(airFlowValue_M3h * 1000m / 3600);
        }
    }
}

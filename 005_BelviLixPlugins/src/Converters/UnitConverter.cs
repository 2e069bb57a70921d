using System;

namespace BelviLix.Plugins.Converters
{
    /// <summary>
    /// Converts airflows between liters per second, the unit of the models, and the unit the
    /// platform shows (l/s, m3/h, m3/s or cfm).
    /// </summary>
    public static class UnitConverter
    {
        public static float LitersPerSecondToTargetUnit(float value, string unit)
        {
            return value * LitersPerSecondFactor(unit);
        }

        public static float TargetUnitToLitersPerSecond(float value, string unit)
        {
            return value / LitersPerSecondFactor(unit);
        }

        /// <summary>
        /// How many of the unit one liter per second is.
        /// </summary>
        private static float LitersPerSecondFactor(string unit)
        {
            switch (unit?.Trim().ToLowerInvariant())
            {
                case "l/s":
                    return 1f;
                case "m3/h":
                case "m³/h":
                    return 3.6f;
                case "m3/s":
                case "m³/s":
                    return 0.001f;
                case "cfm":
                    return 2.118880f;
                default:
                    throw new ArgumentException("Unknown airflow unit: " + unit, nameof(unit));
            }
        }
    }
}

using System;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
    /// <summary>
    /// Balancing valve
    /// </summary>
    public class BalancingValve
    {

        /// <summary>
        /// KV
        /// </summary>
        [XmlElement("kv")]
        public double KV { get; set; }

        /// <summary>
        /// KV calculated for given presure drop 95 %
        /// </summary>
        [XmlIgnore]
        public double KvForMaxDp => 0.95 * KV;

        /// <summary>
        /// KV calculated for given presure drop 100 %
        /// </summary>
        [XmlIgnore]
        public double KvForMinDp => 1.0 * KV;

        /// <summary>
        /// Calculates the pressure drop accrding to flow
        /// </summary>
        /// <param name="flowLs"></param>
        /// <returns></returns>
        public double CalcMinPressureDropWithKv( double flowLs )
        {
            // Starts at zero so a missing or non-positive KV yields no pressure drop rather than
            // dividing by zero.
            double pressureDrop = 0;
            if( KvForMinDp > 0 )
            {
                // Flow in l/s is scaled by 36 and divided by KV, then squared. For example 0.5 l/s
                // with KV 2.0 gives (18 / 2)^2 = 81.
                pressureDrop = Math.Pow( 36 * flowLs / KvForMinDp, 2 );
            }
            // Squaring never gives a negative, so this only keeps the result at zero or above.
            pressureDrop = Math.Max( pressureDrop, 0 );
            return pressureDrop;
        }

        /// <summary>
        /// Calculates the maximum pressure drop according to flow
        /// </summary>
        /// <param name="flowLs"></param>
        /// <returns></returns>
        public double CalcMaxPressureDropWithKv( double flowLs )
        {
            double pressureDrop = 0;
            if( KvForMaxDp > 0 )
            {
                // Uses 95 % of KV, so the result is larger than the minimum drop. For example 0.5
                // l/s with KV 2.0 gives (18 / 1.9)^2, about 89.8.
                pressureDrop = Math.Pow( 36 * flowLs / KvForMaxDp, 2 );
            }
            pressureDrop = Math.Max( pressureDrop, 0 );
            return pressureDrop;
        }
    }
}

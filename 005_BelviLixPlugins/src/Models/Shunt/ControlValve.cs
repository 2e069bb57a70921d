using System;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
	/// <summary>
	/// Control valve with KVS limits for 3-way types and pressure drop limits for 2-way types.
	/// </summary>
	public class ControlValve : Valve
	{
		/// <summary>
		/// Which side of the shunt the valve is on; Position stores this as a short.
		/// </summary>
		public enum ValvePosition
		{
			Primary = 0,
			Secondary = 1,
		}
		
		#region Serialized
		/// <summary>
		/// Stored as a short and matched against ValvePosition values by number.
		/// </summary>
		[XmlElement("pos")]
		public short Position { get; set; }

        /// <summary>
        /// KV min for control valve
        /// Used with 3-way valves.
        /// </summary>
        [XmlElement( "kvs_min" )]
        public double KVSMin { get; set; }

        /// <summary>
        /// KV max for control valve
        /// </summary>
        [XmlElement( "kvs_max" )]
        public double KVSMax { get; set; }

        /// <summary>
        /// Minimum pressure drop for 2-way valve in Pa
        /// Used with 2-way valves.
        /// </summary>
        [XmlElement( "dp_min" )]
        public int DPMin_Pa { get; set; }

        /// <summary>
        /// Minimum pressure drop for 2-way valve in kPa
        /// Used with 2-way valves.
        /// </summary>
        [XmlIgnore]
        public decimal DPMin_kPa { get => DPMin_Pa / (decimal)1000.0; set => DPMin_Pa = decimal.ToInt32( value * (decimal)1000.0 ); }

        /// <summary>
        /// Maximum pressure drop for 2-way valve in Pa
        /// Used with 2-way valves.
        /// </summary>
        [XmlElement( "dp_max" )]
        public int DPMax_Pa { get; set; }

        /// <summary>
        /// Maximum pressure drop for 2-way valve in kPa
        /// Used with 2-way valves.
        /// </summary>
        [XmlIgnore]
        public decimal DPMax_kPa { get => DPMax_Pa / (decimal)1000.0; set => DPMax_Pa = decimal.ToInt32( value * (decimal)1000.0 ); }

        #endregion

        #region Special handling attributes

        /// <summary>
        /// Current pressure drop in Pa
        /// </summary>
        [XmlElement("dp_pa")]
        public double PressureDrop_Pa { get; set; }

        /// <summary>
        /// Current pressure drop in kPa
        /// </summary>
        [XmlIgnore]
        public double PressureDrop_kPa {
			// Read-only kPa view; the Pa value is the one serialized.
			get => PressureDrop_Pa / 1000.0;
		}
		#endregion

        /// <summary>
        /// The serializer calls this by naming convention, so Pa limits are written only for 2-way
        /// valves.
        /// </summary>
        public bool ShouldSerializeDPMin_Pa()
        {
            return Type == (int)ValveType.VotronicWith2Wayvalve;
        }

        public bool ShouldSerializeDPMax_Pa()
        {
            return Type == (int)ValveType.VotronicWith2Wayvalve;
        }

        /// <summary>
        /// KVS limits are written only for 3-way valves, so each type sends just the fields it
        /// uses.
        /// </summary>
        public bool ShouldSerializeKVSMin()
        {
            return Type == (int)ValveType.VotronicWith3Wayvalve;
        }

        public bool ShouldSerializeKVSMax()
        {
            return Type == (int)ValveType.VotronicWith3Wayvalve;
        }
    }
}

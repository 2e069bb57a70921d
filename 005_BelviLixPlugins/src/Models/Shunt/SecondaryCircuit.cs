using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
	/// <summary>
	/// Pipe circuit data class for secondary side pipe circuit parameters
	/// </summary>
	public class SecondaryCircuit : PipeCircuitData
	{
		/// <summary>
		/// Available pressure at the shunt point in Pa
		/// </summary>
		[XmlElement("dp_pa")]
		public double PressureDrop_pa {
			get;
			set;
		}

		/// <summary>
		/// Available pressure at the shunt point in kPa
		/// </summary>
		[XmlIgnore]
		public double PressureDrop_kPa {
			// The kPa view is derived from the serialized Pa value. For example 3 kPa is stored as
			// 3000 Pa.
			get => PressureDrop_pa / 1000;
			set => PressureDrop_pa = value * 1000;
		}
    }
}

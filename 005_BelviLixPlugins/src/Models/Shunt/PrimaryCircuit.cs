using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
	/// <summary>
	/// Pipe circuit data class for primary side circuit parameters
	/// </summary>
	public class PrimaryCircuit : PipeCircuitData
	{
		/// <summary>
		/// The underlying values match FlowFunction: 1 for constant and 2 for variable.
		/// </summary>
		public enum FlowType
		{
			Constant = 1,
			Variable = 2
		}

		/// <summary>
		/// Driving pressure in Pa
		/// </summary>
		[XmlElement("dp_pa")]
		public double DrivingPressure_Pa {
			get;
			set;
		}

		/// <summary>
		/// Driving pressure in kPa
		/// </summary>
		[XmlIgnore]
		public double DrivingPressure_kPa {
			get => DrivingPressure_Pa / 1000;
			set => DrivingPressure_Pa = value * 1000;
		}

		/// <summary>
		/// Circuit pressure required in Pa
		/// </summary>
		[XmlElement("pressure_req_pa")]
		public double PressureReq_Pa
		{
			get;
			set;
		}
		/// <summary>
		/// The serializer writes the required pressure only when this is true, so zero or negative
		/// values are left out.
		/// </summary>
		public bool PressureReq_PaSpecified => PressureReq_Pa > 0.0;

		/// <summary>
		/// Flow function (constant = 1, variable proportional = 2)
		/// </summary>
		[XmlElement("function")]
		public int FlowFunction {
			get;
			set;
		}

		/// <summary>
		/// Calculate flow for the other pipe circuit, based on the temperature difference between primary and secondary pipe circuit
		/// </summary>
		/// <param name="secCircuit">Secondary pipe circuit to read the flow from</param>
		public void CalculateFlow( SecondaryCircuit secCircuit )
		{
			// Energy balance: the flow scales by the ratio of temperature differences. For example
			// 2 l/s at a 10 K difference on a 20 K primary gives 1 l/s. Without a primary difference
			// (unset or equal temperatures) there is no ratio, and the flow is left as it was.
			double primaryDeltaT = DeltaT();
			if (primaryDeltaT > 0)
			{
				Flow_ls = secCircuit.Flow_ls * secCircuit.DeltaT() / primaryDeltaT;
			}
		}
	}
}

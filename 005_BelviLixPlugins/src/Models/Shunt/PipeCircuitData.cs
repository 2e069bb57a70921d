using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
	/// <summary>
	/// Pipe circuit data class for primary / secondary side pipe circuit parameters
	/// </summary>
	public class PipeCircuitData
	{
		
		/// <summary>
		/// System ID on Revit project / Model
		/// </summary>
		[XmlIgnore]
		public string SystemId1
		{
			// Kept out of the XML, so it is lost on a round trip.
			get;
			set;
		}
		
		/// <summary>
		/// System ID on Revit project / Model
		/// </summary>
		[XmlIgnore]
		public string SystemId2
		{
			get;
			set;
		}

		/// <summary>
		/// Flow in l/s
		/// </summary>
		[XmlElement("flow_ls")]
		public double Flow_ls {
			get;
			set;
		}

		/// <summary>
		/// Supply temperature on primary side or fluid temperature on secondary side
		/// </summary>
		[XmlElement("temp_sup_c")]
		[DefaultValue("")]
		public string TempSupply {
			// An empty string means unset; DefaultValue keeps an empty value out of the XML.
			get;
			set;
		}

		/// <summary>
		/// Return temperature on secondary side. On primary it is same as Supply temperature.
		/// </summary>
		[XmlElement("temp_ret_c")]
		[DefaultValue("")]
		public string TempReturn {
			get;
			set;
		}

		/// <summary>
		/// Internal pressure drop in Pa of the shunt in question
		/// </summary>
		[XmlElement("dp_internal_pa")]
		public double InternalPressureDrop_Pa {
			get;
			set;
		}

		/// <summary>
		/// Internal pressure drop in kPa of the shunt in question
		/// </summary>
		[XmlIgnore]
		public double InternalPressureDrop_kPa { 
			// The kPa view is derived, so only the Pa value is serialized. For example 12.5 kPa is
			// stored as 12500 Pa.
			get => InternalPressureDrop_Pa / 1000; 
			set => InternalPressureDrop_Pa = value * 1000; 
		}

		/// <summary>
		/// Calculate delta t from supply and return temperatures 
		/// </summary>
		/// <returns>Absolute value of the difference between supply and return temperatures</returns>
		public double DeltaT()
		{
			double supplyTempValue;
			// A failed parse leaves zero, so a missing or invalid temperature is treated as 0
			// degrees. Parsing uses the current culture.
			double.TryParse(TempSupply, out supplyTempValue);
			double returnTempValue;
			double.TryParse(TempReturn, out returnTempValue);
			// Absolute value, so the order of supply and return does not matter. For example 60
			// and 40 give 20.
			double deltaTemp = Math.Abs(supplyTempValue - returnTempValue);
			return deltaTemp;
		}
    }
}

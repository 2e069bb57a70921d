/*
 * Each property maps to exactly one XML element under the serviceReqData root, in declaration
 * order, with no parsing, defaults or validation here. Selection fields are integers, while the
 * flow and pressure drop fields and MaxVattenhastighet are decimals. No property has a
 * ShouldSerialize method or Specified flag, so every element is always written, including ones
 * left at zero.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
	/// <summary>
	/// Service request data class for selected parameters that are sent to manufacturer QC-tool
	/// </summary>
	[XmlRoot( "serviceReqData" )]
	public class ServiceReqData
	{
		/// <summary>
		/// The element name Shunt differs from the property name ShuntType. Renaming the property
		/// leaves the XML unchanged, but editing the attribute string changes the element the
		/// QC-tool receives.
		/// </summary>
		[XmlElement ("Shunt")]
		public int ShuntType
		{
			get;set;
		}

		[XmlElement ("Kopplingsmodell")]
		public int Kopplingsmodell
		{
			get;set;
		}

		[XmlElement ("VarishuntModell")]
		public int VarishuntModell
		{
			get;set;
		}

		[XmlElement ("Stryventil")]
		public int Stryventil
		{
			get;set;
		}

		[XmlElement ("Koppel")]
		public int Koppel
		{
			get;set;
		}

		[XmlElement ("Material")]
		public int Material
		{
			get;set;
		}

		/// <summary>
		/// Element names are copied exactly as written, including their spelling and letter case,
		/// so InjusteringsvntilPrim and Injusteringsvntilsek must keep their differing case to
		/// match the receiver.
		/// </summary>
		[XmlElement ("InjusteringsvntilPrim")]
		public int InjusteringsvntilPrim
		{
			get;set;
		}

		[XmlElement ("Injusteringsvntilsek")]
		public int Injusteringsvntilsek
		{
			get;set;
		}

		[XmlElement ("Isolering")]
		public int Isolering
		{
			get;set;
		}

		[XmlElement("Berakningstemperatur")]
		public int Berakningstemperatur
        {
			get;set;
        }

		/// <summary>
		/// This is a decimal rather than a double, so a value such as 1.5 is written exactly as
		/// decimal text.
		/// </summary>
		[XmlElement("MaxVattenhastighet")]
		public decimal MaxVattenhastighet
		{
			get; set;
		}

		[XmlElement ("PrimartFlode")]
		public decimal PrimartFlode
		{
			get;set;
		}
		
		[XmlElement ("SekundartFlode")]
		public decimal SekundartFlode
		{
			get;set;
		}

		/// <summary>
		/// Both pressure drop elements are set independently of the flows above; nothing here
		/// derives one value from another.
		/// </summary>
		[XmlElement ("PrimartTryckfall")]
		public decimal PrimartTryckfall
		{
			get;set;
		}

		[XmlElement ("SekundartTryckfall")]
		public decimal SekundartTryckfall
		{
			get;set;
		}

		[XmlElement ("Frysskydd")]
		public int Frysskydd
		{
			get;set;
		}

		[XmlElement ("GlykolSort")]
		public int GlykolSort
		{
			get;set;
		}

		[XmlElement ("Koncentration")]
		public int Koncentration
		{
			get;set;
		}

		[XmlElement ("Temperatur")]
		public int Temperatur
		{
			get;set;
		}

		[XmlElement ("Fabrikat")]
		public int Fabrikat
		{
			get;set;
		}

		[XmlElement ("Spanning")]
		public int Spanning
		{
			get;set;
		}

		[XmlElement ("Arbetssatt")]
		public int Arbetssatt
		{
			get;set;
		}

		[XmlElement ("Styrning")]
		public int Styrning
		{
			get;set;
		}

		[XmlElement ("Vattenflode")]
		public int Vattenflode
		{
			get;set;
		}

		[XmlElement ("Tryck")]
		public int Tryck
		{
			get;set;
		}

		[XmlElement ("Kostnad")]
		public int Kostnad
		{
			get;set;
		}
    }
}

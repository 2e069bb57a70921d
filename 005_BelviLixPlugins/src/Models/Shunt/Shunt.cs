using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BelviLix.Plugins.Models.Ventilation;

namespace BelviLix.Plugins.Models.Shunt
{
	/// <summary>
	/// A shunt unit as the dimensioning tool gives it: product data, its primary and secondary
	/// circuits and its control and balancing valves. Stored with the unit in the drawing as XML.
	/// </summary>
	[XmlRoot("shunt")]
	public class Shunt : IGeometryModelSource
	{
		[XmlElement("product_id")]
		public string ProductID { get; set; }

		[XmlElement("product_code")]
		public string ProductCode { get; set; }

		[XmlElement("manufacturer")]
		public string Manufacturer { get; set; }

		[XmlElement("description_gbr")]
		public string DescriptionGBR { get; set; }

		[XmlElement("description_swe")]
		public string DescriptionSWE { get; set; }

		[XmlElement("market_area")]
		public string MarketArea { get; set; }

		[XmlElement("product_url")]
		public string ProductURL { get; set; }

		[XmlElement("sizing_mode")]
		public short SizingMode { get; set; }

		[XmlElement("geometry_model_id")]
		public string GeometryModelID { get; set; }

		/// <summary>
		/// Geometry model parameters, "name=value;" pairs (D, or D1 to D4, give the pipe sizes).
		/// </summary>
		[XmlElement("qmodel_params")]
		public string QModelParams { get; set; }

		[XmlElement("prim_circuit")]
		public PrimaryCircuit PrimCircuit { get; set; }

		[XmlElement("sec_circuit")]
		public SecondaryCircuit SecCircuit { get; set; }

		[XmlElement("control_valve")]
		public ControlValve CValve { get; set; }

		[XmlElement("balancing_valve")]
		public BalancingValve BValve { get; set; }

		/// <summary>
		/// The drawing element of the unit.
		/// </summary>
		[XmlIgnore]
		public string Handle { get; set; }

		/// <summary>
		/// The temporary product database made for the unit, and its content.
		/// </summary>
		[XmlIgnore]
		public string QpdFileName { get; set; }

		[XmlIgnore]
		public MemoryStream QpdMemoryStream { get; set; }

		/// <summary>
		/// The geometry model record written to the product database.
		/// </summary>
		[XmlIgnore]
		public byte[] QModel { get; set; }

		public string LengthLimitedProductID(int maxLength)
		{
			return LengthLimited(ProductID, maxLength);
		}

		public string LengthLimitedProductCode(int maxLength)
		{
			return LengthLimited(ProductCode, maxLength);
		}

		/// <summary>
		/// The geometry model parameters by name; entries without one '=' are left out.
		/// </summary>
		public Dictionary<string, string> CreateQModelParamsDictionary()
		{
			var modelParams = new Dictionary<string, string>();
			foreach (string param in (QModelParams ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] keyValue = param.Split('=');
				if (keyValue.Length == 2)
				{
					modelParams[keyValue[0].Trim()] = keyValue[1].Trim();
				}
			}
			return modelParams;
		}

		/// <summary>
		/// The model record once written, else the model file named by GeometryModelID.
		/// </summary>
		public ModelSource GetModelSource()
		{
			return QModel != null && QModel.Length != 0 ? ModelSource.Bytes : ModelSource.ModelFile;
		}

		private static string LengthLimited(string text, int maxLength)
		{
			return text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}
	}
}

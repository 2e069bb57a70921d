using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using PipeSystemType = BelviLix.Plugins.Utils.PipeSystemType;

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// A duct or pipe connection of a unit or component. Its flow, pressure drop and sound values
	/// are properties with the ids Qv_ls, Dp_Pa and SoundGeneration_dB. Position, direction and
	/// normal are in millimetres in the unit's own coordinate system.
	/// </summary>
	[DataContract]
	public class AhuConnection
	{
		public AhuConnection()
		{
			Properties = new ModelProperties();
			ConnectionType = string.Empty;
			ConnectionStatus = true;
			PositionInMainPartCS = new ConnectionVector();
			DirectionInMainPartCS = new ConnectionVector();
			NormalInMainPartCS = new ConnectionVector();
		}

		public AhuConnection(string id) : this()
		{
			ID = id;
		}

		/// <param name="dim1">Diameter, or width of a rectangular connection.</param>
		/// <param name="dim2">0 for a circular connection, else the height.</param>
		public AhuConnection(string id, string systemType, string systemId, double dim1, double dim2, ConnectionVector position, ConnectionVector direction, ConnectionVector normal, string connectionType) : this(id)
		{
			SystemType = systemType;
			SystemID = systemId;
			Dimension1 = dim1;
			Dimension2 = dim2;
			PositionInMainPartCS = position;
			DirectionInMainPartCS = direction;
			NormalInMainPartCS = normal;
			ConnectionType = connectionType;
		}

		[DataMember] public string ID { get; set; }
		[DataMember] public string Name { get; set; }
		[DataMember] public string ModelParameters { get; set; }
		[DataMember] [XmlElement("prop")] public ModelProperties Properties { get; set; }
		[DataMember] public string ProductCode { get; set; }
		[DataMember] public string SystemID { get; set; }

		/// <summary>
		/// "heating_inlet", "heating_outlet", "cooling_inlet" or "cooling_outlet" for pipes.
		/// </summary>
		[DataMember] public string SystemType { get; set; }

		/// <summary>
		/// The connection code, see <see cref="ConnectionDescription"/>.
		/// </summary>
		[DataMember] public string SystemTypeID { get; set; }
		[DataMember] public string SystemDescription { get; set; }

		/// <summary>
		/// "duct" or "pipe".
		/// </summary>
		[DataMember] public string ConnectionType { get; set; }
		[DataMember] public ConnectionVector PositionInMainPartCS { get; set; }
		[DataMember] public ConnectionVector DirectionInMainPartCS { get; set; }
		[DataMember] public ConnectionVector NormalInMainPartCS { get; set; }
		[DataMember] public double Dimension1 { get; set; }
		[DataMember] public double Dimension2 { get; set; }

		/// <summary>
		/// False when the connection is closed with a plug.
		/// </summary>
		[DataMember] public bool ConnectionStatus { get; set; }

		[XmlIgnore]
		public double Qv_ls
		{
			get { return Properties.GetPropertyValue("Qv_ls", 0.0); }
			set { Properties.SetPropertyValue("Qv_ls", value); }
		}

		[XmlIgnore]
		public double Dp_Pa
		{
			get { return Properties.GetPropertyValue("Dp_Pa", 0.0); }
			set { Properties.SetPropertyValue("Dp_Pa", value); }
		}

		/// <summary>
		/// The octave band values, written in the property separated by spaces, commas or
		/// semicolons.
		/// </summary>
		[XmlIgnore]
		public List<double> SoundGeneration_dB
		{
			get
			{
				return Properties.GetPropertyValue("SoundGeneration_dB", string.Empty)
					.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToList();
			}
		}

		[XmlIgnore]
		public double Diameter { get { return IsCircular() ? Dimension1 : 0; } }

		[XmlIgnore]
		public double Width { get { return IsCircular() ? 0 : Dimension1; } }

		[XmlIgnore]
		public double Height { get { return IsCircular() ? 0 : Dimension2; } }

		public bool IsCircular()
		{
			return Math.Abs(Dimension2) < 0.001;
		}

		public bool IsDuctConnection()
		{
			return string.Equals(ConnectionType, "duct", StringComparison.OrdinalIgnoreCase);
		}

		public bool IsPlug()
		{
			return !ConnectionStatus;
		}

		/// <summary>
		/// Ducts by their connection code, pipes by their inlet or outlet.
		/// </summary>
		public MagiDefines.EWA_SystemType GetSystemTypeEWA()
		{
			switch (SystemType)
			{
				case "heating_inlet":
				case "cooling_inlet":
					return MagiDefines.EWA_SystemType.WatersourceHeatingSupply;
				case "heating_outlet":
				case "cooling_outlet":
					return MagiDefines.EWA_SystemType.WatersourceHeatingReturn;
			}
			return ConnectionDescription.GetSystemType(SystemTypeID);
		}

		public PipeSystemType GetPipeSystemType()
		{
			switch (SystemType)
			{
				case "heating_inlet":
				case "heating_outlet":
					return PipeSystemType.Hydronic;
				case "cooling_inlet":
				case "cooling_outlet":
					return PipeSystemType.ChilledWater;
			}
			return PipeSystemType.PipeSystemTypeUndefined;
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// An air handling unit, or one of its duct components, as the dimensioning software
	/// describes it: dimensions, properties, documents, connections and the geometry model. The
	/// platform plug-ins derive from it and override the drawing operations.
	/// </summary>
	[DataContract]
	public class PluginAhu
	{
		private const double DimensionTolerance = 0.001;

		/// <summary>
		/// Relative deviation of the airflow in the ductwork from the unit's airflow that is still
		/// accepted when the connection gives no airflow limits.
		/// </summary>
		private const double AirflowTolerance = 0.05;

		public PluginAhu()
		{
			Properties = new ModelProperties();
			Documents = new DocumentProperties();
			Connections = new List<AhuConnection>();
			Childs = new List<PluginAhu>();
			GmModel = new GmModel();
			ID = string.Empty;
			ProductCode = string.Empty;
			SystemID = string.Empty;
			UpdateAction = UpdateActions.Create;
			CustomerData = CustomerData.CustomerSpecificData;
		}

		[DataMember] public string ID { get; set; }
		[DataMember] public string Name { get; set; }
		[DataMember] public string ModelParameters { get; set; }
		[DataMember] [XmlElement("prop")] public ModelProperties Properties { get; set; }
		[DataMember] public string ProductCode { get; set; }

		/// <summary>
		/// The project (file) of a unit, the unit of a component.
		/// </summary>
		[DataMember] public string ParentID { get; set; }
		[DataMember] public string Vendor { get; set; }
		[DataMember] [XmlElement("Document")] public DocumentProperties Documents { get; set; }
		[DataMember] public string SystemID { get; set; }
		[DataMember] [XmlElement("Connection")] public List<AhuConnection> Connections { get; set; }
		[DataMember] [XmlElement("Components")] public List<PluginAhu> Childs { get; set; }
		[DataMember] public GmModel GmModel { get; set; }
		[DataMember] public bool IsComponent { get; set; }
		[DataMember] public double Width { get; set; }
		[DataMember] public double Height { get; set; }
		[DataMember] public double Length { get; set; }
		[DataMember] public double Weight { get; set; }
		[DataMember] public double PressureRiseSupply { get; set; }
		[DataMember] public double PressureRiseExtract { get; set; }
		[DataMember] public double InstallationHeight_mm { get; set; }
		[DataMember] public string Url { get; set; }
		[DataMember] public string Description { get; set; }
		[DataMember] public string Manufacturer { get; set; }

		[XmlIgnore] public CustomerData CustomerData { get; set; }
		[XmlIgnore] public bool Selected { get; set; }
		[XmlIgnore] public UpdateActions UpdateAction { get; set; }
		[XmlIgnore] public MagiDefines.EWA_SystemType SystemTypeID { get; set; }

		public static List<Type> GetKnownTypes()
		{
			return new List<Type> { typeof(PluginAhu), typeof(AhuConnection) };
		}

		#region Drawing operations of the platforms

		/// <summary>
		/// The new unit takes this unit's place and height.
		/// </summary>
		public virtual bool Replace(PluginAhu newAhu)
		{
			newAhu.InstallationHeight_mm = InstallationHeight_mm;
			newAhu.UpdateAction = UpdateActions.Replace;
			newAhu.Selected = true;
			return true;
		}

		public virtual bool PreReplace(PluginAhu newAhu)
		{
			newAhu.UpdateAction = UpdateActions.Replace;
			return true;
		}

		public virtual bool Remove()
		{
			UpdateAction = UpdateActions.DELETED;
			return true;
		}

		/// <summary>
		/// A unit without a platform has no drawing to install to.
		/// </summary>
		public virtual bool Install()
		{
			return false;
		}

		public virtual void SaveAhu()
		{
		}

		public virtual void UpdateData(PluginAhu copyFrom)
		{
			UpdateAction = UpdateActions.PARENT_UPDATED;
			Selected = false;
			copyFrom.UpdateAction = UpdateAction;
			copyFrom.Selected = false;
		}

		public virtual string GetPlatform()
		{
			return string.Empty;
		}

		public virtual string GetPlatformVersion()
		{
			return string.Empty;
		}

		/// <summary>
		/// Without a drawing, the duct carries the airflow the connection is dimensioned for.
		/// </summary>
		public virtual double GetAirflowFromDuct(AhuConnection connection)
		{
			return connection.Qv_ls;
		}

		/// <summary>
		/// Returns the larger of the given pressure drop and the one of the duct.
		/// </summary>
		public virtual double GetPressureDropFromDuct(AhuConnection connection, double pressureDrop)
		{
			return Math.Max(pressureDrop, connection.Dp_Pa);
		}

		public virtual void SetRelatedAhuId(PluginAhu relatedAhu)
		{
		}

		#endregion

		#region Systems

		/// <summary>
		/// Takes the systems of the unit and its connections from another unit, connection by
		/// connection code. Returns false when a connection has no counterpart there.
		/// </summary>
		public virtual bool CopyConnectionSystems(PluginAhu copyFromAhu)
		{
			var allConnectionsOk = true;
			SystemID = copyFromAhu.SystemID;
			if (copyFromAhu.Connections != null && copyFromAhu.Connections.Count > 0)
			{
				foreach (AhuConnection connection in Connections)
				{
					AhuConnection connectionFrom = copyFromAhu.Connections.Find(c => c.SystemTypeID == connection.SystemTypeID);
					connection.SystemID = connectionFrom != null ? connectionFrom.SystemID : string.Empty;
					allConnectionsOk &= connectionFrom != null;
				}
			}
			SetComponentSystemSelections();
			CopyPipeConnectionSystemsForComponents(copyFromAhu);
			return allConnectionsOk;
		}

		/// <summary>
		/// The pipe connections of the components take the systems of the other unit's component
		/// pipe connections of the same system type.
		/// </summary>
		public virtual void CopyPipeConnectionSystemsForComponents(PluginAhu copyFromAhu)
		{
			foreach (AhuConnection connectionFrom in copyFromAhu.Childs.SelectMany(c => c.Connections).Where(c => c.ConnectionType == "pipe"))
			{
				foreach (AhuConnection connection in Childs.SelectMany(c => c.Connections).Where(c => c.SystemType == connectionFrom.SystemType))
				{
					connection.SystemID = connectionFrom.SystemID;
				}
			}
		}

		/// <summary>
		/// The components sit in the unit's ductwork: they get the unit's system and the system of
		/// the unit's connection with the same code.
		/// </summary>
		public void SetComponentSystemSelections()
		{
			foreach (PluginAhu component in Childs)
			{
				component.SystemID = SystemID;
				foreach (AhuConnection connection in component.Connections)
				{
					AhuConnection unitConnection = Connections.Find(c => c.SystemTypeID == connection.SystemTypeID);
					if (unitConnection != null)
					{
						connection.SystemID = unitConnection.SystemID;
					}
				}
			}
		}

		public IEnumerable<AhuConnection> GetSupplyAndOutdoorConnections()
		{
			var airSides = new AirSides();
			return Connections.Where(c => GetSide(airSides, c.GetSystemTypeEWA()) == airSides.SupplyAirSide);
		}

		public IEnumerable<AhuConnection> GetExhaustAndExtractConnections()
		{
			var airSides = new AirSides();
			return Connections.Where(c => GetSide(airSides, c.GetSystemTypeEWA()) == airSides.ExtractAirSide);
		}

		/// <summary>
		/// The side of a unit that a system type belongs to, null for other types.
		/// </summary>
		private static AirSide GetSide(AirSides airSides, MagiDefines.EWA_SystemType systemType)
		{
			switch (systemType)
			{
				case MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR:
				case MagiDefines.EWA_SystemType.ESTYPE_OUTSIDEAIR:
					return airSides.SupplyAirSide;
				case MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR:
				case MagiDefines.EWA_SystemType.ESTYPE_EXHAUSTAIR:
					return airSides.ExtractAirSide;
			}
			return null;
		}

		/// <summary>
		/// The system of the type found on the side, or an empty one.
		/// </summary>
		private static AirSideSystem GetSystem(AirSide side, MagiDefines.EWA_SystemType systemType)
		{
			return side.Systems.FirstOrDefault(s => s.SystemType == systemType) ?? new AirSideSystem { SystemType = systemType, SystemID = string.Empty };
		}

		/// <summary>
		/// The duct connections in the order of their codes.
		/// </summary>
		public List<AhuConnection> SortDuctConnections()
		{
			return Connections.Where(c => c.IsDuctConnection()).OrderBy(c => c.SystemTypeID, StringComparer.Ordinal).ToList();
		}

		#endregion

		#region Dimensioning data

		/// <summary>
		/// Writes the airflows and pressure drops of the picked systems as the input of the
		/// dimensioning software (AirFlowSupply_ls, AirFlowExtract_ls, PressureDropSupply_Pa,
		/// PressureDropOutdoor_Pa, PressureDropExtract_Pa, PressureDropExhaust_Pa). When inlet and
		/// outlet are not given separately, the whole pressure drop of a side is given on supply
		/// and extract. Each found system is set on the duct connection of its code, which is
		/// added, with the system's airflow, when the unit has none.
		/// </summary>
		public void SetConfiguratorInputValues(AirSides airSides, bool separateInletAndOutlet)
		{
			AirSide supplySide = airSides.SupplyAirSide;
			AirSide extractSide = airSides.ExtractAirSide;
			double dpSupply = GetSystem(supplySide, MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR).PressureDrop_Pa;
			double dpOutdoor = GetSystem(supplySide, MagiDefines.EWA_SystemType.ESTYPE_OUTSIDEAIR).PressureDrop_Pa;
			double dpExtract = GetSystem(extractSide, MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR).PressureDrop_Pa;
			double dpExhaust = GetSystem(extractSide, MagiDefines.EWA_SystemType.ESTYPE_EXHAUSTAIR).PressureDrop_Pa;
			if (!separateInletAndOutlet)
			{
				dpSupply += dpOutdoor;
				dpOutdoor = 0;
				dpExtract += dpExhaust;
				dpExhaust = 0;
			}

			Properties.SetPropertyValue("AirFlowSupply_ls", GetSystem(supplySide, MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR).AirFlow_ls);
			Properties.SetPropertyValue("AirFlowExtract_ls", GetSystem(extractSide, MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR).AirFlow_ls);
			Properties.SetPropertyValue("PressureDropSupply_Pa", dpSupply);
			Properties.SetPropertyValue("PressureDropOutdoor_Pa", dpOutdoor);
			Properties.SetPropertyValue("PressureDropExtract_Pa", dpExtract);
			Properties.SetPropertyValue("PressureDropExhaust_Pa", dpExhaust);

			foreach (MagiDefines.EWA_SystemType systemType in new[] { MagiDefines.EWA_SystemType.ESTYPE_OUTSIDEAIR, MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR,
				MagiDefines.EWA_SystemType.ESTYPE_EXHAUSTAIR, MagiDefines.EWA_SystemType.ESTYPE_EXTRACTAIR })
			{
				AirSide side = GetSide(airSides, systemType);
				if (!side.SystemFound(systemType))
				{
					continue;
				}
				string systemTypeId = ConnectionDescription.GetSystemTypeId(systemType);
				AhuConnection connection = Connections.Find(c => c.IsDuctConnection() && c.SystemTypeID == systemTypeId);
				if (connection == null)
				{
					connection = new AhuConnection(systemTypeId) { SystemTypeID = systemTypeId, ConnectionType = "duct", Qv_ls = GetSystem(side, systemType).AirFlow_ls };
					Connections.Add(connection);
				}
				connection.SystemID = GetSystem(side, systemType).SystemID;
			}
		}

		/// <summary>
		/// Reads the airflows and pressure drops of the ducts at the unit's duct connections and
		/// writes them as the input of the dimensioning software.
		/// </summary>
		public void GetDataFromConnections(bool separateInletAndOutlet)
		{
			var airSides = new AirSides();
			foreach (AhuConnection connection in Connections.Where(c => c.IsDuctConnection()))
			{
				MagiDefines.EWA_SystemType systemType = connection.GetSystemTypeEWA();
				AirSide side = GetSide(airSides, systemType);
				if (side != null)
				{
					side.AddSystem(new AirSideSystem { SystemType = systemType, SystemID = connection.SystemID,
						AirFlow_ls = GetAirflowFromDuct(connection), PressureDrop_Pa = GetPressureDropFromDuct(connection, 0) });
				}
			}
			SetConfiguratorInputValues(airSides, separateInletAndOutlet);
		}

		/// <summary>
		/// Sets the pressure drop limits of each duct connection (DpMin_pa, DpMax_pa). A side's fan
		/// gives its pressure rise, at least the design pressure drops of the side; a connection
		/// may take what the other connections of its side leave of it.
		/// </summary>
		public void CalculateDpMinMaxLimits()
		{
			var airSides = new AirSides();
			foreach (AirSide side in new[] { airSides.SupplyAirSide, airSides.ExtractAirSide })
			{
				List<AhuConnection> sideConnections = Connections.Where(c => c.IsDuctConnection() && GetSide(airSides, c.GetSystemTypeEWA()) == side).ToList();
				double designPressureDrop = sideConnections.Sum(c => c.Dp_Pa);
				double pressureRise = side == airSides.SupplyAirSide ? PressureRiseSupply : PressureRiseExtract;
				double available = Math.Max(pressureRise, designPressureDrop);
				foreach (AhuConnection connection in sideConnections)
				{
					connection.Properties.SetPropertyValue("DpMin_pa", 0.0);
					connection.Properties.SetPropertyValue("DpMax_pa", available - (designPressureDrop - connection.Dp_Pa));
				}
			}
		}

		/// <summary>
		/// Returns the warnings for the open duct connections whose ductwork does not match the
		/// unit: an airflow outside the connection's AirFlowMin_ls..AirFlowMax_ls (or more than 5 %
		/// off its airflow when it gives no limits) and, when the platform's pressure drops are to
		/// be used, a pressure drop above DpMax_pa or below DpMin_pa.
		/// </summary>
		public List<string> Validate(CustomerData customerData, bool useBelviLixParam = false)
		{
			var warnings = new List<string>();
			string unit = string.Format("{0} {1}", customerData != null ? customerData.Customer : string.Empty, Name).Trim();
			foreach (AhuConnection connection in Connections.Where(c => c.IsDuctConnection() && !c.IsPlug()))
			{
				string description = ConnectionDescription.GetDescription(connection.SystemTypeID);
				double airflow = GetAirflowFromDuct(connection);
				double minAirflow = connection.Properties.GetPropertyValue("AirFlowMin_ls", connection.Qv_ls * (1 - AirflowTolerance));
				double maxAirflow = connection.Properties.GetPropertyValue("AirFlowMax_ls", connection.Qv_ls * (1 + AirflowTolerance));
				if (airflow < minAirflow || airflow > maxAirflow)
				{
					warnings.Add(string.Format("{0}: {1} airflow in the ductwork is {2:0.#} l/s, the unit is dimensioned for {3:0.#}..{4:0.#} l/s.",
						unit, description, airflow, minAirflow, maxAirflow));
				}

				ModelProperty dpMax = connection.Properties.GetProperty("DpMax_pa");
				if (useBelviLixParam && dpMax != null)
				{
					double pressureDrop = GetPressureDropFromDuct(connection, 0);
					double minPressureDrop = connection.Properties.GetPropertyValue("DpMin_pa", 0.0);
					if (pressureDrop > dpMax.GetValue<double>() || pressureDrop < minPressureDrop)
					{
						warnings.Add(string.Format("{0}: {1} pressure drop in the ductwork is {2:0.#} Pa, the unit allows {3:0.#}..{4:0.#} Pa.",
							unit, description, pressureDrop, minPressureDrop, dpMax.GetValue<double>()));
					}
				}
			}
			return warnings;
		}

		#endregion

		#region Comparison

		/// <summary>
		/// The same unit: same name, main dimensions and connections.
		/// </summary>
		public virtual bool Compare(PluginAhu ahu)
		{
			return Name == ahu.Name && CompareMainDimensions(ahu) && CompareConnections(ahu);
		}

		public bool CompareMainDimensions(PluginAhu ahu)
		{
			return Math.Abs(Width - ahu.Width) < DimensionTolerance
				&& Math.Abs(Height - ahu.Height) < DimensionTolerance
				&& Math.Abs(Length - ahu.Length) < DimensionTolerance;
		}

		/// <summary>
		/// Each connection has one of the same code, type, size and position in the other unit.
		/// </summary>
		public bool CompareConnections(PluginAhu ahu)
		{
			return Connections.Count == ahu.Connections.Count && Connections.All(c => ahu.Connections.Any(o =>
				o.SystemTypeID == c.SystemTypeID && o.ConnectionType == c.ConnectionType
				&& Math.Abs(o.Dimension1 - c.Dimension1) < DimensionTolerance && Math.Abs(o.Dimension2 - c.Dimension2) < DimensionTolerance
				&& Math.Abs(o.PositionInMainPartCS.X - c.PositionInMainPartCS.X) < DimensionTolerance
				&& Math.Abs(o.PositionInMainPartCS.Y - c.PositionInMainPartCS.Y) < DimensionTolerance
				&& Math.Abs(o.PositionInMainPartCS.Z - c.PositionInMainPartCS.Z) < DimensionTolerance));
		}

		#endregion

		#region Model

		/// <summary>
		/// The components belong to this unit and share its customer data.
		/// </summary>
		public void ReadChildComponents()
		{
			foreach (PluginAhu component in Childs)
			{
				component.IsComponent = true;
				component.ParentID = ID;
				component.CustomerData = component.CustomerData ?? CustomerData;
			}
		}

		/// <summary>
		/// Makes the geometry model of the unit and of its components from their DXF document (a
		/// "dxf" document whose content is the file), with the customer's DXF converter settings.
		/// Without customer data everything is drawn. A unit without a DXF file keeps its model.
		/// </summary>
		public void CreateGmModel()
		{
			DocumentProperty dxf = Documents.FirstOrDefault(d => string.Equals(d.Type, "dxf", StringComparison.OrdinalIgnoreCase) && File.Exists(d.Content));
			if (dxf != null)
			{
				DxfConverterSettings settings = CustomerData != null ? CustomerData.DxfConverterSettings
					: new DxfConverterSettings { DrawInserts = true, Draw3DFaces = true, DrawSplines = true, DrawLines = true, DrawCircles = true };
				string model;
				int nodes = ModelHelper.ToGmModelString(dxf.Content, out model, settings.DrawInserts, settings.Draw3DFaces, settings.DrawSplines, settings.DrawLines, settings.DrawCircles);
				if (nodes > 0)
				{
					GmModel = new GmModel { Model = model, Nodes = nodes };
				}
			}
			foreach (PluginAhu component in Childs)
			{
				component.CustomerData = component.CustomerData ?? CustomerData;
				component.CreateGmModel();
			}
		}

		#endregion
	}
}

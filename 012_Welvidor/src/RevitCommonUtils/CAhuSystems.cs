/*
 * Sorts an air handling unit's HVAC duct connectors and the project's mechanical duct systems into
 * four roles, coded 51 (supply), 53 (outdoor), 52 (extract) and 54 (exhaust), then attaches the
 * connectors to systems chosen by name. The constructor sorts the connectors of the given
 * instances by role. readSystems then fills the four candidate system lists, skipping systems that
 * already have base equipment. The setSelected methods pick a system from those lists by name, so
 * readSystems must run first. setSystems then joins each role's connectors to the matching
 * selection inside one Revit transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Welvidor;
using Welvidor.RevitCommonUtils;


namespace Welvidor.RevitCommonUtils
{
	public class CAhuSystems : IDisposable
	{
		/// <summary>
		/// Candidate systems for each role, filled by readSystems and empty until then.
		/// </summary>
		private List<MechanicalSystem> m_supplySystems;

		private List<MechanicalSystem> m_outdoorSystems;

		private List<MechanicalSystem> m_extractSystems;

		private List<MechanicalSystem> m_exhaustSystems;

		/// <summary>
		/// Chosen systems set by the setSelected methods; null means nothing is selected, and
		/// setBaseEquipment then changes nothing.
		/// </summary>
		private MechanicalSystem m_selectedSupplySystem;

		private MechanicalSystem m_selectedOutdoorSystem;

		private MechanicalSystem m_selectedExtractSystem;

		private MechanicalSystem m_selectedExhaustSystem;

		/// <summary>
		/// Connectors of the given instances, sorted by role in the constructor; each connector
		/// goes into at most one list.
		/// </summary>
		private List<Connector> m_supplyConnectors;

		private List<Connector> m_outdoorConnectors;

		private List<Connector> m_extractConnectors;

		private List<Connector> m_exhaustConnectors;

		private Document m_project;

		/// <summary>
		/// The getters return the live lists, not copies, so a caller that changes them changes
		/// what setSystems and getSystemByName see.
		/// </summary>
		public List<MechanicalSystem> supplySystems
		{
			get
			{
				List<MechanicalSystem> result = m_supplySystems;
				return result;
			}
		}

		public List<MechanicalSystem> outdoorSystems
		{
			get
			{
				List<MechanicalSystem> result = m_outdoorSystems;
				return result;
			}
		}

		public List<MechanicalSystem> extractSystems
		{
			get
			{
				List<MechanicalSystem> result = m_extractSystems;
				return result;
			}
		}

		public List<MechanicalSystem> exhaustSystems
		{
			get
			{
				List<MechanicalSystem> result = m_exhaustSystems;
				return result;
			}
		}

		public MechanicalSystem selectedSupplySystem
		{
			get
			{
				MechanicalSystem result = m_selectedSupplySystem;
				return result;
			}
		}

		public MechanicalSystem selectedOutdoorSystem
		{
			get
			{
				MechanicalSystem result = m_selectedOutdoorSystem;
				return result;
			}
		}

		public MechanicalSystem selectedExtractSystem
		{
			get
			{
				MechanicalSystem result = m_selectedExtractSystem;
				return result;
			}
		}

		public MechanicalSystem selectedExhaustSystem
		{
			get
			{
				MechanicalSystem result = m_selectedExhaustSystem;
				return result;
			}
		}

		public List<Connector> supplyConnectors
		{
			get
			{
				List<Connector> result = m_supplyConnectors;
				return result;
			}
		}

		public List<Connector> outdoorConnectors
		{
			get
			{
				List<Connector> result = m_outdoorConnectors;
				return result;
			}
		}

		public List<Connector> extractConnectors
		{
			get
			{
				List<Connector> result = m_extractConnectors;
				return result;
			}
		}

		public List<Connector> exhaustConnectors
		{
			get
			{
				List<Connector> result = m_exhaustConnectors;
				return result;
			}
		}

		/// <summary>
		/// With null instances all connector lists stay empty, and setSystems then only starts and
		/// commits an empty transaction.
		/// </summary>
		public CAhuSystems(Document project, List<Element> instances)
		{
			m_supplySystems = new List<MechanicalSystem>();
			m_outdoorSystems = new List<MechanicalSystem>();
			m_extractSystems = new List<MechanicalSystem>();
			m_exhaustSystems = new List<MechanicalSystem>();
			m_selectedSupplySystem = null;
			m_selectedOutdoorSystem = null;
			m_selectedExtractSystem = null;
			m_selectedExhaustSystem = null;
			m_supplyConnectors = new List<Connector>();
			m_outdoorConnectors = new List<Connector>();
			m_extractConnectors = new List<Connector>();
			m_exhaustConnectors = new List<Connector>();
			m_project = project;
			if (instances != null)
			{
				findConnectors(instances);
			}
		}

		private void releaseResources()
		{
		}

		public void readSystems()
		{
			// Codes 51 and 53 both query supply-air systems; readSystemsByTypeId tells them apart
			// by the flow direction of the devices' connectors.
			readSystemsByTypeId(51, m_supplySystems);
			readSystemsByTypeId(53, m_outdoorSystems);
			readSystemsByTypeId(52, m_extractSystems);
			readSystemsByTypeId(54, m_exhaustSystems);
		}

		/// <summary>
		/// Connectors come from this instance, while target systems come from the selections of the
		/// passed object. The first connector whose classification does not match makes the call
		/// return false. Returning inside the using block leaves the transaction uncommitted, so
		/// its disposal rolls back every change made so far.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool setSystems(CAhuSystems systems)
		{
			try
			{
				using (Transaction transaction = new Transaction(m_project, "Set systems"))
				{
					transaction.Start();
					foreach (Connector m_supplyConnector in m_supplyConnectors)
					{
						if (!setBaseEquipment(m_supplyConnector, systems.selectedSupplySystem))
						{
							return false;
						}
					}
					foreach (Connector item in m_outdoorConnectors)
					{
						if (!setBaseEquipment(item, systems.selectedOutdoorSystem))
						{
							return false;
						}
					}
					foreach (Connector m_extractConnector in m_extractConnectors)
					{
						if (!setBaseEquipment(m_extractConnector, systems.selectedExtractSystem))
						{
							return false;
						}
					}
					foreach (Connector m_exhaustConnector in m_exhaustConnectors)
					{
						if (!setBaseEquipment(m_exhaustConnector, systems.selectedExhaustSystem))
						{
							return false;
						}
					}
					transaction.Commit();
					return true;
				}
			}
			catch (Exception e)
			{
				// Any exception is written to the Revit journal with namespace, type, message and
				// stack trace, and reported as false.
				m_project.Application.WriteJournalComment("\n\rRevitCommonUtils CAhuSystems::setSystems" + " exception:" + "\n\r" + e.GetType().Namespace + "::" + e.GetType().Name + "\n\r" + e.Message + "\n\r" + e.StackTrace, true);
				return false;
			}
		}

		/// <summary>
		/// An unknown name, or lists not yet read, stores null, so setSystems later leaves supply
		/// connectors untouched.
		/// </summary>
		public void setSelectedSupplySystem(string systemName)
		{
			m_selectedSupplySystem = getSystemByName(51, systemName);
		}

		public void setSelectedOutdoorSystem(string systemName)
		{
			m_selectedOutdoorSystem = getSystemByName(53, systemName);
		}

		public void setSelectedExtractSystem(string systemName)
		{
			m_selectedExtractSystem = getSystemByName(52, systemName);
		}

		public void setSelectedExhaustSystem(string systemName)
		{
			m_selectedExhaustSystem = getSystemByName(54, systemName);
		}

		/// <summary>
		/// A null system counts as success with no change. Otherwise the system type's
		/// classification and the connector's duct system type are compared by their integer
		/// values, and a mismatch returns false. The first connector becomes the base equipment
		/// connector; later ones are added as members through a one-element ConnectorSet.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool setBaseEquipment(Connector connector, MechanicalSystem system)
		{
			ConnectorSet connectorSet = null;
			if (system != null)
			{
				MechanicalSystemType mechanicalSystemType = (MechanicalSystemType)m_project.GetElement(system.GetTypeId());
				if ((int)mechanicalSystemType.SystemClassification != (int)connector.DuctSystemType)
				{
					return false;
				}
				if (system.BaseEquipmentConnector == null)
				{
					system.BaseEquipmentConnector = connector;
				}
				else
				{
					connectorSet = new ConnectorSet();
					connectorSet.Insert(connector);
					system.Add(connectorSet);
				}
			}
			return true;
		}

		private void findConnectors(List<Element> instances)
		{
			string connectorName = null;
			double dimension = 0.0;
			double elevation = default(double);
			foreach (Element instance in instances)
			{
				// Only instances of this one category are read; each is cast to FamilyInstance to
				// reach its connectors.
				if (instance.Category.Id.IntegerValue != -2001140)
				{
					continue;
				}
				FamilyInstance fi = (FamilyInstance)instance;
				foreach (Connector connector in fi.MEPModel.ConnectorManager.Connectors)
				{
					// Connectors of other domains, such as piping or electrical, are skipped.
					if (connector.Domain != Domain.DomainHvac)
					{
						continue;
					}
					// connectorName and role are reset for each connector, so a failed read cannot
					// carry over the values from the previous one.
					connectorName = "";
					int role = 0;
					// When role data is read, the role code alone picks the list, and codes other
					// than the four are dropped; dimension and elevation are read but not used
					// here.
					if (CAhuFamilyCreatorBase.getConnectorData(connector, ref connectorName, ref dimension, ref elevation, ref role))
					{
						if (role == 51)
						{
							m_supplyConnectors.Add(connector);
						}
						else if (role == 53)
						{
							m_outdoorConnectors.Add(connector);
						}
						else if (role == 52)
						{
							m_extractConnectors.Add(connector);
						}
						else if (role == 54)
						{
							m_exhaustConnectors.Add(connector);
						}
					}
					else if (connector.DuctSystemType == DuctSystemType.SupplyAir)
					{
						if (connector.AssignedFlowDirection == FlowDirectionType.Out)
						{
							m_supplyConnectors.Add(connector);
						}
						else
						{
							m_outdoorConnectors.Add(connector);
						}
					}
					else if (connector.DuctSystemType == DuctSystemType.ReturnAir)
					{
						m_extractConnectors.Add(connector);
					}
					else if (connector.DuctSystemType == DuctSystemType.ExhaustAir)
					{
						m_exhaustConnectors.Add(connector);
					}
				}
			}
		}

		/// <summary>
		/// The list is appended to and never cleared, so each readSystems call adds its results
		/// again.
		/// </summary>
		private void readSystemsByTypeId(int systemType, List<MechanicalSystem> systems)
		{
			bool flag = true;
			// An unknown code leaves UndefinedSystemType as the query filter.
			DuctSystemType systemType2 = DuctSystemType.UndefinedSystemType;
			switch (systemType)
			{
			case 51:
				systemType2 = DuctSystemType.SupplyAir;
				break;
			case 52:
				systemType2 = DuctSystemType.ReturnAir;
				break;
			case 53:
				systemType2 = DuctSystemType.SupplyAir;
				break;
			case 54:
				systemType2 = DuctSystemType.ExhaustAir;
				break;
			}
			List<MechanicalSystem> list = null;
			list = CElementIter.mechanicalSystems(m_project, systemType2);
			{
				foreach (MechanicalSystem item in list)
				{
					bool flag2 = false;
					bool flag3 = false;
					// Systems that already have base equipment are not offered as candidates.
					if (item.BaseEquipmentConnector == null)
					{
						foreach (Element element in item.Elements)
						{
							// Only elements of these two categories are checked; a system with
							// none of them is never kept, because flag3 must equal flag, which is
							// always true.
							if (element.Category.Id.IntegerValue != -2001140 && element.Category.Id.IntegerValue != -2008013)
							{
								continue;
							}
							flag3 = true;
							// An element that is not a FamilyInstance still sets flag3 but cannot
							// veto the system.
							try
							{
								FamilyInstance instance = (FamilyInstance)element;
								List<int> deviceSystemTypes = getDeviceSystemTypes(instance, item);
								// One device whose connectors on this system lack the wanted code
								// vetoes the system. Example: asking for 53 when a device of
								// another part type has one supply connector here pointing In
								// gives [51], so flag2 is set and the system stays out of the
								// outdoor list.
								if (!deviceSystemTypes.Contains(systemType))
								{
									flag2 = true;
								}
							}
							catch (InvalidCastException)
							{
							}
						}
						if (!flag2 && flag3 == flag)
						{
							systems.Add(item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns one code per connector of the instance that belongs to the given system, so
		/// duplicates are possible and connectors on other systems add nothing.
		/// </summary>
		private List<int> getDeviceSystemTypes(FamilyInstance instance, MechanicalSystem system)
		{
			List<int> list = null;
			list = new List<int>();
			// If tryGetValue does not set value, it stays 0, so neither the 210 nor the 402 rule
			// applies.
			int value = 0;
			using (CElementParameters cElementParameters = new CElementParameters(instance.Symbol))
			{
				cElementParameters.tryGetValue(CParamId.PartTypeId, ref value);
			}
			foreach (Connector connector in instance.MEPModel.ConnectorManager.Connectors)
			{
				if ((object)connector.MEPSystem == null || connector.MEPSystem.Id.IntegerValue != system.Id.IntegerValue)
				{
					continue;
				}
				// Part type 210 uses the same direction rule as findConnectors: supply air flowing
				// out is 51, and otherwise it is 53.
				if (value == 210)
				{
					if (connector.DuctSystemType == DuctSystemType.SupplyAir)
					{
						if (connector.AssignedFlowDirection == FlowDirectionType.Out)
						{
							list.Add(51);
						}
						else
						{
							list.Add(53);
						}
					}
					else if (connector.DuctSystemType == DuctSystemType.ReturnAir)
					{
						list.Add(52);
					}
					else if (connector.DuctSystemType == DuctSystemType.ExhaustAir)
					{
						list.Add(54);
					}
				}
				else if (connector.DuctSystemType == DuctSystemType.SupplyAir)
				{
					// For other part types the supply rule is reversed: 402 always gives 51, an In
					// connector gives 51, and any other direction gives 53.
					if (value == 402)
					{
						list.Add(51);
					}
					else if (connector.AssignedFlowDirection == FlowDirectionType.In)
					{
						list.Add(51);
					}
					else
					{
						list.Add(53);
					}
				}
				else if (connector.DuctSystemType == DuctSystemType.ReturnAir)
				{
					list.Add(52);
				}
				else if (connector.DuctSystemType == DuctSystemType.ExhaustAir)
				{
					list.Add(54);
				}
			}
			return list;
		}

		/// <summary>
		/// Scans the candidate list for the code and returns the first system whose name matches by
		/// case-sensitive string Equals. A null name, an unknown code or a list not yet filled by
		/// readSystems returns null.
		/// </summary>
		private MechanicalSystem getSystemByName(int systemType, string name)
		{
			switch (systemType)
			{
			case 51:
				foreach (MechanicalSystem supplySystem in m_supplySystems)
				{
					if (supplySystem.Name.Equals(name))
					{
						return supplySystem;
					}
				}
				break;
			case 52:
				foreach (MechanicalSystem extractSystem in m_extractSystems)
				{
					if (extractSystem.Name.Equals(name))
					{
						return extractSystem;
					}
				}
				break;
			case 53:
				foreach (MechanicalSystem outdoorSystem in m_outdoorSystems)
				{
					if (outdoorSystem.Name.Equals(name))
					{
						return outdoorSystem;
					}
				}
				break;
			case 54:
				{
					foreach (MechanicalSystem exhaustSystem in m_exhaustSystems)
					{
						if (exhaustSystem.Name.Equals(name))
						{
							return exhaustSystem;
						}
					}
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Only the disposing path calls releaseResources, which has an empty body.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				releaseResources();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			// Follows the standard dispose pattern, so a derived class with a finalizer is not
			// finalized after Dispose.
			GC.SuppressFinalize(this);
		}
	}
}

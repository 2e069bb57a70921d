using System;
using System.Collections.Generic;

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// The air systems found on one side of a unit (supply side: supply and outdoor air, extract
	/// side: extract and exhaust air), each with its system id, airflow and pressure drop.
	/// </summary>
	public class AirSide
	{
		private readonly Dictionary<MagiDefines.EWA_SystemType, string> systemIds = new Dictionary<MagiDefines.EWA_SystemType, string>();
		private readonly Dictionary<MagiDefines.EWA_SystemType, double> airflows = new Dictionary<MagiDefines.EWA_SystemType, double>();
		private readonly Dictionary<MagiDefines.EWA_SystemType, double> pressureDrops = new Dictionary<MagiDefines.EWA_SystemType, double>();

		/// <summary>
		/// Adds a duct of a system. The duct at the unit carries the whole airflow and the
		/// critical path gives the pressure drop, so the largest values of a system are kept.
		/// </summary>
		public void AddSystem(MagiDefines.EWA_SystemType systemType, string systemId, double airflow_ls, double pressureDrop_Pa)
		{
			systemIds[systemType] = systemId;
			airflows[systemType] = Math.Max(GetAirflow(systemType), Math.Abs(airflow_ls));
			pressureDrops[systemType] = Math.Max(GetPressureDrop(systemType), Math.Abs(pressureDrop_Pa));
		}

		public bool SystemFound(MagiDefines.EWA_SystemType systemType)
		{
			return systemIds.ContainsKey(systemType);
		}

		public void ClearSystems()
		{
			systemIds.Clear();
			airflows.Clear();
			pressureDrops.Clear();
		}

		public string GetSystemId(MagiDefines.EWA_SystemType systemType)
		{
			return SystemFound(systemType) ? systemIds[systemType] : string.Empty;
		}

		public double GetAirflow(MagiDefines.EWA_SystemType systemType)
		{
			return airflows.ContainsKey(systemType) ? airflows[systemType] : 0;
		}

		public double GetPressureDrop(MagiDefines.EWA_SystemType systemType)
		{
			return pressureDrops.ContainsKey(systemType) ? pressureDrops[systemType] : 0;
		}
	}
}

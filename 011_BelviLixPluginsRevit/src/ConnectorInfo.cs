/*
 * Finds the connector-info entry for a Revit connector by matching its Id against the connector
 * data of the owning instance's family, returning null when there is no data or no match.
 */
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils;


namespace BelviLix.Plugins.Revit
{
	public static class ConnectorInfo
	{
		public static CConnectorInfo Get(Connector connector)
		{

			CConnectorInfoArray connectorInfoArray = StaticUtils.familyConnectorData((connector.Owner as FamilyInstance).Symbol.Family);
			if(connectorInfoArray != null)
			{
				foreach(CConnectorInfo item in connectorInfoArray.connectorInfoSet)
				{
					if(item.id == connector.Id)
					{
    					//wanted connector found
						return item;
					}
				}
			}

			return null;
		}
	}
}

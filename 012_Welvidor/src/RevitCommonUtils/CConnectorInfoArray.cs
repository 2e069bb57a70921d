/*
 * Wraps a list of CConnectorInfo for XML under a ConnectorData root, with each item as a
 * ConnectorInfo element inside a ConnectorInfoArray element. Callers find an entry by QMD
 * connector id, or stamp a connector element index into the matching entries.
 */
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
namespace Welvidor.RevitCommonUtils
{
    [
   XmlInclude(typeof(CConnectorInfo)) 
   ]
    [
   XmlRoot("ConnectorData"
  )]
    public
   class CConnectorInfoArray
    {
        List<CConnectorInfo> m_connectorInfoSet;

        [
        XmlArrayItem(ElementName = "ConnectorInfo"), 
        XmlArray(ElementName = "ConnectorInfoArray")
        ]
        public List<CConnectorInfo> connectorInfoSet
        {
            get
            {
                return this.m_connectorInfoSet;
            }
            set
            {
                this.m_connectorInfoSet = value;
            }
        }
        /// <summary>
        /// Scans the list in order and returns the first match, or null when the list is null or
        /// nothing matches.
        /// </summary>
        public CConnectorInfo connectorInfo(int qmdConnectorId)
        {
            if (this.connectorInfoSet == null)
            {
                return null;
            }
            foreach (CConnectorInfo info in this.connectorInfoSet)
            {
                if (info.qmdConnectorId == qmdConnectorId)
                {
                    return info;
                }
            }
            return null;
        }
        /// <summary>
        /// Writes the index into id on every entry with that QMD id, not only the first. It returns
        /// false only for a null list, so true does not prove that any entry matched.
        /// </summary>
        [
        return: MarshalAs(UnmanagedType.U1)
        ]
        public bool setConnectorElementIndex(int qmdConnectorId, int connectorElementIndex)
        {
            if (this.connectorInfoSet == null)
            {
                return false;
            }
            for (int index = 0; index < this.connectorInfoSet.Count; index++)
            {
                if (this.connectorInfoSet[index].qmdConnectorId == qmdConnectorId)
                {
                    this.connectorInfoSet[index].id = connectorElementIndex;
                }
            }
            return true;
        }

        public CConnectorInfoArray()
        {
        }
    }
}

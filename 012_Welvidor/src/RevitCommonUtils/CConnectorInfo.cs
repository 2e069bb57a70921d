/*
 * Describes one connector as a ConnectorInfo XML element. It holds an id, a QMD connector id, QPD
 * function, sub-item and system ids, and four flags for heating, cooling, primary circuit and
 * secondary circuit, all written as XML attributes. CConnectorInfoArray looks entries up by
 * qmdConnectorId and overwrites id through setConnectorElementIndex. CWaterMixingValveFamily
 * builds instances with the QPD ids and heating and cooling flags at zero or false, and sets only
 * the circuit flags from the connector type.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
namespace Welvidor.RevitCommonUtils
{
    [
    XmlType("ConnectorInfo")
    ]
    public
    class CConnectorInfo
    {
        /// <summary>
        /// Holds a connector element index, written by CConnectorInfoArray.setConnectorElementIndex
        /// or by CWaterMixingValveFamily.connectorInfo. It is the only attribute serialized with a
        /// lower-case name, "id".
        /// </summary>
        int m_id;
        /// <summary>
        /// This is the key CConnectorInfoArray.connectorInfo matches on. The same numbers decide
        /// the circuit flags in CWaterMixingValveFamily.
        /// </summary>
        int m_qmdConnectorId;
        int m_qpdFunctionId;
        int m_qpdSubItemId;
        int m_qpdSystemId;
        bool m_isHeating;
        bool m_isCooling;
        /// <summary>
        /// CWaterMixingValveFamily sets the primary and secondary flags as a pair, and both stay
        /// false when the type id falls outside its ranges.
        /// </summary>
        bool m_isPrimaryCircuit;
        bool m_isSecondaryCircuit;

        [
       XmlAttribute(AttributeName="id") 
       ]
        public int id
        {
            get
            {
                return this.m_id;
            }
            set
            {
                this.m_id = value;
            }
        }
        [
         XmlAttribute(AttributeName = "QmdConnectorId")
        ]
        public int qmdConnectorId
        {
            get
            {
                return this.m_qmdConnectorId;
            }
            set
            {
                this.m_qmdConnectorId = value;
            }
        }
        [
         XmlAttribute(
      AttributeName="QpdFunctionId")]
        public int qpdFunctionId
        {
            get
            {
                return this.m_qpdFunctionId;
            }
            set
            {
                this.m_qpdFunctionId = value;
            }
        }
        [
XmlAttribute(AttributeName = "QpdSubItemId"
      )]
        public int qpdSubItemId
        {
            get
            {
                return this.m_qpdSubItemId;
            }
            set
            {
                this.m_qpdSubItemId = value;
            }
        }
        [
        XmlAttribute(AttributeName = "QpdSystemId")
        ]
        public int qpdSystemId
        {
            get
            {
                return this.m_qpdSystemId;
            }
            set
            {
                this.m_qpdSystemId = value;
            }
        }
        [
       XmlAttribute(AttributeName = "IsHeating"
      )]
        public bool isHeating
        {
            // U1 marshals the bool as one byte instead of the four-byte Win32 BOOL. All four bool
            // properties carry the same attributes on both get and set.
            [
            return: MarshalAs(UnmanagedType.U1)
            ]
            get
            {
                return this.m_isHeating;
            }
            [
            param: MarshalAs(UnmanagedType.U1)
            ]
            set
            {
                this.m_isHeating = value;
            }
        }
        [
      XmlAttribute(AttributeName = "IsCooling"
      )]
        public bool isCooling
        {
            [
            return: MarshalAs(UnmanagedType.U1)
            ]
            get
            {
                return this.m_isCooling;
            }
            [
            param: MarshalAs(UnmanagedType.U1)
            ]
            set
            {
                this.m_isCooling = value;
            }
        }

        [
      XmlAttribute(AttributeName = "IsPrimaryCircuit"
      )]
        public bool isPrimaryCircuit
        {
            [
            return: MarshalAs(UnmanagedType.U1)
            ]
            get
            {
                return this.m_isPrimaryCircuit;
            }
            [
            param: MarshalAs(UnmanagedType.U1)
            ]
            set
            {
                this.m_isPrimaryCircuit = value;
            }
        }
        [
      XmlAttribute(AttributeName = "IsSecondaryCircuit"
      )]
        public bool isSecondaryCircuit
        {
            [
            return: MarshalAs(UnmanagedType.U1)
            ]
            get
            {
                return this.m_isSecondaryCircuit;
            }
            [
            param: MarshalAs(UnmanagedType.U1)
            ]
            set
            {
                this.m_isSecondaryCircuit = value;
            }
        }

        public CConnectorInfo()
        {
        }
    }
}

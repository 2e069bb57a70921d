/*
 * Sewer point family with a read-only pipe size and device flow; skipConnector returns false for
 * every connector type id. The start and end connector id fields have no accessor here.
 */
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Welvidor.RevitCommonUtils
{
    public class CSewerPointFamily : CProductFamily
    {
        protected double m_pipeSize;
        protected int m_qmdConnectorIdStart;
        protected int m_qmdConnectorIdEnd;
        protected double m_deviceFlow;
        public double pipeSize
        {
            get
            {
                return m_pipeSize;
            }
        }
        public double deviceFlow
        {
            get
            {
                return m_deviceFlow;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public
        override bool skipConnector(int qmdConnectorTypeId)
        {
            bool result = false;
            return result;
        }
    }

}

/*
 * Gas device family with a read-only pipe size; skipConnector returns false for every connector
 * type id.
 */
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    public class CGasDeviceFamily : CProductFamily
    {
        protected double m_pipeSize;
        public double pipeSize
        {
            get
            {
                return m_pipeSize;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool skipConnector(int qmdConnectorTypeId)
        {
            bool result = false;
            return result;
        }


    }

}

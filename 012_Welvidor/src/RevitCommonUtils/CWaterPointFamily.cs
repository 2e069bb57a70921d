/*
 * Water point family with a read-only pipe size; its start and end connector id fields have no
 * accessor here.
 */
namespace Welvidor.RevitCommonUtils
{
    public class CWaterPointFamily : CProductFamily
    {
        protected double m_pipeSize;
        protected int m_qmdConnectorIdStart;
        protected int m_qmdConnectorIdEnd;

        public double pipeSize
        {
            get
            {
                return m_pipeSize;
            }
        }


    }

}

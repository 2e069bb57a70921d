namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Value of attribute qpdElectConnDimData (1694): electrical connection data.
    /// </summary>
    public class CqpdElectConnDimData
    {
        public short connId;
        public short phases;
        public float voltage;
        public float power;
        public float current;
        public float cosPhi;
    }
}

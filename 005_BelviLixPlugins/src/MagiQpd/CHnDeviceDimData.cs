namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Value of attribute HnDeviceDimData (1649): heating connection size, function and flow and pressure limits.
    /// </summary>
    public class CHnDeviceDimData
    {
        public short DN;
        public short Func;
        public float QvMin;
        public float QvMax;
        public float DpMin;
        public float DpMax;
    }
}

namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Value of attribute CnDeviceDimData (1648): cooling connection size, function and flow and pressure limits.
    /// </summary>
    public class CCnDeviceDimData
    {
        public short DN;
        public short Func;
        public float QvMin;
        public float QvMax;
        public float DpMin;
        public float DpMax;
    }
}

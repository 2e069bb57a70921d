namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Element of attribute AirDeviceDimData (1650): function, connection dimensions and flow and pressure limits.
    /// </summary>
    public class CAirDeviceDimData
    {
        public short Fnc;
        public short d1;
        public short d2;
        public float qvmin;
        public float qvmax;
        public float dpmin;
        public float dpmax;
    }
}

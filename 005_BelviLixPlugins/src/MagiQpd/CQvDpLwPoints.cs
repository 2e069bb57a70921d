namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Element of attribute QvDpLwPoints (1653): a sound generation point (flow, pressure drop, sound power levels).
    /// </summary>
    public class CQvDpLwPoints
    {
        public float Qv;
        public float Dp;
        public byte Lw63;
        public byte Lw125;
        public byte Lw250;
        public byte Lw500;
        public byte Lw1000;
        public byte Lw2000;
        public byte Lw4000;
        public byte Lw8000;
    }
}

namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Value of attribute dLw (1654): sound attenuation per octave band.
    /// </summary>
    public class CdLw
    {
        public byte dLw63;
        public byte dLw125;
        public byte dLw250;
        public byte dLw500;
        public byte dLw1000;
        public byte dLw2000;
        public byte dLw4000;
        public byte dLw8000;
    }
}

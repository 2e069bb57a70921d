namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Element of attribute adLw (1655): sound attenuation of an adjustable device at adjustment a.
    /// </summary>
    public class CadLw
    {
        public float a;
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

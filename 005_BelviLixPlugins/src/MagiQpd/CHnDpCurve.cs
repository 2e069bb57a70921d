namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Value of attribute HnDpCurve (1631): reference point of the heating water pressure-drop curve.
    /// </summary>
    public class CHnDpCurve
    {
        public float Qv;
        public float Dp;
    }
}

namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Element of attribute DpCurve (1651): reference point of the pressure-drop curve.
    /// </summary>
    public class CDpCurve
    {
        public float Qv;
        public float Dp;
    }
}

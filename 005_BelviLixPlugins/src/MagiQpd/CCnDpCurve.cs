namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Value of attribute CnDpCurve (1632): reference point of the cooling water pressure-drop curve.
    /// </summary>
    public class CCnDpCurve
    {
        public float Qv;
        public float Dp;
    }
}

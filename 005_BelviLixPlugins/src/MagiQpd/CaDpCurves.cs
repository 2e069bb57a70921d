namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Element of attribute aDpCurves (1652): reference point of the pressure-drop curve at adjustment a.
    /// </summary>
    public class CaDpCurves
    {
        public float a;
        public float Dp;
        public float Qv;
    }
}

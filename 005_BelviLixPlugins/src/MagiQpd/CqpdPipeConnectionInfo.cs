namespace BelviLix.Plugins.MagiQpd
{
    /// <summary>
    /// Element of attribute qpdPipeConnectionInfo (1695): a pipe connection (id, size, function, sub item).
    /// </summary>
    public class CqpdPipeConnectionInfo
    {
        public int connId;
        public float dn;
        public int functionId;
        public int subItemId;
    }
}

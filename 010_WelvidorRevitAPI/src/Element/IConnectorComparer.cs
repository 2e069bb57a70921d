namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// Compares two connector identifiers, e.g. by number or by direction.
    /// </summary>
    public interface IConnectorComparer
    {
        int Compare(IConnectorIdentifier id1, IConnectorIdentifier id2);
    }
}

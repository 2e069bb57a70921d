namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Has no members.
    /// </summary>
    public class CMcProductLODDefinitions
    {
    }
}

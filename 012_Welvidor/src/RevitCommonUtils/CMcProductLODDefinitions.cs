namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Has no members.
    /// </summary>
    public partial class CMcProductLODDefinitions
    {
    }
}

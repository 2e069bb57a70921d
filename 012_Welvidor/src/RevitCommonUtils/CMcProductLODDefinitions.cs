namespace Welvidor.RevitCommonUtils
{
    public partial class CMcProductLODDefinitions
    {
    }
}

/*
 * Whether a profile's curve loop closes on itself or stays open.
 */
namespace Welvidor.RevitCommonUtils
{
    public enum CurveLoopType
    {
        Closed,
        Open
    }
}

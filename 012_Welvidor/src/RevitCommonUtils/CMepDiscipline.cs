/*
 * Two MEP disciplines, mechanical and electrical, as an enumeration.
 */
namespace Welvidor.RevitCommonUtils
{
    public enum CMepDiscipline
    {
        MECHANICAL,
        ELECTRICAL
    };
}

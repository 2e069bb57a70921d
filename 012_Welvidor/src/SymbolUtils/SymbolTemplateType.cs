/*
 * Kinds of symbol templates, numbered 1 to 6 from air arrow to detail symbol.
 */
namespace Welvidor.SymbolUtils
{
    public enum symbolTemplateType
    {
        AirArrow = 1,
        Annotation = 2,
        StaticGenaric = 3,
        CircuitSymbol = 4,
        SymbolWithLabels = 5,
        DetailSymbol = 6
    }
}

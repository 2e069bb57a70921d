namespace Welvidor.RevitAPI.Element.ElementCathegory
{
    /// <summary>
    /// Horizontal alignment of a symbol's text, as written into TEXT_HORIZONTAL_ALIGN.
    /// </summary>
    public enum SymbolTextHorizontalAlignment
    {
        Left,
        Middle,
        Right
    }
}

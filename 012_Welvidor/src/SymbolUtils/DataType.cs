namespace Welvidor.SymbolUtils
{
    /// <summary>
    /// Kind of a symbol text's value. The label keys (value, length, description), the lookup
    /// names (StrValue, LengthValue, AnnoText), the attribute kinds (STRING, DOUBLE, DOUBLE_LENGTH),
    /// the template data kinds (DATA_TEXT, DATA_DOUBLE) and the model-text kinds name the same values.
    /// </summary>
    public enum DataType
    {
        value = 0, StrValue = value, STRING = value, DATA_TEXT = value, Text = value,
        length = 1, LengthValue = length, DOUBLE_LENGTH = length, Distance = length,
        description = 2, AnnoText = description,
        DOUBLE = 3, DATA_DOUBLE = DOUBLE, Property = DOUBLE,
        DATA_INTEGER = 4,
        DateTIme = 5
    }
}

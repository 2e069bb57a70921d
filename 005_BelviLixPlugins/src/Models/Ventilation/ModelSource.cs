namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// Where a product's geometry model comes from. AirDevice and QPDManager name the same three
    /// sources differently; both sets of names are kept, with equal values.
    /// </summary>
    public enum ModelSource
    {
        LocalFile,
        Base64Model,
        ByteArray,
        ModelFile = LocalFile,
        Base64String = Base64Model,
        Bytes = ByteArray,
    }
}

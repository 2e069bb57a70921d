namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// A product that says where its geometry model comes from.
    /// </summary>
    public interface IGeometryModelSource
    {
        ModelSource GetModelSource();
    }
}

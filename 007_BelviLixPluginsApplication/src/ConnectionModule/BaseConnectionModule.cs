namespace BelviLix.Plugins.Application.ConnectionModule
{
    /// <summary>
    /// Common base of the platform connection modules.
    /// </summary>
    public abstract class BaseConnectionModule
    {
    }
}

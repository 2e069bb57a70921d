namespace BelviLix.Plugins.Common
{
    /// <summary>
    /// One entry of the customer's command list (CustomerData.Commands).
    /// </summary>
    public class CommandData
    {
    }
}

namespace BelviLix.Plugins.Application.ConnectionModule
{
    /// <summary>
    /// A window hosting the web application; its view model asks it to open the address.
    /// </summary>
    public interface IWebApplicationView
    {
        void NavigateToAddress();
    }
}

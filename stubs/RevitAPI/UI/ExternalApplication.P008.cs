// Stand-in for the host's (Autodesk Revit) external application contract: the host calls OnStartup
// when it starts an add-in registered by a manifest, and OnShutdown when it closes.
namespace Autodesk.Revit.UI
{
    public partial interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }
}

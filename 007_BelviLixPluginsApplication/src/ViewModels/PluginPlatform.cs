namespace BelviLix.Plugins.Application.ViewModels
{
    public enum PluginPlatform
    {
        Revit,
        AutoCAD
    }
}

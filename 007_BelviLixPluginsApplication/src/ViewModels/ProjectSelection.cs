namespace BelviLix.Plugins.Application.ViewModels
{
    public enum ProjectSelection
    {
        Cancel,
        Create,
        Open
    }
}

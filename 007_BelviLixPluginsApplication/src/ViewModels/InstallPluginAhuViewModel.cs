using BelviLix.Plugins.Models.AHU;
using Welvidor.WPFAPI.ViewModels;

namespace BelviLix.Plugins.Application.ViewModels
{
    /// <summary>
    /// One air handling unit or component in the install list; its Selected flag decides whether
    /// it is installed.
    /// </summary>
    public class InstallPluginAhuViewModel : VMBase
    {
        public InstallPluginAhuViewModel(PluginAhu ahu)
        {
            Ahu = ahu;
        }

        public PluginAhu Ahu { get; private set; }
    }
}

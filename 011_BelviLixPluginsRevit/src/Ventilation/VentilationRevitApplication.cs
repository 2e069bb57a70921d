using System.Collections.Generic;
using Autodesk.Revit.DB;
using BelviLix.Plugins.Application;

namespace BelviLix.Plugins.Revit.Ventilation
{
    /// <summary>
    /// Base of the ventilation add-ins: holds the elements of the last area or polygon room
    /// selection, which SpaceRevitService reads.
    /// </summary>
    public abstract class VentilationRevitApplication : BasePluginApplication
    {
        protected VentilationRevitApplication(string pluginName, string loggingConfigurationFile)
            : base(pluginName, loggingConfigurationFile)
        {
        }

        public List<Element> RoomSelectionElements { get; set; }
    }
}

using JetBrains.Annotations;
using Autodesk.Revit.UI;

namespace Welvidor.RevitAPI.Communication.Interfaces
{
    /// <summary>
    /// Defines the interface of an external task for kicking off an action after an external event was raised.
    /// </summary>
    [UsedImplicitly]
    public interface IExternalTask
    {
        /// <summary>
        /// Executes the task after the external event was raised.
        /// </summary>
        /// <param name="app">Revit UI application object that is needed for task.</param>
        [UsedImplicitly]
        void Execute(UIApplication app);
    }
}

using Autodesk.Revit.UI;

namespace Welvidor.RevitAPI.Communication.Interfaces
{
    /// <summary>
    /// Defines the arguments passed to an external task.
    /// </summary>
    public interface ITaskArgs
    {
        /// <summary>
        /// UI document the task works on.
        /// </summary>
        UIDocument UiDocument { get; set; }

        /// <summary>
        /// Additional argument of the task.
        /// </summary>
        object Argument { get; set; }
    }
}

using System;
using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Communication.Interfaces;

namespace Welvidor.RevitAPI.Communication
{
    /// <summary>
    /// Represents single argument with ui document.
    /// </summary>
    public class TaskArgs : ITaskArgs
    {
        /// <summary>
        /// The document that the argument is paired with for task handling.
        /// </summary>
        public virtual UIDocument UiDocument { get; set; }

        /// <summary>
        /// Untyped payload; the consumer has to cast it to the type it expects.
        /// </summary>
        public virtual Object Argument { get; set; }
    }
}

using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Communication.Interfaces;
using System;

namespace Welvidor.RevitAPI.Communication
{
    /// <summary>
    /// Represents generic implementation of <see cref="Interfaces.IExternalTask"/> that accepts a single parameter.
    /// </summary>
    /// <typeparam name="T">The type of parameter accepted by target action.</typeparam>
    public class GenericTask<T> : IExternalTask
    {
        public GenericTask(T param, Action<UIDocument,T> taskExecution)
        {
            Value = param;
            TaskExecutionAction = taskExecution;
        }

        public T  Value { get; set; }
        protected Action<UIDocument, T>  TaskExecutionAction { get; set; }

        /// <summary>
        /// To execute the action.
        /// </summary>
        /// <param name="app">Current UIApplication.</param>
        public virtual void Execute(UIApplication app)
        {
            // Value is read at execution time; a null action throws here.
            TaskExecutionAction(app.ActiveUIDocument, Value);
        }
    }
}

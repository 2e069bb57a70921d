/*
 * Wraps a delegate as an external task so it runs with Revit's UIApplication at hand. Each
 * constructor sets one of the two delegate fields and leaves the other null. Execute calls
 * whichever field was set, passing either a TaskArgs built from the active UI document plus
 * Argument, or the active UI document alone.
 */
using System;
using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Communication.Interfaces;

namespace Welvidor.RevitAPI.Communication
{
    public class ActionTask :IExternalTask
    {
        System.Action<ITaskArgs> taskArgsExecutionAction;
        System.Action<UIDocument> taskDocExecutionAction;
        public ActionTask(System.Action<ITaskArgs> taskExecution)
        {
            taskArgsExecutionAction = taskExecution;
        }
        public ActionTask(System.Action<UIDocument> taskExecution)
        {
            taskDocExecutionAction = taskExecution;
        }

        public object Argument { get; set; }
        public void Execute(UIApplication app)
        {
            // The args delegate is checked first and returns early. If neither delegate was set,
            // Execute does nothing.
            if(taskArgsExecutionAction != null)
            {
                TaskArgs argsToPass = new TaskArgs();
                argsToPass.UiDocument = app.ActiveUIDocument;
                argsToPass.Argument = this.Argument;
                taskArgsExecutionAction(argsToPass);
                return;
            }
            if (taskDocExecutionAction != null)
            {
                taskDocExecutionAction(app.ActiveUIDocument);
            }
        }
    }
}

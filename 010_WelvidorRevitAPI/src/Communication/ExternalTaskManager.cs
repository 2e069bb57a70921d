/*
 * Queues tasks and runs them from Revit's external-event callback. ExecuteTask enqueues a task and
 * raises the event. When Revit later calls Execute, the whole queue is drained in first-in,
 * first-out order, so several raises made before the callback can be served by one pass. Dispose
 * releases the ExternalEvent created in the constructor.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Communication.Interfaces;

namespace Welvidor.RevitAPI.Communication
{
    public class ExternalTaskManager : IExternalEventHandler, IDisposable
    {
        Queue<IExternalTask> taskQueue;
        ExternalEvent externalEventHandler;
        string name;

        public ExternalTaskManager(string managerName)
        {
            name = managerName;
            externalEventHandler = ExternalEvent.Create(this);
            taskQueue = new Queue<IExternalTask>();
        }

        public void ExecuteTask(IExternalTask task)
        {
            taskQueue.Enqueue(task);
            externalEventHandler.Raise();
        }

        #region IExternalEventHandler Interface
        public void Execute(UIApplication app)
        {
            // Null entries are skipped by the ?. call, and tasks enqueued while a task runs are
            // picked up by this same loop.
            while (taskQueue.Count > 0)
            {
                IExternalTask currentTask = taskQueue.Dequeue();
                currentTask?.Execute(app);
            }
        }

        public string GetName()
        {
            return name;
        }
        #endregion IExternalEventHandler Interface

        public void Dispose()
        {
            externalEventHandler?.Dispose();
        }
    }
}

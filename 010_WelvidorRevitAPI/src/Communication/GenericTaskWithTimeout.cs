using System;
using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Communication.Interfaces;

namespace Welvidor.RevitAPI.Communication
{
    /// <summary>
    /// Same as <see cref="GenericTask{T}"/> but performs action only if it didn't expire.
    /// </summary>
    /// <typeparam name="T">Type of input parameter.</typeparam>
    public class GenericTaskWithTimeout<T> : GenericTask<T>
    {
        /// <summary>
        /// Time moment when the task expires.
        /// </summary>
        DateTime expirationTime;
        
        /// <summary>
        /// The expiry moment is fixed here, at construction, so any time the task waits before
        /// running counts toward the timeout.
        /// </summary>
        public GenericTaskWithTimeout(T param, Action<UIDocument, T> taskExecution, TimeSpan timeout) : base(param, taskExecution)
        {
            expirationTime = DateTime.Now.Add(timeout);
        }

        public override void Execute(UIApplication app)
        {
            // A task that runs exactly at the expiration moment still executes; only a later call
            // skips it, and then nothing is reported.
            if (DateTime.Now.CompareTo(expirationTime) <= 0)
            {
                TaskExecutionAction.Invoke(app.ActiveUIDocument, Value);
            }
        }
    }
}

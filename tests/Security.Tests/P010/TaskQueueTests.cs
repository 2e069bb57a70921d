/*
 * Drives the external task queue and the idling one-shot through simulated idle events of a UI
 * application. Tasks handed to the manager don't run when queued, only when the application idles.
 * The one-shot runs its action on the first idle after each activation and not on later idles.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Application;
using Welvidor.RevitAPI.Communication;
using Xunit;

namespace Security.Tests.P010
{
    public class TaskQueueTests
    {
        [Fact]
        public void RunsQueuedTasksWhenTheHostIsIdleAndSkipsExpiredOnes()
        {
            var m = new Model();
            var app = new UIApplication(m.Doc.Application) { ActiveUIDocument = new UIDocument(m.Doc) };
            var log = new List<string>();
            using (var manager = new ExternalTaskManager("tasks"))
            {
                manager.ExecuteTask(new ActionTask(args => log.Add("action " + args.Argument + " " + args.UiDocument.Document.Title)) { Argument = 1 });
                manager.ExecuteTask(new GenericTask<string>("a", (doc, v) => log.Add("generic " + v)));
                // A negative timeout means the task has expired by the time the host idles, so
                // "late b" never reaches the log.
                manager.ExecuteTask(new GenericTaskWithTimeout<string>("b", (doc, v) => log.Add("late " + v), TimeSpan.FromMilliseconds(-1)));
                Assert.Empty(log);

                app.DoIdle();
            }

            // The action task sees its Argument of 1 and the active document's title, "Project"
            // from Model; the two tasks run in the order they were queued.
            Assert.Equal(new[] { "action 1 Project", "generic a" }, log);
        }

        [Fact]
        public void IdlingOneShotRunsOncePerActivation()
        {
            var app = new UIApplication(new Model().Doc.Application);
            int runs = 0;
            var oneShot = new IdlingOneShot(app, a => runs++);
            app.DoIdle();
            app.DoIdle();
            Assert.Equal(1, runs);

            // After ReActivate the next idle runs the action once more, so the count goes from 1
            // to 2.
            oneShot.ReActivate();
            app.DoIdle();
            Assert.Equal(2, runs);
        }
    }
}

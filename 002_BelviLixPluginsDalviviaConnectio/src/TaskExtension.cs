/*
 * Runs the delegate of an existing task again and again on a background task, at a fixed interval,
 * until it is cancelled or reaches a repeat limit. The delegate is read by reflection from the
 * task's non-public m_action field, so it has to be an Action. Each pass runs the delegate and
 * then waits on the token's wait handle for the interval. The loop stops when cancellation is
 * signalled or when any exception is thrown.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace BelviLix.Plugins.Dalvivia.ConnectionModule
{
    public static class TaskExtension
    {
        public static void Repeat(
            this Task taskToRepeat,
            CancellationTokenSource cancellationTokenSource,
            TimeSpan intervalTimeSpan,
            int maxRepeatCounter = -1)
        {
            // If the task's delegate is not an Action, action is null, and the first call throws,
            // which ends the loop.
            var action = taskToRepeat.GetType().GetField("m_action", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(taskToRepeat) as Action;
            // The token is passed to StartNew, so a source that is already cancelled stops the
            // loop from starting.
            Task.Factory.StartNew(() => {
                while (true)
                {
                    try
                    {
                        // With a limit of 3, the counter goes 2, 1, 0, and at 0 the source is
                        // cancelled before the third run; that run still happens, then the wait
                        // returns at once. -1 means no limit, and a limit of 0 drops to -1 and
                        // then behaves as unlimited.
                        if (maxRepeatCounter > -1)
                        {
                            maxRepeatCounter--;
                            if (maxRepeatCounter == 0)
                                cancellationTokenSource.Cancel();
                        }

                        action();

                        if (cancellationTokenSource.Token.WaitHandle.WaitOne(intervalTimeSpan))
                            break;
                    }
                    catch { break; }
                }
            }, cancellationTokenSource.Token);
        }
    }
}

// Stand-in for the host's (Autodesk Revit) external events: a raised event waits until the host is
// idle (UIApplication.DoIdle), which then calls its handler once.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public enum ExternalEventRequest
    {
        Accepted,
        Pending,
        Denied
    }

    public partial interface IExternalEventHandler
    {
        void Execute(UIApplication app);

        string GetName();
    }

    public partial class ExternalEvent : IDisposable
    {
        private static readonly List<ExternalEvent> pending = new List<ExternalEvent>();
        private readonly IExternalEventHandler handler;
        private bool disposed;

        private ExternalEvent(IExternalEventHandler handler)
        {
            this.handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            // A null handler throws the base ArgumentException here. The host throws its
            // ArgumentNullException instead, which derives from it.
            return new ExternalEvent(handler ?? throw new Exceptions.ArgumentException("The handler is null."));
        }

        public ExternalEventRequest Raise()
        {
            if (disposed)
            {
                return ExternalEventRequest.Denied;
            }
            lock (pending)
            {
                if (pending.Contains(this))
                {
                    return ExternalEventRequest.Pending;
                }
                pending.Add(this);
            }
            return ExternalEventRequest.Accepted;
        }

        internal static void RunPending(UIApplication app)
        {
            List<ExternalEvent> run;
            lock (pending)
            {
                run = new List<ExternalEvent>(pending);
                pending.Clear();
            }
            foreach (var e in run)
            {
                e.handler.Execute(app);
            }
        }

        public void Dispose()
        {
            disposed = true;
            lock (pending)
            {
                pending.Remove(this);
            }
        }
    }
}

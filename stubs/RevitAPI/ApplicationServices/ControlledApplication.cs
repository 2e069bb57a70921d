// Stand-in for the host's (Autodesk Revit) application as add-ins see it at start-up, with its
// start-up and document events. The Raise methods are what the host does when it has started and
// when it opens a document; tests make it from a session and call them (the host has neither).
using System;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class ControlledApplication
    {
        public ControlledApplication(Application application)
        {
            Application = application;
        }

        internal Application Application { get; }

        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;

        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;

        internal void RaiseApplicationInitialized() => ApplicationInitialized?.Invoke(this, new ApplicationInitializedEventArgs());

        internal void RaiseDocumentOpened() => DocumentOpened?.Invoke(Application, new DocumentOpenedEventArgs());
    }
}

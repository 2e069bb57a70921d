// Stand-in for the host's (Autodesk Revit) application event arguments.
using System;

namespace Autodesk.Revit.DB.Events
{
    public partial class ApplicationInitializedEventArgs : EventArgs
    {
    }

    public partial class DocumentOpenedEventArgs : EventArgs
    {
        internal DocumentOpenedEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }
}

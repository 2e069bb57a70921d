// Stand-in for the host's (Autodesk Revit) application event arguments.
using System;

namespace Autodesk.Revit.DB.Events
{
    public partial class ApplicationInitializedEventArgs : EventArgs
    {
        internal ApplicationInitializedEventArgs() { }
    }

    public partial class DocumentOpenedEventArgs : EventArgs
    {
        internal DocumentOpenedEventArgs() { }
    }
}

// Stand-in for the host's (Autodesk Revit) Idling event arguments.
using System;

namespace Autodesk.Revit.UI.Events
{
    public partial class IdlingEventArgs : EventArgs
    {
        internal IdlingEventArgs() { }
    }
}

// Stand-in for the host's (Autodesk Revit) UI application handed to add-ins at start-up. The host
// makes it; tests make it with its constructor, which the host lacks.
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public partial class UIControlledApplication
    {
        public UIControlledApplication(ControlledApplication controlledApplication)
        {
            ControlledApplication = controlledApplication;
        }

        public ControlledApplication ControlledApplication { get; }
    }
}

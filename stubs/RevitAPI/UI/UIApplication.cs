// Stand-in for the host's (Autodesk Revit) UI session: the active document, the Idling event and the
// external events that the host runs when it is idle. Tests set the active document and a document's
// UI session with setters the host lacks (ActiveUIDocument, UIDocument.Application), and let the
// host idle with DoIdle, which it lacks too.
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public partial class UIApplication
    {
        public UIApplication(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        public UIDocument ActiveUIDocument { get; set; }

        public event EventHandler<IdlingEventArgs> Idling;

        /// <summary>
        /// Stand-in for the host's idle time: runs the external events raised so far, then raises Idling.
        /// </summary>
        internal void DoIdle()
        {
            ExternalEvent.RunPending(this);
            Idling?.Invoke(this, new IdlingEventArgs());
        }
    }

    public partial class UIDocument
    {
        public UIDocument(Autodesk.Revit.DB.Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Autodesk.Revit.DB.Document Document { get; }

        public Selection.Selection Selection { get; }

        public Autodesk.Revit.DB.View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }
    }

    public partial class UIView
    {
        private UIView() { }

        private readonly Autodesk.Revit.DB.Rectangle window;
        private readonly IList<Autodesk.Revit.DB.XYZ> zoomCorners;

        public Autodesk.Revit.DB.Rectangle GetWindowRectangle() => new Autodesk.Revit.DB.Rectangle(window);

        public IList<Autodesk.Revit.DB.XYZ> GetZoomCorners() => new List<Autodesk.Revit.DB.XYZ>(zoomCorners);
    }
}

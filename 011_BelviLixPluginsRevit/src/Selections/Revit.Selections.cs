/*
 * Wraps Revit's interactive picking for spaces, devices, pipes and ducts. Each class keeps the UI
 * document it was given, and each pick method follows the same path. It refuses with a message box
 * when the active view is of the Internal type, calls PickObject or PickObjects with a selection
 * filter, resolves the returned references to elements through the document, and treats the user
 * cancelling as an empty result. That empty result differs by method: null for single picks, an
 * empty list for most multi-picks, but null for SelectDevices on cancel. DeviceSelection and
 * DuctSelection also act as selection filters themselves.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BelviLix.Plugins.Revit.Filters;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BelviLix.Plugins.Revit.Selections
{

    /// <summary>
    /// Space selection methods
    /// </summary>
    public class SpaceSelection
    {
        /// <summary>
        /// Set once in the constructor; every pick reads the active view, selection and document
        /// from it.
        /// </summary>
        private readonly UIDocument activeDocument = null;

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="activeDocument"></param>
        public SpaceSelection(UIDocument activeDocument)
        {
            this.activeDocument = activeDocument;
        }

        /// <summary>
        /// Select single space.
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="prompt"></param>
        /// <returns></returns>
        public Element SelectSingle(string caption, string prompt)
        {
            Element selectedSpace = null;

            // An Internal active view gets an error box and a null result before any pick starts.
            if (activeDocument.ActiveView.ViewType == ViewType.Internal)
            {
                MessageBox.Show("Select the active view first and try again.", caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return selectedSpace;
            }

            try
            {
                // SpaceFilter limits what the user can click, and the prompt is shown in the
                // status bar while picking.
                Reference selectedElementRef = activeDocument.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new SpaceFilter(), prompt);
                selectedSpace = activeDocument.Document.GetElement(selectedElementRef);
            }
            catch (OperationCanceledException)
            {
                // Pressing Esc makes PickObject throw Revit's OperationCanceledException, which
                // becomes a null result rather than an error.
                return selectedSpace;
            }

            return selectedSpace;
        }

        /// <summary>
        /// Select multiple spaces.
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="prompt"></param>
        /// <returns></returns>
        public List<Element> SelectMultiple(string caption, string prompt)
        {
            // Starts non-null, so every exit, including a cancel, hands back a list.
            List<Element> selectedSpaces = new List<Element>();

            if (activeDocument.ActiveView.ViewType == ViewType.Internal)
            {
                MessageBox.Show("Select the active view first and try again.", caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return selectedSpaces;
            }

            try
            {
                // PickObjects returns only when the user finishes the selection; the references
                // are then resolved one by one into elements.
                IList<Reference> references = activeDocument.Selection.PickObjects(Autodesk.Revit.UI.Selection.ObjectType.Element, new SpaceFilter(), prompt);

                foreach (Reference reference in references)
                {
                    selectedSpaces.Add(activeDocument.Document.GetElement(reference));
                }
            }
            catch (OperationCanceledException)
            {
                // A cancel throws before any element is added, so the list returned here is always
                // empty.
                return selectedSpaces;
            }

            return selectedSpaces;
        }
    }

    /// <summary>
    /// Device selection methods.
    /// </summary>
    public class DeviceSelection : ISelectionFilter
    {
        /// <summary>
        /// Same pattern as the space picker, but the caller supplies the filter; passing this
        /// object uses its own allow-all filter methods.
        /// </summary>
        private readonly UIDocument activeDocument = null;

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="activeDocument"></param>
        public DeviceSelection(UIDocument activeDocument)
        {
            this.activeDocument = activeDocument;
        }

        /// <summary>
        /// Select single device.
        /// </summary>
        /// <param name="statusBarTip"></param>
        /// <param name="selectionFilter"></param>
        /// <returns></returns>
        public Element SelectDevice(string statusBarTip, ISelectionFilter selectionFilter)
        {
            Element hvacElement = null;

            // Uses a plain OK box with no error icon, unlike the space and pipe pickers.
            if (activeDocument.ActiveView.ViewType == ViewType.Internal)
            {
                MessageBox.Show("Select the active view first and try again.", "Select device", MessageBoxButton.OK);
                return hvacElement;
            }

            try
            {
                Reference selectedElementRef = activeDocument.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, selectionFilter, statusBarTip);
                // GetElement turns the picked reference into the element itself.
                hvacElement = activeDocument.Document.GetElement(selectedElementRef);
            }
            catch (OperationCanceledException)
            {
                // A cancel returns null, matching the Internal-view case.
                return null;
            }

            return hvacElement;
        }

        /// <summary>
        /// Select multiple devices.
        /// </summary>
        /// <param name="statusBarTip"></param>
        /// <param name="selectionFilter"></param>
        /// <returns></returns>
        public List<Element> SelectDevices(string statusBarTip, ISelectionFilter selectionFilter)
        {
            var hvacElements = new List<Element>();

            if (activeDocument.ActiveView.ViewType == ViewType.Internal)
            {
                MessageBox.Show("Select the active view first and try again.", "Select devices", MessageBoxButton.OK);
                return hvacElements;
            }

            try
            {
                // The caller's filter decides which elements can be picked; Select resolves every
                // reference in order.
                IList<Reference> selectedElementRefs = activeDocument.Selection.PickObjects(Autodesk.Revit.UI.Selection.ObjectType.Element, selectionFilter, statusBarTip);
                hvacElements.AddRange(selectedElementRefs.Select(objRef => activeDocument.Document.GetElement(objRef)));
            }
            catch (OperationCanceledException)
            {
                // A cancel gives null, while an Internal view above gives an empty list, so
                // callers must handle both.
                return null;
            }

            return hvacElements;
        }

        /// <summary>
        /// Selection filter not in use
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool AllowElement(Element element)
        {
            // Accepts every element, so using this instance as the filter puts no limit on the
            // pick.
            return true;
        }

        /// <summary>
        /// Selection filter not in use
        /// </summary>
        /// <param name="refer"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool AllowReference(Reference refer, XYZ point)
        {
            // References are never filtered either.
            return true;
        }
    }

    /// <summary>
    /// Pipe selection methods.
    /// </summary>
    public class PipeSelection
    {
        private readonly UIDocument activeDocument = null;

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="activeDocument"></param>
        public PipeSelection(UIDocument activeDocument)
        {
            this.activeDocument = activeDocument;
        }

        /// <summary>
        /// Select single pipe.
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="prompt"></param>
        /// <param name="pipeSystemType"></param>
        /// <returns></returns>
        public Element SelectSingle(string caption, string prompt, PipeSystemType pipeSystemType)
        {
            Element selectedPipe = null;

            if (activeDocument.ActiveView.ViewType == ViewType.Internal)
            {
                MessageBox.Show("Select the active view first and try again.", caption, MessageBoxButton.OK, MessageBoxImage.Error);
                return selectedPipe;
            }

            try
            {
                // The filter is built from the requested pipe system type before the single pick
                // starts.
                Reference selectedElementRef = activeDocument.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new PipeFilter(pipeSystemType), prompt);
                selectedPipe = activeDocument.Document.GetElement(selectedElementRef);
            }
            catch (OperationCanceledException)
            {
                // A cancel returns the still-null element.
                return selectedPipe;
            }

            return selectedPipe;
        }
    }

    /// <summary>
    /// Duct selection methods.
    /// </summary>
    public class DuctSelection : ISelectionFilter
    {
        /// <summary>
        /// Unlike the other pickers this field is not readonly, but it is only assigned in the
        /// constructor.
        /// </summary>
        private UIDocument activeDocument = null;

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="activeDocument"></param>
        public DuctSelection(UIDocument activeDocument)
        {
            this.activeDocument = activeDocument;
        }

        /// <summary>
        /// Select ducts.
        /// </summary>
        /// <param name="statusBarTip"></param>
        /// <returns></returns>
        public List<Element> SelectDucts(string statusBarTip)
        {
            List<Element> selectedDucts = new List<Element>();

            if (activeDocument.ActiveView.ViewType == ViewType.Internal)
            {
                MessageBox.Show("Select the active view first and try again.", "Select ducts", MessageBoxButton.OK);
                return selectedDucts;
            }

            try
            {
                // DuctFilter, not this class's own AllowElement, decides which elements can be
                // picked.
                IList<Reference> selectedElementRefs = activeDocument.Selection.PickObjects(Autodesk.Revit.UI.Selection.ObjectType.Element, new DuctFilter(), statusBarTip);

                foreach (Reference objRef in selectedElementRefs)
                {
                    selectedDucts.Add(activeDocument.Document.GetElement(objRef));
                }
            }
            catch (OperationCanceledException)
            {
                // A cancel returns the empty list, not null.
                return selectedDucts;
            }

            return selectedDucts;
        }

        /// <summary>
        /// Select single bend duct.
        /// </summary>
        /// <param name="statusBarTip"></param>
        /// <returns></returns>
        public Element SelectBendDuct(string statusBarTip)
        {
            Element selectedBend = null;

            if (activeDocument.ActiveView.ViewType == ViewType.Internal)
            {
                MessageBox.Show("Select the active view first and try again.", "Select bend duct", MessageBoxButton.OK);
                return selectedBend;
            }

            try
            {
                // The single pick goes through BendDuctFilter; a cancel below returns null.
                Reference selectedElementRef = activeDocument.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, new BendDuctFilter(), statusBarTip);
                selectedBend = activeDocument.Document.GetElement(selectedElementRef);
            }
            catch (OperationCanceledException)
            {
                return selectedBend;
            }

            return selectedBend;
        }

        /// <summary>
        /// Selection filter not in use
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool AllowElement(Element element)
        {
            // Accepts any MEPCurve, the common Revit base of ducts, pipes and other curve-based
            // MEP elements, so as a filter it would not limit picks to ducts.
            return element is MEPCurve;
        }

        /// <summary>
        /// Selection filter not in use
        /// </summary>
        /// <param name="refer"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool AllowReference(Reference refer, XYZ point)
        {
            // References are never rejected.
            return true;
        }
    }
}

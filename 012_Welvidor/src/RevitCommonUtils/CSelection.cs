using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit;
using Autodesk.Revit.UI.Selection;
using REx = Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Welvidor.RevitAPI.Common;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Implements ISelectionFilter for picking a single element with optional category filter.
    /// </summary>
    public class CSelection : ISelectionFilter, IDisposable
    {
        #region CLASS-IMPLEMENTATION

        /// <summary>
        /// Revit active document
        /// </summary>
        private Autodesk.Revit.UI.UIDocument m_activeDoc;

        /// <summary>
        /// Revit valid selection filters
        /// </summary>
        private readonly List<BuiltInCategory> m_validCategories = new List<BuiltInCategory>();
        #endregion CLASS-IMPLEMENTATION
        #region MEDIATOR-INITIALIZATION
        /// <summary>
        /// Initializes  the CSelection class
        /// </summary>
        /// <param name="activeDocument">Revit object selection host. If it is active document, colors can be changed.</param>
        public CSelection(Autodesk.Revit.UI.UIDocument activeDocument)
        {
            this.m_activeDoc = activeDocument;
            // An empty list means no category filter: every element may be picked.
            this.m_validCategories.Clear();
        }
        #endregion MEDIATOR-INITIALIZATION
        #region RELEASE-ELEMENT-EXTERNAL-INTERFACE

        #region ISELECTIONFILTER-INTERFACE

        /// <summary>
        /// Elements which can be selected
        /// </summary>
        /// <param name="element">Element to test.</param>
        /// <returns>True if the element belongs to a valid category or no filter is set.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual Boolean AllowElement(Autodesk.Revit.DB.Element element)
        {
            Boolean flag = true;

            // The category id is cast to BuiltInCategory. An element whose category is not in the
            // list, including one with a non-built-in category, is rejected.
            if (this.m_validCategories.Count != 0) 
            {
                if (!this.m_validCategories.Contains((Autodesk.Revit.DB.BuiltInCategory) element.Category.Id.IntegerValue))
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// References which can be selected
        /// </summary>
        /// <param name="refer">Reference to test.</param>
        /// <param name="point">Picked point.</param>
        /// <returns>Always true.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual Boolean AllowReference(Autodesk.Revit.DB.Reference refer, Autodesk.Revit.DB.XYZ point)
        {
            // References are not filtered; for element picks only AllowElement limits what the
            // user can choose.
            Boolean flag = true;

            return flag;
        }
        #endregion ISELECTIONFILTER-INTERFACE
        #region HELPER-METHODS

        /// <summary>
        /// Prompts the user to select single element, wait him for it
        /// and return the element object.
        /// </summary>
        /// <param name="statusBarTip">Message prompted in 
        /// Revit statusbar while waiting the user input.</param>
        /// <returns>User selected Autodesk.Revit.Element object.</returns>
        public Autodesk.Revit.DB.Element selectElement(String statusBarTip)
        {
            Autodesk.Revit.DB.Element elem = null;
            Autodesk.Revit.DB.Element selElem = null;
            Autodesk.Revit.DB.Reference refer = null;

            // only in the active view is selection allowed
            if (this.m_activeDoc.ActiveView.ViewType == ViewType.Internal)
            {
                System.Windows.Forms.MessageBox.Show("Select the active view first and try again", 
                                                     "Select object", 
                                                     MessageBoxButtons.OK);
                return null;
            }
            
            // clear existing selection
            this.m_activeDoc.Selection.ClearSelection();
            try
            {
                // Passing this makes Revit call AllowElement for each element under the cursor
                // during the pick.
                refer = this.m_activeDoc.Selection.PickObject(ObjectType.Element, this, statusBarTip);
            }
            catch (REx.OperationCanceledException)
            {
                // Pressing Esc ends the pick with OperationCanceledException; null is then
                // returned to the caller.
                return elem;
            }
            selElem = this.m_activeDoc.Document.GetElement(refer);
            if (selElem != null)
            {
                // The picked element is left selected, so it stays highlighted after the command.
                this.m_activeDoc.Selection.AddToSelection(selElem);
            }
            return selElem;
        }

        /// <summary>
        /// Set filter to selection for elements with given categories.
        /// </summary>
        /// <param name="categories">List with valid categories.</param>
        public void addFilter(List<BuiltInCategory> categories)
        {
            // Categories accumulate across calls and duplicates are kept; they do not change the
            // Contains test.
            foreach (BuiltInCategory cat in categories)
            {
                this.m_validCategories.Add(cat);
            }
        }

        /// <summary>
        /// Set filter to selection for elements with given category.
        /// </summary>
        /// <param name="cat">Single valid category.</param>
        public void addFilter(BuiltInCategory cat)
        {
            this.m_validCategories.Add(cat);
        }
        #endregion HELPER-METHODS
        #endregion RELEASE-ELEMENT-EXTERNAL-INTERFACE
        #region DISPOSE-TO-SUPPORT USING 

        /// <summary>
        /// Disposes the used resources.
        /// </summary>
        /// <param name="bDisposing">Whether the class is disposing</param>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] Boolean bDisposing)
        {
            if (bDisposing)
            {
                this.releaseResources();
            }
        }

        /// <summary>
        /// Disposes the used resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion DISPOSE-TO-SUPPORT USING 

        #region USER-HELPERS
        /// <summary>
        /// No resources are held; Dispose exists so the object can be used in a using block.
        /// </summary>
        private void releaseResources()
        {
        }
        #endregion USER-HELPERS
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;
// ReSharper disable MemberCanBePrivate.Global

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Extensions to provide further method for a selection object of Revit.
    /// </summary>
    public static class SelectionExtension
    {
        /// <summary>
        /// Adds an element to a selection.
        /// </summary>
        /// <param name="sel">Current selection, that will be expanded by the element.</param>
        /// <param name="elem">Element that will be added to selection.</param>
        /// <exception cref="ArgumentNullException">Source selection is null or element is null.</exception>
        public static void AddToSelection(this Autodesk.Revit.UI.Selection.Selection sel, Autodesk.Revit.DB.Element elem)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }
            if (elem is null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            sel.AddToSelection(elem.Id);
        }

        /// <summary>
        /// Adds an element to a selection.
        /// </summary>
        /// <param name="sel">Current selection, that will be expanded by the element.</param>
        /// <param name="eId">Element ID that will be added to selection.</param>
        /// <exception cref="ArgumentNullException">Source selection is null.</exception>
        public static void AddToSelection(this Autodesk.Revit.UI.Selection.Selection sel, ElementId eId)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            // Null IDs and the invalid element ID are skipped without error, so callers can pass
            // lookup results directly. The comparison uses IntegerValue because it is the plain
            // numeric identity of the ID.
            if (eId != null && eId.IntegerValue != ElementId.InvalidElementId.IntegerValue)
            {
                var elementIds = sel.GetElementIds();
                
                // A null result from GetElementIds is treated as an empty selection, so the ID
                // still gets added.
                if (elementIds is null)
                {
                    elementIds = new List<ElementId>();
                }
                
                // No duplicate check is made here; adding an ID that is already selected relies on
                // SetElementIds to handle the repeat.
                elementIds.Add(eId);
                
                // The selection changes only through SetElementIds, so each single add replaces
                // the whole set. Adding n IDs one at a time therefore makes n full round trips.
                sel.SetElementIds(elementIds);
            }
        }

        /// <summary>
        /// Adds a collection of elements to selection.
        /// </summary>
        /// <param name="sel">Current selection, that will be expanded by the elements.</param>
        /// <param name="elements">Elements that will be added to selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or element collection is null.</exception>
        public static void AddToSelection(this Autodesk.Revit.UI.Selection.Selection sel, IEnumerable<Autodesk.Revit.DB.Element> elements)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (elements is null)
            {
                throw new ArgumentNullException(nameof(elements));
            }

            // Elements are added one by one through the single-element overload, so a null entry
            // in the collection throws ArgumentNullException partway through. Elements added
            // before that point stay selected.
            foreach (var elem in elements)
            {
                sel.AddToSelection(elem);
            }
        }

        /// <summary>
        /// Adds a collection of element IDs to a selection.
        /// </summary>
        /// <param name="sel">Current selection, that will be expanded by the element IDs.</param>
        /// <param name="ids">Element IDs that will be added to selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or element ID collection is null.</exception>
        public static void AddToSelection(this Autodesk.Revit.UI.Selection.Selection sel, IEnumerable<ElementId> ids)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (ids is null)
            {
                throw new ArgumentNullException(nameof(ids));
            }

            // Null or invalid IDs in the collection are skipped quietly by the single-ID overload
            // rather than throwing.
            foreach (var id in ids)
            {
                sel.AddToSelection(id);
            }
        }

        /// <summary>
        /// Adds elements from an ElementSet to a selection.
        /// </summary>
        /// <param name="sel">Current selection, that will be expanded by the elements.</param>
        /// <param name="elementSet">Collection of elements that will be added to selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or element set is null.</exception>
        public static void AddToSelection(this Autodesk.Revit.UI.Selection.Selection sel, ElementSet elementSet)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (elementSet is null)
            {
                throw new ArgumentNullException(nameof(elementSet));
            }

            // Each ElementSet entry is cast to Element. A null entry throws partway through, and
            // earlier entries stay added.
            foreach (Autodesk.Revit.DB.Element elem in elementSet)
            {
                sel.AddToSelection(elem);
            }
        }

        /// <summary>
        /// Clears all element IDs from current selection.
        /// </summary>
        /// <param name="sel">Current selection, that will be cleared of all IDs.</param>
        /// <exception cref="ArgumentNullException">Source selection is null.</exception>
        public static void ClearSelection(this Autodesk.Revit.UI.Selection.Selection sel)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            // Passing an empty list is how the selection is cleared; no separate clear call is
            // used.
            sel.SetElementIds(new List<ElementId>());
        }

        /// <summary>
        /// Gets the number of elements in a selection.
        /// </summary>
        /// <param name="sel">Current selection.</param>
        /// <exception cref="ArgumentNullException">Source selection is null.</exception>
        public static int Count(this Autodesk.Revit.UI.Selection.Selection sel)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            var eIds = sel.GetElementIds();
            // A null result from GetElementIds counts as zero selected elements.
            return eIds is null ? 0 : eIds.Count;
        }

        /// <summary>
        /// Removes a collection of element IDs from a selection.
        /// </summary>
        /// <param name="sel">Current selection, that will be reduced by the element IDs.</param>
        /// <param name="ids">Element IDs that will be removed from selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or element ID collection is null.</exception>
        public static void RemoveFromSelection(this Autodesk.Revit.UI.Selection.Selection sel, IEnumerable<ElementId> ids)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (ids is null)
            {
                throw new ArgumentNullException(nameof(ids));
            }

            // Copying into a HashSet makes each removal cheap and collapses duplicate IDs. The
            // order of the remaining IDs is not kept.
            var eIds = new HashSet<ElementId>(sel.GetElementIds());
            
            foreach (var id in ids)
            {
                // IDs that are not in the selection are ignored; Remove simply returns false for
                // them.
                eIds.Remove(id);
            }
            
            sel.SetElementIds(eIds);
        }

        /// <summary>
        /// Collects all elements from a selection and returns them as a list.
        /// </summary>
        /// <param name="sel">Current selection, whose elements will be returned.</param>
        /// <param name="doc">Document that owns the elements of the selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or document is null.</exception>
        public static List<Autodesk.Revit.DB.Element> SelectionElements(this Autodesk.Revit.UI.Selection.Selection sel, Document doc)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (doc is null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            // GetElement can give null for an ID that is not in doc, so the list may contain null
            // entries. Its order follows GetElementIds.
            return new List<Autodesk.Revit.DB.Element>(sel.GetElementIds().Select(id => doc.GetElement(id)));
        }

        /// <summary>
        /// Collects all elements from a selection and returns them as an ElementSet.
        /// </summary>
        /// <param name="sel">Current selection, whose elements will be returned.</param>
        /// <param name="doc">Document that owns the elements of the selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or document is null.</exception>
        public static ElementSet SelectionElementSet(this Autodesk.Revit.UI.Selection.Selection sel, Document doc)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (doc is null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            var elementSet = new ElementSet();
            foreach (ElementId id in sel.GetElementIds())
            {
                // Each ID is resolved against doc; an ID from another document resolves to nothing
                // before it reaches Insert.
                elementSet.Insert(doc.GetElement(id));
            }

            return elementSet;
        }

        /// <summary>
        /// Check whether selection contains an element.
        /// </summary>
        /// <param name="sel">Current selection, that will be checked.</param>
        /// <param name="elem">Element that will be searched for in the selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or element is null.</exception>
        public static bool SelectionContains(this Autodesk.Revit.UI.Selection.Selection sel, Autodesk.Revit.DB.Element elem)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (elem is null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            // The match is by IntegerValue, so an element with the same ID number counts as
            // contained even if it is a different object instance.
            return sel.GetElementIds().Any(id => elem.Id.IntegerValue == id.IntegerValue);
        }

        /// <summary>
        /// Check whether selection contains an element.
        /// </summary>
        /// <param name="sel">Current selection, that will be checked.</param>
        /// <param name="eId">ID of element that will be searched for in the selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or element ID is null.</exception>
        public static bool SelectionContains(this Autodesk.Revit.UI.Selection.Selection sel, ElementId eId)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (eId is null)
            {
                throw new ArgumentNullException(nameof(eId));
            }

            return sel.GetElementIds().Any(id => eId.IntegerValue == id.IntegerValue);
        }

        /// <summary>
        /// Set the selection to specific elements.
        /// </summary>
        /// <param name="sel">Current selection, that will be set to new collection of elements.</param>
        /// <param name="elem">Element that will be added to new selection.</param>
        /// <exception cref="ArgumentNullException">Element is null.</exception>
        public static void SetSelection(this Autodesk.Revit.UI.Selection.Selection sel, Autodesk.Revit.DB.Element elem)
        {
            // sel is not checked here, but the ElementId overload that this forwards to throws
            // ArgumentNullException for a null sel.
            if (elem is null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            sel.SetSelection(elem.Id);
        }

        /// <summary>
        /// Set the selection to specific elements.
        /// </summary>
        /// <param name="sel">Current selection, that will be set to new collection of elements.</param>
        /// <param name="eId">Element ID that will be added to new selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or element ID is null.</exception>
        public static void SetSelection(this Autodesk.Revit.UI.Selection.Selection sel, ElementId eId)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (eId is null)
            {
                throw new ArgumentNullException(nameof(eId));
            }

            // The selection is replaced, not extended. Any earlier selection is dropped and only
            // eId remains.
            var eIds = new List<ElementId>();
            eIds.Add(eId);
            sel.SetElementIds(eIds);
        }

        /// <summary>
        /// Set the selection to specific elements.
        /// </summary>
        /// <param name="sel">Current selection, that will be set to new collection of elements.</param>
        /// <param name="elements">Collection of elements that will be added to new selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or element collection is null.</exception>
        public static void SetSelection(this Autodesk.Revit.UI.Selection.Selection sel, IEnumerable<Autodesk.Revit.DB.Element> elements)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (elements is null)
            {
                throw new ArgumentNullException(nameof(elements));
            }

            // Projection is lazy, so a null element is only hit later in ToList inside the ID
            // overload. It then throws NullReferenceException, not ArgumentNullException.
            IEnumerable<ElementId> eIds = elements.Select(elem => elem.Id);
            sel.SetSelection(eIds);
        }

        /// <summary>
        /// Set the selection to specific elements.
        /// </summary>
        /// <param name="sel">Current selection, that will be set to new collection of elements.</param>
        /// <param name="ids">Collection of element IDs that will be added to new selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or element ID collection is null.</exception>
        public static void SetSelection(this Autodesk.Revit.UI.Selection.Selection sel, IEnumerable<ElementId> ids)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (ids is null)
            {
                throw new ArgumentNullException(nameof(ids));
            }

            // ToList takes a snapshot of the sequence, so a lazy source is enumerated exactly
            // once, here.
            sel.SetElementIds(ids.ToList());
        }
        
        /// <summary>
        /// Set the selection to specific elements.
        /// </summary>
        /// <param name="sel">Current selection, that will be set to new collection of elements.</param>
        /// <param name="refs">Collection of references whose element IDs will be added to new selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or reference collection is null.</exception>
        public static void SetSelection(this Autodesk.Revit.UI.Selection.Selection sel, IEnumerable<Reference> refs)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (refs is null)
            {
                throw new ArgumentNullException(nameof(refs));
            }
            // A null reference in refs throws NullReferenceException later, when the lazy sequence
            // is materialised.
            IEnumerable<ElementId> eIds = refs.Select(reference => reference.ElementId);
            sel.SetSelection(eIds);
        }
        
        /// <summary>
        /// Set the selection to specific elements.
        /// </summary>
        /// <param name="sel">Current selection, that will be set to new collection of elements.</param>
        /// <param name="elementSet">Collection of elements that will be added to new selection.</param>
        /// <exception cref="ArgumentNullException">Source selection or element set is null.</exception>
        public static void SetSelection(this Autodesk.Revit.UI.Selection.Selection sel, ElementSet elementSet)
        {
            if (sel is null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (elementSet is null)
            {
                throw new ArgumentNullException(nameof(elementSet));
            }

            IEnumerable<ElementId> eIds = elementSet.Cast<Autodesk.Revit.DB.Element>().Select(elem => elem.Id);
            sel.SetSelection(eIds);
        }

        /// <summary>
        /// Makes the user select a point in the Revit view.
        /// </summary>
        /// <returns>Whether the point was picked</returns>
        public static bool TryPickPoint(this Autodesk.Revit.UI.Selection.Selection sel, ObjectSnapTypes ost, out XYZ pos)
        {
            // pos stays null on every path that returns false.
            pos = null;
            try
            {
                // PickPoint blocks until the user either picks a point or cancels.
                pos = sel.PickPoint(ost);
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                return false;
            }
        }
    }
}

using System;
using Autodesk.Revit.DB;
using System.Diagnostics.CodeAnalysis;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// Holds a pair Document + ElementId
    /// which cannot be null and guarantees to get non-null Element.
    /// </summary>
    /// <remarks>
    /// This is a struct, nullable variable will be of Nullable[ElementReference] type.
    /// so if your reference may be null use the pattern:
    /// <code>
    /// ElementReference? foo = ...
    /// if (foo.HasValue)
    /// {
    ///     ElementReference bar = foo.Value; 
    /// }
    /// </code>
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
    public struct ElementReference
    {
        /// <summary>
        /// Construct a new "pointer", providing containing document and element id.
        /// </summary>
        /// <param name="doc">
        /// The document the Element resides in.
        /// The Element object obtained will always belong to the provided document.
        /// </param>
        /// <param name="eid">
        /// Element id of the Element in provided document.
        /// </param>
        /// <exception cref="T:System.ArgumentNullException">Thrown when doc or eid is null</exception>
        /// <exception cref="T:System.ArgumentException">
        /// Thrown when document is not valid or doc.IsValidObject != true.
        /// Also thrown when eid equals ElementId.InvalidElementId
        /// </exception>
        public ElementReference(Document doc, ElementId eid)
            : this()
        {
            // The checks keep the struct invariant: Document is valid and ElementId is non-null
            // and not InvalidElementId, when built through this constructor.
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (doc.IsValidObject == false) { throw new ArgumentException("Document is not valid.", nameof(doc)); }
            if (eid == null) { throw new ArgumentNullException(nameof(eid)); }
            if (eid == ElementId.InvalidElementId) { throw new ArgumentException("Cannot be created with invalid id.", nameof(eid)); }

            this.Document = doc;
            this.ElementId = eid;
        }

        /// <summary>
        /// Holds the object's id within a document.
        /// Never null, never invalid.
        /// </summary>
        public ElementId ElementId { get; private set; }

        /// <summary>
        /// Document containing the object.
        /// Object returned always belongs to this document.
        /// Never null, never invalid.
        /// </summary>
        public Document Document { get; private set; }

        /// <summary>
        /// Returns the element found in a guaranteed valid Document.
        /// Never returns null.
        /// </summary>
        /// <exception cref="T:System.InvalidOperationException">Thrown when <see cref="Document"/> is invalid</exception>
        /// <exception cref="T:System.InvalidOperationException">Thrown when element is not found or it's invalid</exception>
        public Autodesk.Revit.DB.Element GetElement()
        {
            // The document can become invalid after construction, for example once it is closed,
            // so validity is checked again on every dereference.
            if (Document.IsValidObject == false)
            {
                throw new InvalidOperationException("Document is invalid.");
            }
            Autodesk.Revit.DB.Element elem = Document.GetElement(ElementId);
            // A deleted element can return null or an invalid object, and both throw here so
            // callers never get null.
            if (elem == null || elem.IsValidObject == false)
            {
                throw new InvalidOperationException("Element not found or it's invalid.");
            }
            return elem;
        }

        /// <summary>
        /// Attempts to get dereference and element in a guaranteed safe way.
        /// If Document in an Element is invalid, or element is not found
        /// the method returns false instead of throwing.
        /// </summary>
        /// <param name="elem">
        /// Output parameter, dereferenced object if the method successful.
        /// Exact error should be checked in the returned boolean.
        /// </param>
        /// <returns>True if dereferencing successful, false otherwise</returns>
        public bool TryGetElement(out Autodesk.Revit.DB.Element elem)
        {
            bool elemFound = false;
            elem = null;
            try
            {
                // Every exception from GetElement and from the Revit calls inside it is swallowed,
                // so a false result does not say which check failed.
                elem = GetElement();
                elemFound = true;
            }
            catch (InvalidOperationException){}
            catch (Exception){}

            return elemFound;
        }
    }
}

using System;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using Welvidor.RevitAPI.Element;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// Extension methods that pick the family-document or project-document creation API from
    /// doc.IsFamilyDocument, so one call works in both editors.
    /// </summary>
    public static class DocumentExtension
    {
        /// <summary>
        /// Creates a new Family instance from a given symbol by being supplied with a planar topology and point.
        /// This method, although primarily for family document use, may be also used from within a
        /// project editor.
        /// </summary>
        /// <param name="doc">Current Document</param>
        /// <param name="face">A planar face.</param>
        /// <param name="position">Position of the new point-based family instance.
        /// The position will be projected onto the face because it must lie within the host face (in family editor).</param>
        /// <param name="symbol">A family symbol (type).</param>
        /// <returns>A new family instance.</returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, Face face, Line position, FamilySymbol symbol)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (face == null) { throw new ArgumentNullException(nameof(face)); }
            if (position == null) { throw new ArgumentNullException(nameof(position)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }

            // An inactive symbol has no geometry yet, so placement needs it activated first;
            // Activate changes the document and so must run inside an open transaction.
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            // Family documents create through FamilyCreate and projects through Create; the other
            // creator rejects or lacks these overloads.
            if (doc.IsFamilyDocument)
            {
                return doc.FamilyCreate.NewFamilyInstance(face, position, symbol);
            }

            return doc.Create.NewFamilyInstance(face, position, symbol);
        }

        /// <summary>
        /// Create a new family instance by passing into the method a line where instance's parameters are evaluated for given view.
        /// </summary>
        /// <param name="doc">Current Document</param>
        /// <param name="line">The line where a man-made instance will be oriented along.</param>
        /// <param name="symbol">The symbol which stands for the new family instance.</param>
        /// <param name="specView">The view where the line parameters are evaluated.</param>
        public static FamilyInstance NewFamilyInstance(this Document doc, Line line, FamilySymbol symbol, Autodesk.Revit.DB.View specView)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (line == null) { throw new ArgumentNullException(nameof(line)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }
            if (specView == null) { throw new ArgumentNullException(nameof(specView)); }

            // Same activation step as the other overloads, done before placement.
            if (!symbol.IsActive)
            { 
                symbol.Activate();
            }

            if (doc.IsFamilyDocument)
            {
                return doc.FamilyCreate.NewFamilyInstance(line, symbol, specView);
            }
            return doc.Create.NewFamilyInstance(line, symbol, specView);
        }

        /// <summary>
        /// Create a new family instance on the referenced face, positioned along the given line.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(this Document doc, Reference reference, Line position, FamilySymbol symbol)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (reference == null) { throw new ArgumentNullException(nameof(reference)); }
            if (position == null) { throw new ArgumentNullException(nameof(position)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }

            // The symbol is activated before placement, as in every overload here.
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            if (doc.IsFamilyDocument)
            {
                return doc.FamilyCreate.NewFamilyInstance(reference, position, symbol);
            }
            return doc.Create.NewFamilyInstance(reference, position, symbol);
        }

        /// <summary>
        /// Creates a new FamilyInstance of the given structural type in the Revit Platform for project documents, or a family member instance for family documents. 
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="location">the point where the symbol is to be placed.</param>
        /// <param name="symbol">symbol describing the type of FamilyInstance to be created.</param>
        /// <param name="structuralType">the structural structuralType of the new FamilyInstance to be created</param>
        /// <returns></returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (location == null) { throw new ArgumentNullException(nameof(location)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            if (doc.IsFamilyDocument)
            {
                return doc.FamilyCreate.NewFamilyInstance(location, symbol, structuralType);
            }
            return doc.Create.NewFamilyInstance(location, symbol, structuralType);
        }

        /// <summary>
        /// Creates a new annotation symbol instance in the view in the Revit Platform.
        /// This method will create a 2D symbol in both family and project documents.
        /// </summary>
        /// <param name="doc">Current document</param>
        /// <param name="origin">The position of the new symbol in the view</param>
        /// <param name="symbol">Family symbol to be placed.</param>
        /// <param name="specView">The view in which the symbol is to be placed.</param>
        /// <returns></returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ origin, FamilySymbol symbol, Autodesk.Revit.DB.View specView)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (origin == null) { throw new ArgumentNullException(nameof(origin)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }
            if (specView == null) { throw new ArgumentNullException(nameof(specView)); }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            if (doc.IsFamilyDocument)
            {
                return doc.FamilyCreate.NewFamilyInstance(origin, symbol, specView);
            }
            return doc.Create.NewFamilyInstance(origin, symbol, specView);
        }

        /// <summary>
        /// Create a FamilyInstance from a symbol based on a level and a passed curve in the current document.
        /// Note: This method will create a one-to-one structural instance with the curve provided. 
        /// The curve must reside on the specified level. 
        /// This method corresponds to the "Structural Member - Set by Datum" functionality in Revit.
        /// </summary>
        /// <param name="doc">Current Document</param>
        /// <param name="curve">The line where a man-made instance will be oriented along.</param>
        /// <param name="symbol">The symbol which stands for the new family instance.</param>
        /// <param name="level">Level in host document</param>
        /// <param name="structuralType">the structural structuralType of the new FamilyInstance to be created</param>
        public static FamilyInstance NewFamilyInstance(this Document doc, Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (curve == null) { throw new ArgumentNullException(nameof(curve)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }
            if (level == null) { throw new ArgumentNullException(nameof(level)); }
            // Activation happens before the family-document check, so a family document can still
            // see the symbol activated before this throws.
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            // This overload has no family-document counterpart and always throws there; the
            // exception type is ArgumentNullException even though no argument is null.
            if (doc.IsFamilyDocument) { throw new ArgumentNullException("This Overload Does not support for Family Document"); }
            return doc.Create.NewFamilyInstance(curve, symbol, level, structuralType);
        }

        /// <summary>
        /// Creates a new face-based FamilyInstance in the Revit Platform for project documents, or a family member instance for family documents.
        /// A face-based FamilyInstance is a model that is attached to a face of a host Element.
        /// </summary>
        /// <param name="doc">Current Document</param>
        /// <param name="face">The face of a host element.</param>
        /// <param name="location">The insert point of the instance shall exist on the face.</param>
        /// <param name="referenceDirection">The reference direction shall exist on the face and be perpendicular to its normal at the face location.</param>
        /// <param name="symbol">Symbol describing the type of FamilyInstance to be created.</param>
        /// <returns></returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (face == null) { throw new ArgumentNullException(nameof(face)); }
            if (location == null) { throw new ArgumentNullException(nameof(location)); }
            if (referenceDirection == null) { throw new ArgumentNullException(nameof(referenceDirection)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }
            // The symbol is activated before placement, as in every overload here.
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            if (doc.IsFamilyDocument)
            {
                return doc.FamilyCreate.NewFamilyInstance(face, location, referenceDirection, symbol);
            }
            return doc.Create.NewFamilyInstance(face, location, referenceDirection, symbol);

        }

        /// <summary>
        /// Create a new face-based FamilyInstance by passing in the face reference, insert point and 
        /// the reference direction (must be perpendicular to surface normal at the location point.
        /// </summary>
        /// <param name="reference">Reference to the face where the instance is hosted.</param>
        /// <param name="location">The insert point of the instance shall exist on the face.</param>
        /// <param name="referenceDirection">The reference direction shall be perpendicular to the surface normal at the location point.</param>
        /// <param name="symbol">Symbol describing the type of FamilyInstance to be created.</param>
        public static FamilyInstance NewFamilyInstance(this Document doc, Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (reference == null) { throw new ArgumentNullException(nameof(reference)); }
            if (location == null) { throw new ArgumentNullException(nameof(location)); }
            if (referenceDirection == null) { throw new ArgumentNullException(nameof(referenceDirection)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }
            // The symbol is activated before placement, as in every overload here.
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            if (doc.IsFamilyDocument)
            {
                return doc.FamilyCreate.NewFamilyInstance(reference, location, referenceDirection, symbol);
            }
            return doc.Create.NewFamilyInstance(reference, location, referenceDirection, symbol);

        }
        
        /// <summary>
        /// Create a FamilyInstance from a symbol on a level.
        /// In a family document the level is used as the host of the instance.
        /// </summary>
        /// <param name="doc">Current document</param>
        /// <param name="location">the point where the symbol is to be placed</param>
        /// <param name="symbol">symbol describing the type of FamilyInstance to be created</param>
        /// <param name="level">Level to place input symbol instance to.</param>
        /// <param name="structuralType">the structural structuralType of the new FamilyInstance to be created</param>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (location == null) { throw new ArgumentNullException(nameof(location)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }
            if (level == null) { throw new ArgumentNullException(nameof(level)); }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            // In a family document the level is passed on as the host of the instance.
            if (doc.IsFamilyDocument)
            {
                return doc.FamilyCreate.NewFamilyInstance(location, symbol, level, structuralType);
            }
            return doc.Create.NewFamilyInstance(location, symbol, level, structuralType);

        }

        /// <summary>
        /// Create a FamilyInstance from a symbol on the given host.
        /// </summary>
        /// <param name="doc">Current document</param>
        /// <param name="location">the point where the symbol is to be placed</param>
        /// <param name="symbol">symbol describing the type of FamilyInstance to be created</param>
        /// <param name="host">host</param>
        /// <param name="structuralType">the structural structuralType of the new FamilyInstance to be created</param>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol, Autodesk.Revit.DB.Element host, StructuralType structuralType)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (location == null) { throw new ArgumentNullException(nameof(location)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }
            if (host == null) { throw new ArgumentNullException(nameof(host)); }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            if (doc.IsFamilyDocument)
            {
                return doc.FamilyCreate.NewFamilyInstance(location, symbol, host, structuralType);
            }
            return doc.Create.NewFamilyInstance(location, symbol, host, structuralType);

        }

        /// <summary>
        /// Create a FamilyInstance from a symbol on the given host and level.
        /// This version of this method would work for project document only.
        /// </summary>
        /// <param name="doc">Current document</param>
        /// <param name="location">the point where the symbol is to be placed</param>
        /// <param name="symbol">symbol describing the type of FamilyInstance to be created</param>
        /// <param name="host">host</param>
        /// <param name="level">host level</param>
        /// <param name="structuralType">the structural structuralType of the new FamilyInstance to be created</param>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol, Autodesk.Revit.DB.Element host, Level level, StructuralType structuralType)
        {
            // Only doc, location and symbol are checked here; host and level reach the API
            // unchecked.
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (location == null) { throw new ArgumentNullException(nameof(location)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            // Like the curve-and-level overload, this one works in project documents only and
            // always throws in a family document.
            if (doc.IsFamilyDocument) { throw new ArgumentNullException("This Overload Does not support for Family Document"); }
            return doc.Create.NewFamilyInstance(location,symbol,host,level,structuralType);

        }

        /// <summary>
        /// Create a FamilyInstance from a symbol on the given host, oriented along the given direction.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="location">the point where the symbol is to be placed</param>
        /// <param name="symbol">symbol describing the type of FamilyInstance to be created</param>
        /// <param name="referenceDirection">the direction of the symbol to be created</param>
        /// <param name="host">The host in the current document</param>
        /// <param name="structuralType">the structural structuralType of the new FamilyInstance to be created</param>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol, XYZ referenceDirection, Autodesk.Revit.DB.Element host, StructuralType structuralType)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (location == null) { throw new ArgumentNullException(nameof(location)); }
            if (symbol == null) { throw new ArgumentNullException(nameof(symbol)); }
            if (host == null) { throw new ArgumentNullException(nameof(host)); }
            if (referenceDirection == null) { throw new ArgumentNullException(nameof(referenceDirection)); }
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            if (doc.IsFamilyDocument)
            {
                return doc.FamilyCreate.NewFamilyInstance(location, symbol, referenceDirection, host, structuralType);
            }
            return doc.Create.NewFamilyInstance(location, symbol, referenceDirection, host, structuralType);
        }

        /// <summary>
        /// Get the unique identifier of an Element object
        /// </summary>
        /// <param name="doc">Current document</param>
        /// <param name="elemId">The element id in the current document</param>
        /// <returns>The unique ID if the element object is valid</returns>
        public static string GetUniqueId(this Document doc, ElementId elemId)
        {
            // No null check on doc or elemId is made here, so a null doc throws
            // NullReferenceException.
            Autodesk.Revit.DB.Element elem = doc.GetElement(elemId);
            if(elem != null)
            {
                return elem.UniqueId;
            }
            // An empty string means no element with that id exists in this document.
            return string.Empty;
        }

        /// <summary>
        /// Reverse of GetUniqueId()
        /// </summary>
        /// <param name="doc">Current document</param>
        /// <param name="uniqueId">The unique id</param>
        /// <returns>Returns the element id</returns>
        public static ElementId GetElementId(this Document doc, string uniqueId)
        {
            // Null or empty input returns InvalidElementId without querying the document.
            if (string.IsNullOrEmpty(uniqueId)) return ElementId.InvalidElementId;

            Autodesk.Revit.DB.Element elem = doc.GetElement(uniqueId);
            if(elem != null)
            {
                return elem.Id;
            }
            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// Get an element from document using ObjectId as parameter.
        /// </summary>
        /// <param name="doc">Current document</param>
        /// <param name="objId">The input ObjectId</param>
        /// <returns>The element or null</returns>
        /// <remarks>
        /// WARNING! This function do not check the Objects Validity. Use Document.ContainsObject() for checking it.
        /// </remarks>
        public static Autodesk.Revit.DB.Element GetElement(this Document doc, ObjectId objId)
        {
            // The lookup order is ElementId first, then UniqueId in this document, then UniqueId
            // inside the linked document named by ProjectId.
            if (objId.IsEmpty)
            {
                return null;
            }

            if (objId.ElementId != ElementId.InvalidElementId)
            {
                return doc.GetElement(objId.ElementId);
            }

            // Without a ProjectId the UniqueId is resolved in this document.
            if (string.IsNullOrEmpty(objId.ProjectId))
            {
                return doc.GetElement(objId.UniqueId);
            }

            // ProjectId is treated as the UniqueId of a RevitLinkInstance in this document.
            Autodesk.Revit.DB.Element link = doc.GetElement(objId.ProjectId);
            if (link == null) return null;

            if (!(link is RevitLinkInstance)) { return null; }

            // GetLinkDocument returns null when the link is not loaded, and the lookup then yields
            // null.
            Document ldoc = (link as RevitLinkInstance).GetLinkDocument();
            if (ldoc == null) { return null; }

            Autodesk.Revit.DB.Element elem = ldoc.GetElement(objId.UniqueId);
            if (elem != null) return elem;
            return null;
        }

        /// <summary>
        /// Get central document's ModelPath.
        /// </summary>
        /// <param name="doc">Current Document.</param>
        /// <returns>Found ModelPath or null.</returns>
        public static ModelPath GetWorksharingCentralModelPathSafe(this Document doc)
        {
            // The outcome is null for a non-workshared document, otherwise the central path.
            if (doc.IsWorkshared)
                // throws InvalidOperationException when called from unsaved central model
                return doc.GetWorksharingCentralModelPath();
            else
                return null;
        }

        /// <summary>
        /// Check current document is central or not.
        /// </summary>
        /// <param name="doc">Current Document.</param>
        /// <returns>True - is central; False - is local or non-workshared.</returns>
        public static bool IsCentral(this Document doc)
        {
            // Non-workshared documents are never central, so the path checks below are skipped.
            if (!doc.IsWorkshared) return false;

            var centralPath = doc.GetWorksharingCentralModelPathSafe();
            // PathName is turned into a ModelPath so it can be compared with the central path.
            var modelPath = ModelPathUtils.ConvertUserVisiblePathToModelPath(doc.PathName);

            // An empty central path is taken to mean a central model that has not been saved yet.
            if (centralPath.Empty) return true;    // unsaved central model
            return centralPath.Compare(modelPath) == 0;
        }

        /// <summary>
        /// Check if current document is unsaved central model.
        /// </summary>
        /// <param name="doc">Current Document.</param>
        /// <returns>True - current document is unsaved central model.</returns>
        public static bool IsUnsavedCentralModel(this Document doc)
        {
            if (!doc.IsWorkshared) { return false; }
            // IsLocalModel and IsCentralModel are read as non-public properties through
            // reflection; if either cannot be found the method returns false.
            var localModelPi = doc.GetType().GetProperty("IsLocalModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var centralModelPi = doc.GetType().GetProperty("IsCentralModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            if (localModelPi != null && centralModelPi != null)
            {
                bool isCentral = (bool)centralModelPi.GetValue(doc);
                bool isLocal = (bool)localModelPi.GetValue(doc);

                // A workshared document that is neither central nor local is taken as an unsaved
                // central model.
                return !isCentral && !isLocal;
            }

            return false;
        }

        /// <summary>
        /// Checks if element is available for user to edit.
        /// </summary>
        /// <param name="doc">Current Document.</param>
        /// <param name="elemId">Id of the element to be checked.</param>
        /// <returns>True - user has permission to edit the element.</returns>
        public static bool PermissionToEditElement(this Document doc, ElementId elemId)
        {
            bool editable = false;
            string owner = string.Empty;
            // GetElementEditPermissionInfo always returns true here, so the final return true is
            // reached only if that changes.
            if (GetElementEditPermissionInfo(doc, elemId, out editable, out owner))
            {
                return editable;
            }

            return true;
        }

        /// <summary>
        /// Check if the element has create and edit permission for the current user.
        /// </summary>
        /// <param name="doc">Current Document</param>
        /// <param name="elemId">The element in question.</param>
        /// <returns>True when the permission information was obtained.</returns>
        public static bool GetElementEditPermissionInfo(this Document doc, ElementId elemId, out bool editable, out string owner)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }
            if (elemId == null)
            {
                throw new ArgumentNullException(nameof(elemId));
            }

            editable = false;
            owner = string.Empty;

            // Non-workshared documents count as editable, yet GetCheckoutStatus still runs
            // afterwards and can overwrite owner.
            if (!doc.IsWorkshared)
            {
                editable = true;
            }

            CheckoutStatus cs = WorksharingUtils.GetCheckoutStatus(doc,elemId, out owner);
            // An element is editable when it is not owned by anyone or is owned by the current
            // user; any other status leaves editable false.
            if ((cs == CheckoutStatus.OwnedByCurrentUser) || (cs == CheckoutStatus.NotOwned))
            {
                editable = true;
            }

            return true;
        }

        /// <summary>
        /// Delete all provided elements that are valid and editable by the current user.
        /// </summary>
        /// <param name="doc">Current Document.</param>
        /// <param name="elements">Elements to be deleted.</param>
        /// <exception cref="T:System.ArgumentNullException">Thrown when any one of the parameters are null.</exception>
        /// <returns>Returns the number of elements deleted</returns>
        public static int Delete(this Document doc, List<Autodesk.Revit.DB.Element> elements)
        {
            if (doc == null) { throw new ArgumentNullException(nameof(doc)); }
            if (elements == null) { throw new ArgumentNullException(nameof(elements)); }

            int deleted = 0;
            foreach (Autodesk.Revit.DB.Element e in elements)
            {
                // Invalid elements and elements the user may not edit are skipped silently rather
                // than throwing.
                if (e.IsValidObject && doc.PermissionToEditElement(e.Id))
                {
                    // Delete returns the id of the element plus every dependent element removed
                    // with it, so the count can exceed the list length.
                    ICollection<ElementId> del = doc.Delete(e.Id);
                    List<ElementId> eids = del as List<ElementId>;
                    // The count relies on the returned collection being a List; any other
                    // collection type makes eids null here.
                    deleted += eids.Count;
                }
            }

            return deleted;
        }

        /// <summary>
        /// Get the file name of the current document without its folders.
        /// </summary>
        /// <param name="doc">Current Document.</param>
        /// <returns>File name of the loaded project.</returns>
        public static string FileName(this Document doc)
        {
            // Both '/' separated model paths and device paths are handled; a '/' takes precedence.
            string name = doc.PathName;
            ModelPathUtils.ConvertUserVisiblePathToModelPath(name);
            Int32 slash = name.LastIndexOf('/');
            if (slash != -1)
            {
                name = name.Substring(slash + 1);

            }
            else
            {
                // Path.GetFileName throws ArgumentException on invalid path characters, and the
                // whole path is then returned unchanged.
                try
                {
                    // well, it may be also a device path! and here 
                    // we can use Path.GetFileName()
                    name = System.IO.Path.GetFileName(name);
                }
                catch (ArgumentException) { }

            }
            return name;
        }
    }
}

/*
 * Extension helpers that classify Revit elements, read their category and demolition phase, fetch
 * geometry, override their projection line colour in a view, and reach MEP connectors. CategoryOf
 * feeds ConnectorManager, which uses the category id to choose between MEPCurve and FamilyInstance
 * access. HasSystemClassification builds on ConnectorManager to test the element's physical
 * connectors.
 */
namespace Welvidor.RevitAPI.Element {
    using System;
    using System.Linq;
    using Autodesk.Revit.DB;

    /// <summary>
    /// Element extensions methods.
    /// </summary>
    public static class ElementExtensions {
        /// <summary>
        /// Is element instance?
        /// </summary>
        /// <param name="elem">element</param>
        /// <returns>Is element instance?</returns>
        public static bool IsInstance(this Autodesk.Revit.DB.Element elem) {
            if (elem == null) throw new ArgumentNullException("elem");
            // An element with an assigned type id counts as an instance, and so does one that can
            // take a type. Among typeless elements, only ElementType and Family return false; any
            // other typeless element falls through to true.
            if (!elem.GetTypeId().Equals(ElementId.InvalidElementId)) return true;
            if (elem.CanHaveTypeAssigned()) return true;
            if (elem is ElementType) return false;
            if (elem is Family) return false;
            return true;
        }

        /// <summary>
        /// Category id.
        /// </summary>
        /// <param name="elem">element</param>
        /// <returns>-1 if element has no category.</returns>
        public static int CategoryOf(this Autodesk.Revit.DB.Element elem) {
            if (elem == null) throw new ArgumentNullException("elem");
            var cat = elem.Category;
            // Returns -1 when there is no category or no category id. ConnectorManager compares
            // this integer against fixed ids.
            if (cat == null) return -1;
            var eid = cat.Id;
            if (eid == null) return -1;
            return eid.IntegerValue;
        }

        /// <summary>
        /// Is element demolished?
        /// </summary>
        /// <param name="elem">element</param>
        /// <returns>Is element demolished?</returns>
        public static bool IsDemolished(this Autodesk.Revit.DB.Element elem) {
            if (elem == null) throw new ArgumentNullException("elem");
            var demE = elem.DemolishedPhaseId;
            // Both a null id and InvalidElementId mean no demolition phase is set. Any other id
            // counts as demolished, whatever phase is current in a view.
            if (demE == null) return false;
            if (demE == ElementId.InvalidElementId) return false;
            return true;
        }

        /// <summary>
        /// Set element Override Color. Transaction should be started before.
        /// </summary>
        /// <param name="elem">elem</param>
        /// <param name="c">color</param>
        /// <param name="v">view</param>
        /// <param name="internalTr">use internal transaction or not</param>
        /// <returns>succeeded or not</returns>
        public static Autodesk.Revit.DB.Color SetColor(this Autodesk.Revit.DB.Element elem, Autodesk.Revit.DB.Color c, Autodesk.Revit.DB.View v, bool internalTr = true) {
            // A null colour returns null before any transaction is created, which is the same
            // value the catch block returns on failure.
            if (c == null) return null;
            // The transaction object is created on every call but started only when internalTr is
            // true. With false, the caller must already hold an open transaction for the Set call
            // below.
            using (var tr = new Transaction(elem.Document)) {
                try {
                    OverrideGraphicSettings ogs =
                        v.GetElementOverrides(elem.Id);

                    // Overrides are read before the transaction starts, because only
                    // SetElementOverrides below modifies the document.
                    if (internalTr)
                        tr.Start("Element coloring");

                    // The previous projection line colour is captured before it is overwritten, so
                    // the caller can restore it by passing the returned colour back into SetColor.
                    var originalColor = ogs.ProjectionLineColor;
                    ogs.SetProjectionLineColor(c);
                    v.SetElementOverrides(elem.Id, ogs);

                    if (internalTr)
                        tr.Commit();

                    return originalColor;
                } catch (Exception) {
                    return null;
                }
            }
        }

        /// <summary>
        /// Does element id has valid value.
        /// </summary>
        /// <param name="eid">element id</param>
        /// <returns>element id is valid</returns>
        public static bool IsValidId(this Autodesk.Revit.DB.ElementId eid) {
            if (eid == null) return false;
            if (eid.Equals(ElementId.InvalidElementId)) return false;
            return true;
        }

        /// <summary>
        /// Captures element and returns a matcher that compares UniqueId ordinally. A null or
        /// invalid object on either side yields false instead of throwing, so the predicate can
        /// still be used after elements are deleted.
        /// </summary>
        public static Predicate<Autodesk.Revit.DB.Element> UniqueIdPredicate(this Autodesk.Revit.DB.Element element) {
            return e => {
                if (e == null) return false;
                if (!e.IsValidObject) return false;
                if (!element.IsValidObject) return false;
                return element?.UniqueId?.Equals(e?.UniqueId, StringComparison.Ordinal) == true;
            };
        }

        /// <summary>
        /// When no options are passed, references are computed, fine detail is used and non-visible
        /// objects are included. An Options argument that is passed is used unchanged.
        /// </summary>
        public static Autodesk.Revit.DB.GeometryElement GetGeometry(this Element e, Autodesk.Revit.DB.Options geomOpts = null) {
            var opts = geomOpts ?? new Autodesk.Revit.DB.Options() {
                ComputeReferences = true,
                DetailLevel = Autodesk.Revit.DB.ViewDetailLevel.Fine,
                IncludeNonVisibleObjects = true
            };
            return e.get_Geometry(opts);
        }

        public static ConnectorManager ConnectorManager(this Element e) {
            // Elements in the listed category ids are read as MEPCurve, and all others through
            // FamilyInstance.MEPModel. If the cast fails or MEPModel is null, the result is null.
            if (CategoryOf(e) == -2008044
                || CategoryOf(e) == -2008050
                || CategoryOf(e) == -2008000
                || CategoryOf(e) == -2008020
                || CategoryOf(e) == -2008130
                || CategoryOf(e) == -2008132
                || CategoryOf(e) == -2008039
                ) {
                var mc = (e is MEPCurve ? e as MEPCurve : null);
                return mc?.ConnectorManager;
            } else {
                var mc = (e is FamilyInstance ? e as FamilyInstance : null);
                return mc?.MEPModel?.ConnectorManager;
            }
        }

        public static bool HasSystemClassification(this Autodesk.Revit.DB.Element e, MEPSystemClassification msc) {
            // A null manager is treated as having no connectors, so the result is false. Otherwise
            // only physical connectors are checked, and the method stops at the first one whose
            // classification matches.
            var cm = e.ConnectorManager();
            if (cm == null)
                return false;
            return cm.Connectors.Cast<Connector>()
                .Where(c => c.IsTypeOf(ConnectorType.Physical))
                .Any(c => c.SystemClassification() == msc);
        }
    }
}

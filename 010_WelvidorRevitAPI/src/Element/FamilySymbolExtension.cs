/*
 * Extension helpers that collect all family instances of a symbol across its document, optionally
 * narrowed by edit permission. InstancesPermissionToEdit runs the full Instances collection first
 * and then filters that list.
 */
namespace Welvidor.RevitAPI.Element {
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;

    /// <summary>
    /// FamilySymbol extension methods.
    /// </summary>
    public static class FamilySymbolExtension {
        /// <summary>
        /// Get list of FamilyInstances (instances of FamilySymbol)
        /// from whole document.
        /// </summary>
        /// <param name="symbol">family symbol</param>
        /// <returns>FamilyInstance list</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static List<FamilyInstance> Instances(this FamilySymbol symbol) {
            if (symbol == null) throw new ArgumentNullException("symbol");
            // FamilyInstanceFilter keeps only instances of this symbol's id, so the Cast to
            // FamilyInstance below holds for each collected element. The collector spans the whole
            // document rather than a single view.
            var filter = new FamilyInstanceFilter(symbol.Document, symbol.Id);
            var finstasSel = new Autodesk.Revit.DB.FilteredElementCollector(symbol.Document);
            finstasSel.WherePasses(filter);
            return finstasSel.ToElements().Cast<FamilyInstance>().ToList();
        }

        public static List<FamilyInstance> InstancesPermissionToEdit(this FamilySymbol symbol, bool isEditable) {
            if (symbol == null) throw new ArgumentNullException("symbol");
            // isEditable chooses which side to keep: true returns the instances
            // PermissionToEditElement allows, and false returns the rest. Permission is queried
            // separately for each instance.
            return symbol.Instances()
                .Where(fi => fi.Document.PermissionToEditElement(fi.Id) == isEditable)
                .ToList();
        }

    }
}

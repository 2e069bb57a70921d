using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// Extension methods over a family's types and their placed instances; each one throws
    /// ArgumentNullException for a null family.
    /// </summary>
    public static class FamilyExtension
    {
        /// <summary>
        /// Has the <see cref="Autodesk.Revit.DB.Family"/> one or more family types?
        /// </summary>
        /// <param name="fam">The given <see cref="Autodesk.Revit.DB.Family"/>.</param>
        /// <returns> <see langword="true"/> if the family have symbols, <see langword="false"/> otherwise.</returns>
        public static bool HasSymbols(this Autodesk.Revit.DB.Family fam)
        {
            if (fam == null) throw new ArgumentNullException(nameof(fam));

            var symbolIds = fam.GetFamilySymbolIds();
            return symbolIds != null && symbolIds.Any();
        }

        /// <summary>
        /// Get the first <see cref="Autodesk.Revit.DB.FamilySymbol"/> of this <see cref="Autodesk.Revit.DB.Family"/>
        /// </summary>
        /// <param name="fam">The given <see cref="Autodesk.Revit.DB.Family"/>.</param>
        /// <returns>The first associated <see cref="Autodesk.Revit.DB.FamilySymbol"/> or null if it was not possible to find it.</returns>
        public static FamilySymbol LookupSymbol(this Autodesk.Revit.DB.Family fam)
        {
            if(fam == null) throw new ArgumentNullException(nameof(fam));

            var firstId = fam.GetFamilySymbolIds()?.FirstOrDefault();
            // An empty id list leaves firstId null, and the invalid id marks a missing type; both
            // give null.
            if (firstId == null || firstId == ElementId.InvalidElementId) return null;

            return fam.Document.GetElement(firstId) as FamilySymbol;
        }

        /// <summary>
        /// Get all <see cref="Autodesk.Revit.DB.FamilySymbol"/> of this <see cref="Autodesk.Revit.DB.Family"/>
        /// </summary>
        /// <param name="fam">The given <see cref="Autodesk.Revit.DB.Family"/>.</param>
        /// <returns>All associated <see cref="Autodesk.Revit.DB.FamilySymbol"/> or an empty list if it was not possible to find any <see cref="Autodesk.Revit.DB.FamilySymbol"/>.</returns>
        public static List<FamilySymbol> Symbols(this Autodesk.Revit.DB.Family fam) 
        {
            if (fam == null) throw new ArgumentNullException(nameof(fam));

            // Skips invalid ids and ids whose element is not a FamilySymbol; a null id list yields
            // an empty list, never null.
            return fam.GetFamilySymbolIds()?.
                Where(fsid => fsid != null && fsid != ElementId.InvalidElementId).
                Select(fsid => fam.Document.GetElement(fsid) as FamilySymbol).
                Where(fs => fs != null).ToList() ?? new List<FamilySymbol>();
        }

        /// <summary>
        /// Gathers the instances of every type of the family, in type order; a family with no types
        /// gives an empty list.
        /// </summary>
        public static List<FamilyInstance> Instances(this Autodesk.Revit.DB.Family fam) 
        {
            if (fam == null) throw new ArgumentNullException(nameof(fam));
            var instances = new List<FamilyInstance>();
            var symbols = fam.Symbols();
            if (symbols != null && symbols.Count > 0)
            {
                foreach (var symbol in symbols)
                {
                    var subInstances = symbol.Instances();
                    if (subInstances != null && subInstances.Count > 0)
                    {
                        instances.AddRange(subInstances);
                    }
                }
            }
            return instances;
        }

        /// <summary>
        /// Keeps the types whose edit permission equals isEditable, so false returns the types that
        /// cannot be edited.
        /// </summary>
        public static List<FamilySymbol> SymbolsPermissionToEdit(this Autodesk.Revit.DB.Family fam, bool isEditable)
        {
            if (fam == null) throw new ArgumentNullException(nameof(fam));
            return fam.Symbols().Where(fs => fam.Document.PermissionToEditElement(fs.Id) == isEditable).ToList();
        }

        /// <summary>
        /// Collects, per type, the instances whose edit permission equals isEditable.
        /// </summary>
        public static List<FamilyInstance> InstancesPermissionToEdit(this Autodesk.Revit.DB.Family fam, bool isEditable)
        {
            if (fam == null) throw new ArgumentNullException(nameof(fam));
            var symbols = fam.Symbols();
            var instances = new List<FamilyInstance>();
            if (symbols != null && symbols.Count > 0)
            {
                foreach (var symbol in symbols)
                {
                    var subInstances = symbol.InstancesPermissionToEdit(isEditable);
                    instances.AddRange(subInstances);
                }
            }
            return instances;
        }

        /// <summary>
        /// Returns 0 when the id list is null or empty.
        /// </summary>
        public static int SymbolCount(this Autodesk.Revit.DB.Family fam)
        {
            if (fam == null) throw new ArgumentNullException(nameof(fam));
            var symbols = fam.GetFamilySymbolIds();
            if (symbols != null && symbols.Count > 0)
            {
                return symbols.Count;
            }
            return 0;
        }
    }
}

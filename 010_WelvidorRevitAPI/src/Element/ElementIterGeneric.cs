/*
 * Extension methods on Document that gather elements or element types of a class through
 * FilteredElementCollector and return typed lists. Results can be narrowed by built-in category,
 * type name or family name. Several listing methods build on ElementsCollector, which filters by
 * class only. The name filters then compare names case-insensitively in memory. FetchElement looks
 * up a single element by id and yields null when it is absent or not a T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
namespace Welvidor.RevitAPI.Element
{
    public static class ElementIterGeneric
    {
        /// <summary>
        /// Materialises ElementsCollector for T and hard-casts each result, so the cast relies on
        /// the class filter yielding only T.
        /// </summary>
        public static List<T> Elements<T>(this Document document) where T : Autodesk.Revit.DB.Element
        {
            IList<Autodesk.Revit.DB.Element> fec = document.ElementsCollector<T>().ToElements();
            List<T> final = new List<T>();
            foreach (var item in fec)
            {
                final.Add((T)item);
            }
            return final;
        }
        /// <summary>
        /// Returns a collector over the whole document with only the class filter applied, so
        /// callers can chain more filters before materialising it.
        /// </summary>
        public static FilteredElementCollector ElementsCollector<T>(this Document document) where T : Autodesk.Revit.DB.Element
        {
            FilteredElementCollector fec = new FilteredElementCollector(document);
            return fec.OfClass(typeof(T));
        }
        /// <summary>
        /// Same class-only collection as Elements, but T is constrained to ElementType.
        /// </summary>
        public static List<T> ElementTypes<T>(this Document document) where T : Autodesk.Revit.DB.ElementType
        {
            IList<Autodesk.Revit.DB.Element> fec = document.ElementsCollector<T>().ToElements();
            List<T> final = new List<T>();
            foreach (var item in fec)
            {
                final.Add((T)item);
            }
            return final;
        }
        /// <summary>
        /// Starts from ElementTypesCollector for the category, adds the class filter for T, then
        /// hard-casts each result.
        /// </summary>
        public static List<T> ElementTypes<T>(this Document document, BuiltInCategory category) where T : Autodesk.Revit.DB.ElementType
        {
            IList<Autodesk.Revit.DB.Element> fec = document.ElementTypesCollector(category).OfClass(typeof(T)).ToElements();
            List<T> final = new List<T>();
            foreach (var item in fec)
            {
                final.Add((T)item);
            }
            return final;
        }

        /// <summary>
        /// OfCategory and WherePasses modify the collector in place, so their return values need
        /// not be kept. Cast&lt;T&gt; then throws if any result is not a T.
        /// </summary>
        public static List<T> Elements<T>(this Document document, BuiltInCategory category) where T : Autodesk.Revit.DB.Element
        {
            ElementClassFilter ecf = new ElementClassFilter(typeof(T));
            FilteredElementCollector fec = new FilteredElementCollector(document);
            fec.OfCategory(category);
            fec.WherePasses(ecf);
            return fec.ToElements().Cast<T>().ToList();
        }

        /// <summary>
        /// Same category and class filtering as Elements with a category, with T constrained to
        /// Instance.
        /// </summary>
        public static List<T> Instances<T>(this Document document, BuiltInCategory category) where T : Instance
        {
            ElementClassFilter ecf = new ElementClassFilter(typeof(T));
            FilteredElementCollector fec = new FilteredElementCollector(document);
            fec.OfCategory(category);
            fec.WherePasses(ecf);
            return fec.ToElements().Cast<T>().ToList();
        }

        /// <summary>
        /// Adds ElementIsElementTypeFilter to the class filter, then keeps types whose Name equals
        /// elementTypeName ignoring case. For example, "Type A" matches "type a" but not "Type A "
        /// with a trailing space. The list is empty when nothing matches.
        /// </summary>
        public static List<T> ElementTypes<T>(this Document document, string elementTypeName) where T : Autodesk.Revit.DB.ElementType
        {
            ElementIsElementTypeFilter elemIsElemTypeFilter = new ElementIsElementTypeFilter();
            FilteredElementCollector fec = document.ElementsCollector<T>();
            fec.WherePasses(elemIsElemTypeFilter);
            IList<Autodesk.Revit.DB.Element> fec2 = fec.ToElements();
            List<T> final = new List<T>();
            foreach(Autodesk.Revit.DB.Element elem in fec2)
            {
                T eType = (T)elem;
                if (eType.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    final.Add(eType);
                }
            }
            return final;
        }

        /// <summary>
        /// Reuses the category overload, then applies the same case-insensitive name match, so a
        /// result must pass class, category and name.
        /// </summary>
        public static List<T> ElementTypes<T>(this Document document, BuiltInCategory category, string elementTypeName) where T : Autodesk.Revit.DB.ElementType
        {
            List<T> typeList = document.ElementTypes<T>(category);
            List<T> selectedList = new List<T>();
            foreach (T elType in typeList)
            {
                if (elType.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    selectedList.Add(elType);
                }
            }
            return selectedList;
        }

        /// <summary>
        /// The filter is on FamilySymbol, not T, so symbols in the category that are not a T are
        /// skipped.
        /// </summary>
        public static List<T> FamilySymbols<T>(this Document document, BuiltInCategory category, string familyName) where T : FamilySymbol
        {
            ElementClassFilter elemIsFamSymbolFilter = new ElementClassFilter(typeof(FamilySymbol));
            FilteredElementCollector fec = new FilteredElementCollector(document);
            fec.OfCategory(category);
            fec.WherePasses(elemIsFamSymbolFilter);
            IList<Autodesk.Revit.DB.Element> fec2 = fec.ToElements();
            List<T> final = new List<T>();
            foreach (Autodesk.Revit.DB.Element elem in fec2)
            {
                T es = elem as T;
                // The family name match ignores case, so "Door" and "DOOR" both match, and every
                // matching symbol of that family is returned.
                if (es != null && es.Family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    final.Add(es);
                }
            }
            return final;
        }

        /// <summary>
        /// Find the element from document using ElementId and cast this to specified Type (T)
        /// </summary>
        /// <typeparam name="T">The type to distinguish which kind of element we are interested in.</typeparam>
        public static T FetchElement<T>(this Document document, ElementId elemId) where T: Autodesk.Revit.DB.Element
        {
            // GetElement gives null for an id not in the document, and the as-cast turns a wrong
            // type into null as well. Callers must null-check rather than expect an exception.
            return document.GetElement(elemId) as T;
        }

        /// <summary>
        /// Find the element from document using id as an identifier of this element
        /// </summary>
        /// <typeparam name="T">The type to distinguish which kind of element we are interested in.</typeparam>
        public static T FetchElement<T>(this Document document, int id) where T : Autodesk.Revit.DB.Element
        {
            // Wraps the integer in an ElementId and defers to the id overload, so the same null
            // results apply.
            return document.FetchElement<T>(new ElementId(id));
        }

    }
}

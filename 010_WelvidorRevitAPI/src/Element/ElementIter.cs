using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Welvidor.RevitAPI.Electrical;
using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    ///     Class providing helper methods to iterate Revit Elements in different scenarios
    /// </summary>
    public static class ElementIter
    {
        public static List<ElectricalSystem> ElectricalSystems(this Document document)
        {
            List<Autodesk.Revit.DB.Element> elements =
                document.ElementInstances(BuiltInCategory.OST_ElectricalCircuit, typeof(ElectricalSystem));
            List<ElectricalSystem> electricalSystems = [];
            foreach (Autodesk.Revit.DB.Element item in elements)
            {
                ElectricalSystem c = item as ElectricalSystem;
                // Systems without a circuit number are skipped.
                if ((c != null) && (c.CircuitNumber is not null))
                {
                    electricalSystems.Add(c);
                }
            }

            return electricalSystems;
        }

        public static List<ElectricalSystem> ElectricalSystems(
            this Document document,
            Autodesk.Revit.DB.Element panelElem,
            bool includeInternalCircuits)
        {
            // Only a family instance with an MEP model yields circuits. Any other element gives an
            // empty list rather than an error.
            IEnumerable<ElectricalSystem> elecCktlist =
                panelElem is FamilyInstance { MEPModel: { } model }
                    ? ElectricalUtils.GetAllElectricalSystems(model)
                    : null;
            List<ElectricalSystem> electricalSystems = [];
            if (elecCktlist is not null)
            {
                elecCktlist.ToList().ForEach((ElectricalSystem c) =>
                {
                    // Null entries and circuits without a number are skipped before the category
                    // test.
                    if ((c != null) && (c.CircuitNumber is not null))
                    {
                        if (c.Category.Id.IntegerValue == (int)BuiltInCategory.OST_ElectricalCircuit)
                        {
                            electricalSystems.Add(c);
                        }
                        else if (c.Category.Id.IntegerValue == -2008152)
                        {
                            if (includeInternalCircuits)
                            {
                                electricalSystems.Add(c);
                            }
                        }
                    }
                });
            }

            return electricalSystems;
        }

        /// <summary>
        ///     Builds a list of all the elements that are instances within the model.  This
        ///     list will exclude type elements.
        /// </summary>
        /// <param name="document">
        ///     The Revit document to search within.
        /// </param>
        /// <param name="category">
        ///     The index of the BuiltInCategory to retrieve.
        /// </param>
        /// <returns>
        ///     Returns the list of Revit elements.
        /// </returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document, BuiltInCategory category)
        {
            return document.ElementInstances(category, false);
        }

        /// <summary>
        ///     Builds a list of all the elements that are instances within the model.  This
        ///     list will exclude type elements.
        /// </summary>
        /// <param name="document">
        ///     The Revit document to search within.
        /// </param>
        /// <param name="category">
        ///     The index of the BuiltInCategory to retrieve.
        /// </param>
        /// <param name="allowDirectShapes">
        ///     A value indicating whether to allow direct shapes to be returned.
        /// </param>
        /// <returns>
        ///     Returns the list of Revit elements.
        /// </returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            BuiltInCategory category,
            bool allowDirectShapes)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WhereElementIsNotElementType();
            // The category filter is applied after the type exclusion. Both must pass.
            collector.WherePasses(new ElementCategoryFilter(category));
            if (!allowDirectShapes)
            {
                // The inverted class filter removes DirectShape elements and keeps everything
                // else.
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            return new List<Autodesk.Revit.DB.Element>(collector.ToElements());
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            BuiltInCategory category,
            Type type)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WhereElementIsNotElementType().OfClass(type);
            collector.WherePasses(new ElementCategoryFilter(category));
            return new List<Autodesk.Revit.DB.Element>(collector.ToElements());
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            BuiltInCategory category,
            ElementId viewId)
        {
            return document.ElementInstances(category, viewId, false);
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            BuiltInCategory category,
            ElementId viewId,
            bool allowDirectShapes)
        {
            ElementCategoryFilter categoryFilter = new ElementCategoryFilter(category);
            // This keeps only view-specific elements owned by viewId. Model elements merely
            // visible in the view are not returned.
            ElementOwnerViewFilter viewFilter = new ElementOwnerViewFilter(viewId);
            LogicalAndFilter filter = new LogicalAndFilter(categoryFilter, viewFilter);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WhereElementIsNotElementType();
            collector.WherePasses(filter);
            if (!allowDirectShapes)
            {
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            return new List<Autodesk.Revit.DB.Element>(collector.ToElements());
        }

        /// <summary>
        ///    Builds a list of all the elements that are instances within the model.  This
        ///   list will exclude type elements.
        /// </summary>
        /// <param name="document">
        ///   The Revit document to search within.
        /// </param>
        /// <param name="categories">
        ///   A list of the indices of the BuiltInCategory to retrieve.
        /// </param>
        /// <returns>
        ///   Returns the list of Revit elements.
        /// </returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            List<BuiltInCategory> categories)
        {
            return document.ElementInstances(categories, false);
        }

        /// <summary>
        ///    Builds a list of all the elements that are instances within the model.  This
        ///   list will exclude type elements.
        /// </summary>
        /// <param name="document">
        ///   The Revit document to search within.
        /// </param>
        /// <param name="categories">
        ///   A list of the indices of the BuiltInCategory to retrieve.
        /// </param>
        /// <param name="allowDirectShapes">
        ///  A value indicating whether to allow direct shapes to be returned.
        /// </param>
        /// <returns>
        ///  Returns the list of Revit elements.
        /// </returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            List<BuiltInCategory> categories,
            bool allowDirectShapes)
        {
            List<ElementFilter> filters = new List<ElementFilter>();
            // The categories are ORed, so an element in any of them matches.
            for (int i = 0; i < categories.Count; i++)
            {
                ElementCategoryFilter characterFilter = new ElementCategoryFilter(categories[i]);
                filters.Add(characterFilter);
            }

            LogicalOrFilter filterRule = new LogicalOrFilter(filters);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WhereElementIsNotElementType();
            collector.WherePasses(filterRule);
            if (!allowDirectShapes)
            {
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            return new List<Autodesk.Revit.DB.Element>(collector.ToElements());

        }

        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            List<BuiltInCategory> categories,
            ElementId viewId)
        {
            return document.ElementInstances(categories, viewId, false);
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            List<BuiltInCategory> categories,
            ElementId viewId,
            bool allowDirectShapes)
        {
            List<ElementFilter> filters = [];
            for (int i = 0; i < categories.Count; i++)
            {
                ElementCategoryFilter characterFilter = new ElementCategoryFilter(categories[i]);
                filters.Add(characterFilter);
            }

            LogicalOrFilter filter = new LogicalOrFilter(filters);
            // Passing the view id limits results to elements visible in that view, unlike an
            // owner-view filter.
            FilteredElementCollector collector = new FilteredElementCollector(document, viewId);
            collector.WhereElementIsNotElementType();
            collector.WherePasses(filter);
            if (!allowDirectShapes)
            {
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            return new List<Autodesk.Revit.DB.Element>(collector.ToElements());
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            ElementId viewId,
            List<Type> typeFilter)
        {
            List<ElementFilter> filters = [];
            for (int index = 0; index < typeFilter.Count; ++index)
            {
                filters.Add(new ElementClassFilter(typeFilter[index]));
            }

            LogicalOrFilter filter = new LogicalOrFilter(filters);
            // The classes are ORed, so an element of any listed type is returned.
            FilteredElementCollector collector = new FilteredElementCollector(document, viewId);
            collector.WhereElementIsNotElementType();
            collector.WherePasses(filter);
            return new List<Autodesk.Revit.DB.Element>(collector.ToElements());
        }

        /// <summary>
        ///     Builds a list of all the elements that are instances within the model.  This
        ///     list will exclude type elements.
        /// </summary>
        /// <param name="document">
        ///     The Revit document to search within.
        /// </param>
        /// <param name="viewId">
        ///     The id of the view to collector elements in.
        /// </param>
        /// <returns>
        ///     Returns the list of Revit elements.
        /// </returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document, ElementId viewId)
        {
            return document.ElementInstances(viewId, false);
        }

        /// <summary>
        ///     Builds a list of all the elements that are instances within the model.  This
        ///     list will exclude type elements.
        /// </summary>
        /// <param name="document">
        ///     The Revit document to search within.
        /// </param>
        /// <param name="viewId">
        ///     The id of the view to collector elements in.
        /// </param>
        /// <param name="allowDirectShapes">
        ///     A value indicating whether to allow direct shapes to be returned.
        /// </param>
        /// <returns>
        ///     Returns the list of Revit elements.
        /// </returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            ElementId viewId,
            bool allowDirectShapes)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document, viewId);
            collector.WhereElementIsNotElementType();
            if (!allowDirectShapes)
            {
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            return new List<Autodesk.Revit.DB.Element>(collector.ToElements());
        }

        /// <summary>
        ///     Builds a list of all the elements that are instances within the model.  This
        ///     list will exclude type elements.
        /// </summary>
        /// <param name="document">
        ///     The Revit document to search within.
        /// </param>
        /// <param name="category">
        ///     The index of the BuiltInCategory to retrieve.
        /// </param>
        /// <param name="ownerViewId">
        ///     The id of the view to collector elements in.
        /// </param>
        /// <returns>
        ///     Returns the list of Revit elements.
        /// </returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesOwnedByView(
            this Document document,
            BuiltInCategory category,
            ElementId ownerViewId)
        {
            List<Autodesk.Revit.DB.Element> elms = document.ElementInstances(category);
            // Ids are compared by integer value because ElementId is a reference type. Model
            // elements have an invalid owner view and never match a real view id.
            return elms.Where(elem => elem.OwnerViewId.IntegerValue == ownerViewId.IntegerValue).ToList();
        }

        /// <summary>
        ///     Builds a list of all the elements that are instances within the model.  This
        ///     list will exclude type elements.
        /// </summary>
        /// <param name="document">
        ///     The Revit document to search within.
        /// </param>
        /// <param name="categories">
        ///     A list of the indices of the BuiltInCategory to retrieve.
        /// </param>
        /// <param name="ownerViewId">
        ///     The id of the view owning the elements.
        /// </param>
        /// <returns>
        ///     Returns the list of Revit elements.
        /// </returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesOwnedByView(
            this Document document,
            List<BuiltInCategory> categories,
            ElementId ownerViewId)
        {
            List<Autodesk.Revit.DB.Element> elms = document.ElementInstances(categories);
            // Only elements owned by ownerViewId are kept, compared by integer value.
            return elms.Where(elem => elem.OwnerViewId.IntegerValue == ownerViewId.IntegerValue).ToList();
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WhereElementIsNotElementType();
            return [.. collector.ToElements()];
        }

        /// <summary>
        ///     Builds a list of all the elements whose bounding box contains the given point.
        /// </summary>
        /// <param name="document">
        ///     The Revit document to search within.
        /// </param>
        /// <param name="point">
        ///     An XYZ indicating the target point for the hit test.
        /// </param>
        /// <returns>
        ///     Returns the list of Revit elements.
        /// </returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document, XYZ point)
        {
            // Element types are not excluded here, and DirectShapes are not removed.
            BoundingBoxContainsPointFilter filter = new BoundingBoxContainsPointFilter(point);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(filter);
            return [.. collector.ToElements()];
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            XYZ point,
            bool allowDirectShapes)
        {
            // Matches any element whose bounding box contains the point. Unlike the other
            // overloads, element types are not excluded.
            BoundingBoxContainsPointFilter filter = new BoundingBoxContainsPointFilter(point);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(filter);
            if (!allowDirectShapes)
            {
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            return [.. collector.ToElements()];
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            ElementType elemType)
        {
            // Only family instances and host objects are gathered, since those carry a type id
            // that can be matched against elemType.
            LogicalOrFilter hostFilter = new LogicalOrFilter(
            [
                new ElementClassFilter(typeof(FamilyInstance)),
                new ElementClassFilter(typeof(HostObject))
            ]);
            LogicalAndFilter categoryFilter = new LogicalAndFilter(
                new ElementCategoryFilter(elemType.Category.Id),
                hostFilter);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(categoryFilter);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<Autodesk.Revit.DB.Element> results =
            [
                .. elements.Select(
                    e =>
                        new
                        {
                            Element = e,
                            ElementTypeId = e.GetTypeId()
                        })
                    .Where(x =>
                        x.ElementTypeId != null &&
                        x.ElementTypeId.IntegerValue == elemType.Id.IntegerValue)
                    .Select(x =>
                        x.Element)
            ];
            return results;
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstances(
            this Document document,
            ElementType elemType,
            ElementId viewId)
        {
            LogicalOrFilter hostFilter = new LogicalOrFilter([
                        new ElementClassFilter(typeof(FamilyInstance)),
                        new ElementClassFilter(typeof(HostObject))
                    ]);

            LogicalAndFilter categoryFilter = new LogicalAndFilter(
                new ElementCategoryFilter(elemType.Category.Id),
                hostFilter);

            // Same as the model-wide version, but limited to elements visible in viewId.
            FilteredElementCollector collector = new FilteredElementCollector(document, viewId);
            collector.WherePasses(categoryFilter);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<Autodesk.Revit.DB.Element> results =
                [.. elements.Select(
                    e =>
                        new
                        {
                            Element = e,
                            ElementTypeId = e.GetTypeId()
                        })
                    .Where(x =>
                        x.ElementTypeId != null &&
                        x.ElementTypeId.IntegerValue == elemType.Id.IntegerValue)
                    .Select(x =>
                        x.Element)];
            return results;
        }

        /// <summary>
        ///     Collects elements of a given <see cref="BuiltInCategory" /> within the defined search cylinder
        ///     <para>
        ///         The method works by first getting a list of elements whose bounding boxes intersect with the
        ///         bounding box of the specified search cylinder. During the second pass the solid of the search
        ///         cylinder represented by the supplied <see cref="Cylinder" /> is then used as an intersection
        ///         test against this reduced set.
        ///     </para>
        /// </summary>
        /// <param name="document">The Revit <see cref="Document" /> object representing the active view in Revit.</param>
        /// <param name="cylinder">A <see cref="Cylinder" /> specifying the outer limits of the search area.</param>
        /// <param name="category">
        ///     The <see cref="BuiltInCategory" /> of elements that will be collected.
        /// </param>
        /// <returns>A collection of element instances found within the specified cylinder.</returns>
        /// <exception cref="ArgumentNullException">
        ///     Thrown when the active Revit <see cref="Document" /> is <see langword="null" />.
        /// </exception>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesInSearchCircle(
            this Document document,
            Cylinder cylinder,
            BuiltInCategory category)
        {
            return document.ElementInstancesInSearchCircle(cylinder, category, false);
        }

        /// <summary>
        ///     Collects elements of a given <see cref="BuiltInCategory" /> within the defined search cylinder
        ///     <para>
        ///         The method works by first getting a list of elements whose bounding boxes intersect with the
        ///         bounding box of the specified search cylinder. During the second pass the solid of the search
        ///         cylinder represented by the supplied <see cref="Cylinder" /> is then used as an intersection
        ///         test against this reduced set.
        ///     </para>
        /// </summary>
        /// <param name="document">The Revit <see cref="Document" /> object representing the active view in Revit.</param>
        /// <param name="cylinder">A <see cref="Cylinder" /> specifying the outer limits of the search area.</param>
        /// <param name="category">
        ///     The <see cref="BuiltInCategory" /> of elements that will be collected.
        /// </param>
        /// <param name="allowDirectShapes">
        ///     A value indicating whether to allow direct shapes to be returned.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     Thrown when the active Revit <see cref="Document" /> is <see langword="null" />.
        /// </exception>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesInSearchCircle(
            this Document document,
            Cylinder cylinder,
            BuiltInCategory category,
            bool allowDirectShapes)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            List<Autodesk.Revit.DB.Element> results = [];
            List<Autodesk.Revit.DB.Element> filterList = [];
            Outline outline = cylinder.CreateOutline(document);
            // A missing outline or solid yields an empty list, not an exception.
            if (outline is null)
            {
                return results;
            }

            // First pass: a cheap bounding-box test against the cylinder's outline.
            filterList = document.ElementInstancesIntersecting(outline, category, allowDirectShapes);
            // With no candidate the empty bounding-box result is returned as is. Any candidate
            // is tested against the cylinder solid.
            if (filterList.Count == 0)
            {
                return filterList;
            }

            List<ElementId> elemIdFilter = filterList.Select(elem => elem.Id).ToList();
            Solid searchCylinder = cylinder.CreateSolid(document);
            if (searchCylinder == null)
            {
                return results;
            }

            // The second pass is limited to the ids that passed the bounding-box pass, which keeps
            // the costlier solid intersection test to that reduced set.
            FilteredElementCollector elemCollector = new FilteredElementCollector(document, elemIdFilter);
            // INVALID means no category restriction, matching the bounding-box pass.
            if (category == BuiltInCategory.INVALID)
            {
                elemCollector.WherePasses(new ElementIntersectsSolidFilter(searchCylinder));
            }
            else
            {
                elemCollector.OfCategory(category).WherePasses(new ElementIntersectsSolidFilter(searchCylinder));
            }

            results.AddRange(elemCollector.ToElements());
            return results;
        }

        /// <summary>
        ///     Collects elements of a given <see cref="BuiltInCategory" /> within the defined search cylinder
        ///     <para>
        ///         The method works by first getting a list of elements whose bounding boxes intersect with the
        ///         bounding box of the specified search cylinder. During the second pass the solid of the search
        ///         cylinder represented by the supplied <see cref="Cylinder" /> is then used as an intersection
        ///         test against this reduced set.
        ///     </para>
        /// </summary>
        /// <param name="document">The Revit <see cref="Document" /> object representing the active view in Revit.</param>
        /// <param name="view">The Revit <see cref="View" /> object whose elements are being surveyed.</param>
        /// <param name="cylinder">A <see cref="Cylinder" /> specifying the outer limits of the search area.</param>
        /// <param name="categories">
        ///     A list of <see cref="BuiltInCategory" /> specifying the categories of elements that will be
        ///     collected.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     Thrown when the active Revit <see cref="Document" /> is <see langword="null" />.
        /// </exception>
        /// <returns>A collection of element instances found within the specified cylinder.</returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesInSearchCircle(
            this Document document,
            Autodesk.Revit.DB.View view,
            Cylinder cylinder,
            List<BuiltInCategory> categories)
        {
            return document.ElementInstancesInSearchCircle(view, cylinder, categories, false);
        }

        /// <summary>
        ///     Collects elements of a given <see cref="BuiltInCategory" /> within the defined search cylinder
        ///     <para>
        ///         The method works by first getting a list of elements whose bounding boxes intersect with the
        ///         bounding box of the specified search cylinder. During the second pass the solid of the search
        ///         cylinder represented by the supplied <see cref="Cylinder" /> is then used as an intersection
        ///         test against this reduced set.
        ///     </para>
        /// </summary>
        /// <param name="document">The Revit <see cref="Document" /> object representing the active view in Revit.</param>
        /// <param name="view">The Revit <see cref="View" /> object whose elements are being surveyed.</param>
        /// <param name="cylinder">A <see cref="Cylinder" /> specifying the outer limits of the search area.</param>
        /// <param name="categories">
        ///     A list of <see cref="BuiltInCategory" /> specifying the categories of elements that will be
        ///     collected.
        /// </param>
        /// <param name="allowDirectShapes">
        ///     A value indicating whether to allow direct shapes to be returned.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     Thrown when the active Revit <see cref="Document" /> is <see langword="null" />.
        /// </exception>
        /// <returns>A collection of element instances found within the specified cylinder.</returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesInSearchCircle(
            this Document document,
            Autodesk.Revit.DB.View view,
            Cylinder cylinder,
            List<BuiltInCategory> categories,
            bool allowDirectShapes)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            List<Autodesk.Revit.DB.Element> results = [];
            List<Autodesk.Revit.DB.Element> filterList = [];
            Outline outline = cylinder.CreateOutline(document);
            if (outline is null)
            {
                return results;
            }

            // First pass within the given view, restricted to the categories.
            filterList = document.ElementInstancesIntersecting(view, outline, categories, allowDirectShapes);
            // No candidate is returned as is; any candidate is tested against the cylinder solid.
            if (filterList.Count == 0)
            {
                return filterList;
            }

            List<ElementId> elemIdFilter = filterList.Select(elem => elem.Id).ToList();
            Solid searchCylinder = cylinder.CreateSolid(document);
            if (searchCylinder == null)
            {
                return results;
            }

            List<ElementFilter> filters = [];
            for (int i = 0; i < categories.Count; i++)
            {
                ElementCategoryFilter characterFilter = new ElementCategoryFilter(categories[i]);
                filters.Add(characterFilter);
            }

            LogicalOrFilter orFilter = new LogicalOrFilter(filters);
            // The category OR is applied again together with the solid intersection, so both
            // conditions must hold.
            LogicalAndFilter filter = new LogicalAndFilter(orFilter, new ElementIntersectsSolidFilter(searchCylinder));
            FilteredElementCollector elemCollector = new FilteredElementCollector(document, elemIdFilter);
            // The collector built from an id list still gets the element-type exclusion here.
            elemCollector.WhereElementIsNotElementType();
            elemCollector.WherePasses(filter);
            results.AddRange(elemCollector.ToElements());
            return results;
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(
            this Document document,
            BoundingBoxXYZ bb,
            BuiltInCategory category)
        {
            return document.ElementInstancesIntersecting(bb, category, false);
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(
            this Document document,
            BoundingBoxXYZ bb,
            BuiltInCategory category,
            bool allowDirectShapes)
        {
            BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(new Outline(bb.Min, bb.Max));
            FilteredElementCollector collector = new FilteredElementCollector(document);
            // INVALID skips the category restriction and tests every element by bounding box.
            if (category != BuiltInCategory.INVALID)
            {
                collector.OfCategory(category).WherePasses(bbFilter);
            }
            else
            {
                collector.WherePasses(bbFilter);
            }

            if (!allowDirectShapes)
            {
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            List<Autodesk.Revit.DB.Element> filterList = [];
            filterList.AddRange(collector.ToElements());
            return filterList;
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(
            this Document document,
            Autodesk.Revit.DB.View view,
            BoundingBoxXYZ bb,
            BuiltInCategory category)
        {
            return document.ElementInstancesIntersecting(view, bb, category, false);
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(
            this Document document,
            Autodesk.Revit.DB.View view,
            BoundingBoxXYZ bb,
            BuiltInCategory category,
            bool allowDirectShapes)
        {
            BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(new Outline(bb.Min, bb.Max));
            FilteredElementCollector collector = new FilteredElementCollector(document, view.Id);
            // INVALID means any category, limited to elements visible in the view.
            if (category != BuiltInCategory.INVALID)
            {
                collector.OfCategory(category).WherePasses(bbFilter);
            }
            else
            {
                collector.WherePasses(bbFilter);
            }

            if (!allowDirectShapes)
            {
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            List<Autodesk.Revit.DB.Element> filterList = [];
            filterList.AddRange(collector.ToElements());
            return filterList;
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(
            this Document document,
            Outline outline,
            BuiltInCategory category)
        {
            return document.ElementInstancesIntersecting(outline, category, false);
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(
            this Document document,
            Outline outline,
            BuiltInCategory category,
            bool allowDirectShapes)
        {
            List<Autodesk.Revit.DB.Element> results = [];
            // An empty outline returns an empty list without querying the document.
            if (outline.IsEmpty)
            {
                return results;
            }

            BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(outline);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            // INVALID means any category.
            if (category != BuiltInCategory.INVALID)
            {
                collector.OfCategory(category).WherePasses(bbFilter);
            }
            else
            {
                collector.WherePasses(bbFilter);
            }

            if (!allowDirectShapes)
            {
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            results.AddRange(collector.ToElements());
            return results;
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(
            this Document document,
            Autodesk.Revit.DB.View view,
            Outline outline,
            List<BuiltInCategory> categories)
        {
            return document.ElementInstancesIntersecting(view, outline, categories, false);
        }

        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(
            this Document document,
            Autodesk.Revit.DB.View view,
            Outline outline,
            List<BuiltInCategory> categories,
            bool allowDirectShapes)
        {
            List<Autodesk.Revit.DB.Element> results = [];
            // An empty outline returns an empty list.
            if (outline.IsEmpty)
            {
                return results;
            }

            BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(outline);
            // The multicategory filter and the bounding box must both pass.
            LogicalAndFilter filter = new LogicalAndFilter(new ElementMulticategoryFilter(categories), bbFilter);
            FilteredElementCollector collector = new FilteredElementCollector(document, view.Id);
            collector.WhereElementIsNotElementType().WherePasses(filter);
            if (!allowDirectShapes)
            {
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            results.AddRange(collector.ToElements());
            return results;
        }

        /// <summary>
        ///     Collects elements of a given <see cref="BuiltInCategory" /> within the proximity of a
        ///     spatial element, or free-standing <see cref="CurveArray" />
        /// </summary>
        /// <param name="document">The Revit <see cref="Document" /> object representing the active view in Revit.</param>
        /// <param name="curveArray">The <see cref="CurveArray" /> to search around.</param>
        /// <param name="category">
        ///     The <see cref="BuiltInCategory" /> of elements that will be collected.
        /// </param>
        /// <param name="viewId">
        ///     The unique ID of the <see cref="View" /> object mapping the curve array and elements parsed.
        /// </param>
        /// <returns>A collection of element instances found around the specified curve array.</returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(
            this Document document,
            CurveArray curveArray,
            BuiltInCategory category,
            ElementId viewId)
        {
            List<Autodesk.Revit.DB.Element> elements = document.ElementInstances(category, viewId);
            // Only elements with a curve location can be tested. Point-located elements are
            // dropped.
            return [.. elements.Where(element => element.Location is LocationCurve)
                .Where(element => curveArray.IsIntersecting(element.Location as LocationCurve))];
        }

        /// <summary>
        ///     Collects elements of a given <see cref="BuiltInCategory" /> within the proximity of a
        ///     spatial element, or free-standing <see cref="CurveArray" />
        /// </summary>
        /// <param name="document">The Revit <see cref="Document" /> object representing the active view in Revit.</param>
        /// <param name="curveArray">The <see cref="CurveArray" /> to search around.</param>
        /// <param name="category">
        ///     The <see cref="BuiltInCategory" /> of elements that will be collected.
        /// </param>
        /// <param name="view">
        ///     The <see cref="View" /> object mapping the curve array and elements parsed.
        /// </param>
        /// <param name="bb">
        ///     The <see cref="BoundingBoxXYZ" /> object defining the search area within <paramref name="view" />.
        /// </param>
        /// <returns>A collection of element instances found around the specified curve array.</returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(
            this Document document,
            CurveArray curveArray,
            BuiltInCategory category,
            Autodesk.Revit.DB.View view,
            BoundingBoxXYZ bb)
        {
            List<Autodesk.Revit.DB.Element> elements = document.ElementInstancesIntersecting(view, bb, category);
            // Candidates come from the view and bounding box first, then are checked against the
            // curve array.
            return [.. elements.Where(element => element.Location is LocationCurve)
                .Where(element => curveArray.IsIntersecting(element.Location as LocationCurve))];
        }

        /// <summary>
        ///     Searches the project model for elements of particular categories, and builds them
        ///     into a dictionary where the keys are the ElementIds of host objects,
        ///     and the values List(Of Element) those that are hosted.
        ///     Hosted elements having host categories other than that specified in hostCategory
        ///     are not returned in the results.
        /// </summary>
        /// <param name="document">
        ///     The Revit document being operated on.
        /// </param>
        /// <param name="hostCategory">
        ///     The index of the host element category used to select host elements.
        /// </param>
        /// <param name="hostedCategories">
        ///     The index of the category for the elements being hosted to search for.
        /// </param>
        /// <returns>
        ///     Returns a dictionary mapping host element ids to their hosted elements.
        /// </returns>
        public static Dictionary<ElementId, List<Autodesk.Revit.DB.Element>> HostedElementInstances(
            Document document,
            BuiltInCategory hostCategory,
            List<BuiltInCategory> hostedCategories)
        {
            Dictionary<ElementId, List<Autodesk.Revit.DB.Element>> results = [];
            List<Autodesk.Revit.DB.Element> hostedElements = document.ElementInstances(hostedCategories);
            foreach (Autodesk.Revit.DB.Element element in hostedElements)
            {
                if (element is FamilyInstance familyInstance && (familyInstance.Host != null))
                {
                    // A hosted element whose host has a different category is left out of the
                    // results entirely.
                    if (familyInstance.Host.Category.Id.IntegerValue == (int)hostCategory)
                    {
                        // The first hosted element for a host creates the entry, and later ones
                        // append to the same list.
                        if (results.TryGetValue(familyInstance.Host.Id, out List<Autodesk.Revit.DB.Element> doors))
                        {
                            doors.Add(element); // just update the entry
                            results[familyInstance.Host.Id] = doors;
                        }
                        else // Key not in results so add a new entry containing the Key and List with
                             // 1st entry
                        {
                            doors = [element];
                            results.Add(familyInstance.Host.Id, doors);
                        }
                    }
                }
            }

            return results;
        }

        public static List<Autodesk.Revit.DB.Element> Elements(this Document document, BuiltInCategory category)
        {
            return document.Elements(category, false);
        }

        public static List<Autodesk.Revit.DB.Element> Elements(
            this Document document,
            BuiltInCategory category,
            bool allowDirectShapes)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.OfCategory(category);
            if (!allowDirectShapes)
            {
                collector.WherePasses(new ElementClassFilter(typeof(DirectShape), true));
            }

            return new List<Autodesk.Revit.DB.Element>(collector.ToElements());
        }

        public static List<Autodesk.Revit.DB.Element> Elements(this Document document, Type type)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WhereElementIsNotElementType().OfClass(type);
            return new List<Autodesk.Revit.DB.Element>(collector.ToElements());
        }

        public static List<ElementType> ElementTypes(this Document document, string elementTypeName)
        {
            ElementIsElementTypeFilter typeFilter = new ElementIsElementTypeFilter();
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(typeFilter);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<ElementType> types = [];
            // Every collected item is an element type because of the type filter, so the loop cast
            // holds.
            foreach (ElementType item in elements)
            {
                // Names are matched ignoring case, across all categories and classes.
                if (item.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    types.Add(item);
                }
            }

            return types;
        }

        public static List<ElementType> ElementTypes(this Document document, BuiltInCategory category)
        {
            IList<Autodesk.Revit.DB.Element> elements = ElementTypesCollector(document, category).ToElements();
            List<ElementType> resultTypes = [];
            foreach (Autodesk.Revit.DB.Element element in elements)
            {
                // The collector only yields element types, so the cast holds.
                resultTypes.Add((ElementType)element);
            }

            return resultTypes;
        }

        public static List<ElementType> ElementTypes(
            this Document document,
            List<BuiltInCategory> categories)
        {
            List<ElementFilter> filters = [];
            for (int i = 0; i < categories.Count; i++)
            {
                ElementCategoryFilter characterFilter = new ElementCategoryFilter(categories[i]);
                filters.Add(characterFilter);
            }

            LogicalOrFilter filterRule = new LogicalOrFilter(filters);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WhereElementIsElementType();
            collector.WherePasses(filterRule);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<ElementType> resultTypes = [];
            foreach (Autodesk.Revit.DB.Element element in elements)
            {
                resultTypes.Add((ElementType)element);
            }

            return resultTypes;
        }

        public static List<ElementType> ElementTypes(this Document document, Type type)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WhereElementIsElementType().OfClass(type);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<ElementType> resultTypes = [];
            foreach (Autodesk.Revit.DB.Element element in elements)
            {
                resultTypes.Add((ElementType)element);
            }

            return resultTypes;
        }

        public static List<ElementType> ElementTypes(
            this Document document,
            Type type,
            string elementTypeName)
        {
            List<ElementType> elementTypes = document.ElementTypes(type);
            List<ElementType> elementTypesNamed = [];
            foreach (ElementType item in elementTypes)
            {
                // The name match ignores case.
                if (item.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    elementTypesNamed.Add(item);
                }
            }

            return elementTypesNamed;
        }

        public static List<ElementType> ElementTypes(
            this Document document,
            BuiltInCategory category,
            string elementTypeName)
        {
            List<ElementType> elementTypes = document.ElementTypes(category);
            List<ElementType> elementTypesNamed = [];
            foreach (ElementType item in elementTypes)
            {
                if (item.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    elementTypesNamed.Add(item);
                }
            }

            return elementTypesNamed;
        }

        /// <summary>
        ///    Builds a collector of all the element types within the model of the given category.
        /// </summary>
        /// <param name="document">
        ///   The Revit document to search within.
        /// </param>
        /// <param name="category">
        ///   The index of the BuiltInCategory to retrieve.
        /// </param>
        /// <returns>
        ///   An Autodesk.Revit.DB.FilteredElementCollector with all 'ElementTypes' of that specific category.
        /// </returns>
        public static FilteredElementCollector ElementTypesCollector(
            this Document document,
            BuiltInCategory category)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WhereElementIsElementType().WherePasses(new ElementCategoryFilter(category));
            return collector;
        }

        public static FamilySymbol FamilySymbol(
            this Document document,
            BuiltInCategory category,
            string familyName,
            string elementTypeName)
        {
            ElementCategoryFilter characterFilter = new ElementCategoryFilter(category);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(FamilySymbol));
            LogicalAndFilter filterRule = new LogicalAndFilter(characterFilter, classFilter);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(filterRule);
            foreach (FamilySymbol item in collector.ToElements())
            {
                // Both the type name and the family name are matched ignoring case. The first
                // match wins and null means none.
                if (item.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase)
                    && item.Family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }

            return null;
        }

        public static FamilySymbol FamilySymbol(
            this Document document,
            string familyName,
            string elementTypeName)
        {
            ElementClassFilter classFilter = new ElementClassFilter(typeof(FamilySymbol));
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(classFilter);
            foreach (FamilySymbol item in collector.ToElements())
            {
                // This searches all categories. The first symbol matching both names ignoring case
                // is returned.
                if (item.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase)
                    && item.Family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }

            return null;
        }

        public static List<FamilySymbol> FamilySymbols(
            this Document document,
            BuiltInCategory category,
            ElementId familyId)
        {
            ElementCategoryFilter catFilter = new ElementCategoryFilter(category);
            FamilySymbolFilter famFilter = new FamilySymbolFilter(familyId);
            LogicalAndFilter filters = new LogicalAndFilter(catFilter, famFilter);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(filters);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<FamilySymbol> symbols = [];
            // The symbol filter yields only family symbols of familyId, so the cast holds.
            foreach (FamilySymbol symbol in elements)
            {
                symbols.Add(symbol);
            }

            return symbols;
        }

        public static Family Family(
            this Document document,
            BuiltInCategory category,
            string familyName)
        {
            List<Family> families = document.Families(category);
            foreach (Family fam in families)
            {
                // The first family whose name matches ignoring case wins. Null means none.
                if (fam.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    return fam;
                }
            }

            return null;
        }

        public static Family Family(this Document document, string familyName)
        {
            ElementClassFilter classFilter = new ElementClassFilter(typeof(Family));
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(classFilter);
            foreach (Autodesk.Revit.DB.Element elem in collector.ToElements())
            {
                // The first match ignoring case is returned, or null.
                if (elem.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    return elem as Family;
                }
            }

            return null;
        }

        public static List<Family> Families(this Document document, BuiltInCategory category)
        {
            // Families are found through their symbols, since a Family element has no useful
            // category of its own here.
            List<FamilySymbol> elementTypes = ElementIterGeneric.ElementTypes<FamilySymbol>(document, category);
            Dictionary<string, Family> resultDictionary = [];
            foreach (FamilySymbol element in elementTypes)
            {
                // Deduplicated by family name, so two families sharing a name keep only the first.
                if ((element != null) && !resultDictionary.ContainsKey(element.Family.Name))
                {
                    resultDictionary.Add(element.Family.Name, element.Family);
                }
            }

            return [.. resultDictionary.Values];
        }

        public static List<Family> Families(this Document document, string familyName)
        {
            ElementClassFilter classFilter = new ElementClassFilter(typeof(Family));
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(classFilter);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<Family> results = [];
            foreach (Autodesk.Revit.DB.Element item in elements)
            {
                // All families whose name matches ignoring case are returned.
                if (item.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    Family fam = item as Family;
                    results.Add(fam);
                }
            }

            return results;
        }

        public static List<FamilyInstance> FamilyInstances(
            this Document document,
            BuiltInCategory category,
            string familyName)
        {
            ElementCategoryFilter characterFilter = new ElementCategoryFilter(category);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(FamilyInstance));
            LogicalAndFilter filterRule = new LogicalAndFilter(characterFilter, classFilter);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(filterRule);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<FamilyInstance> results = [];
            foreach (FamilyInstance item in elements)
            {
                // Matched on the family name ignoring case. Type names are not checked.
                if (item.Symbol.Family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    results.Add(item);
                }
            }

            return results;
        }

        public static List<FamilyInstance> FamilyInstances(this Document document, ElementId viewId, MEPSystem system)
        {
            List<Autodesk.Revit.DB.Element> elems = system.ElementList();
            List<Autodesk.Revit.DB.Element> elements = document.ElementInstances(viewId, [typeof(FamilyInstance)]);
            // Ids of family instances visible in the view. A system member is kept only if it
            // appears here.
            List<int> elemsId = elements.Select(elem => elem.Id.IntegerValue).ToList();
            List<FamilyInstance> usedElems = [];
            foreach (Autodesk.Revit.DB.Element elem in elems)
            {
                if (elemsId.Contains(elem.Id.IntegerValue))
                {
                    // A member that is not a FamilyInstance would be added as null.
                    usedElems.Add(elem as FamilyInstance);
                }
            }

            return usedElems;
        }

        public static List<FamilyInstance> FamilyInstances(
            this Document document,
            Autodesk.Revit.DB.Mechanical.Space space)
        {
            List<FamilyInstance> results = [];
            // A space without a bounding box has no candidates, so the result is empty.
            BoundingBoxXYZ bb = space.get_BoundingBox(null);
            if (bb == null)
            {
                return results;
            }

            // The bounding box only narrows candidates. Each is then confirmed by its own space
            // lookup.
            BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(new Outline(bb.Min, bb.Max));
            FilteredElementCollector collector = new FilteredElementCollector(document)
                .WhereElementIsNotElementType()
                .WhereElementIsViewIndependent()
                .OfClass(typeof(FamilyInstance))
                .WherePasses(bbFilter);
            int spaceId = space.Id.IntegerValue;
            foreach (FamilyInstance item in collector)
            {
                item.TryGetSpace(out Autodesk.Revit.DB.Mechanical.Space checkSpace);
                // Instances not placed in any space, or in another space, are skipped.
                if (checkSpace is not null && checkSpace.Id.IntegerValue.Equals(spaceId))
                {
                    results.Add(item);
                }
            }

            return results;
        }

        public static FamilyInstance FamilyInstance(
            this Document document,
            BuiltInCategory category,
            string familyName,
            string typeName)
        {
            ElementCategoryFilter characterFilter = new ElementCategoryFilter(category);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(FamilyInstance));
            LogicalAndFilter filterRule = new LogicalAndFilter(characterFilter, classFilter);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(filterRule);
            foreach (FamilyInstance item in collector.ToElements())
            {
                // Both the family and type names are matched ignoring case. The first hit is
                // returned.
                if (item.Symbol.Family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase)
                    && item.Symbol.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }

            return null;
        }

        public static Autodesk.Revit.DB.Element FirstInstanceOfFamily(this Document document, Family fam)
        {
            FamilySymbolFilter famFilter = new FamilySymbolFilter(fam.Id);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(famFilter);
            // Each symbol of the family is tried in turn, and the first placed instance of any
            // symbol is returned. Null means the family is unplaced.
            foreach (Autodesk.Revit.DB.Element famSym in collector.ToElements())
            {
                FilteredElementCollector collector2 = new FilteredElementCollector(document);
                // The category is taken from the symbol to narrow the instance search.
                collector2.OfCategory((BuiltInCategory)famSym.Category.Id.IntegerValue);
                collector2.WherePasses(new FamilyInstanceFilter(document, famSym.Id));
                var elem = collector2.FirstElement();
                if (elem is not null)
                {
                    return elem;
                }
            }

            return null;
        }

        public static Autodesk.Revit.DB.Element FirstInstanceOfType(this Document document, ElementType elemType)
        {
            // Only family instances and host objects are scanned for a matching type id.
            LogicalOrFilter hostFilter = new LogicalOrFilter([
                    new ElementClassFilter(typeof(FamilyInstance)),
                    new ElementClassFilter(typeof(HostObject))
                ]);
            LogicalAndFilter categoryFilter = new LogicalAndFilter(
                new ElementCategoryFilter(elemType.Category.Id),
                hostFilter);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(categoryFilter);
            foreach (Autodesk.Revit.DB.Element item in collector.ToElements())
            {
                ElementId typeId = item.GetTypeId();
                if (typeId != null && typeId.IntegerValue == elemType.Id.IntegerValue)
                {
                    return item;
                }
            }

            return null;
        }

        public static List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> MechanicalSystems(this Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Mechanical.MechanicalSystem)));
            IList<Autodesk.Revit.DB.Element> systems = collector.ToElements();
            List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> results = [];
            for (int i = 0; i < systems.Count; i++)
            {
                Autodesk.Revit.DB.Mechanical.MechanicalSystem vents = systems[i] as Autodesk.Revit.DB.Mechanical.MechanicalSystem;
                // Collected items that fail the cast are skipped.
                if (vents != null)
                {
                    results.Add(vents);
                }
            }

            return results;
        }

        public static List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> MechanicalSystems(
            this Document document,
            Autodesk.Revit.DB.Mechanical.DuctSystemType systemClassification)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Mechanical.MechanicalSystem)));
            IList<Autodesk.Revit.DB.Element> systems = collector.ToElements();
            List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> results = [];
            for (int i = 0; i < systems.Count; i++)
            {
                Autodesk.Revit.DB.Mechanical.MechanicalSystem vents = systems[i] as Autodesk.Revit.DB.Mechanical.MechanicalSystem;
                // Items are matched by duct system type.
                if (vents.SystemType == systemClassification)
                {
                    results.Add(vents);
                }
            }

            return results;
        }

        public static List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> MechanicalSystems(
            this Document document,
            List<MEPSystemClassification> systemClassifications)
        {
            IEnumerable<Autodesk.Revit.DB.Mechanical.MechanicalSystem> systems =
                new FilteredElementCollector(document)
                    .OfCategory(BuiltInCategory.OST_DuctSystem)
                    .OfClass(typeof(Autodesk.Revit.DB.Mechanical.MechanicalSystem))
                    .Cast<Autodesk.Revit.DB.Mechanical.MechanicalSystem>();

            List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> results = [];
            foreach (Autodesk.Revit.DB.Mechanical.MechanicalSystem system in systems)
            {
                // The list holds classifications to exclude. Only systems whose SystemType cast is
                // not in it are returned, so an empty list returns every duct system.
                if ((system != null) && !systemClassifications.Contains((MEPSystemClassification)system.SystemType))
                {
                    results.Add(system);
                }
            }


            return results;
        }

        public static List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> MechanicalSystems(
            this Document document,
            ElementId mechanicalSystemTypeId)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Mechanical.MechanicalSystem)));
            IList<Autodesk.Revit.DB.Element> systems = collector.ToElements();
            List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> results = [];
            for (int i = 0; i < systems.Count; i++)
            {
                Autodesk.Revit.DB.Mechanical.MechanicalSystem vents = systems[i] as Autodesk.Revit.DB.Mechanical.MechanicalSystem;
                // Items are matched by type id, compared by integer value.
                if (vents.GetTypeId().IntegerValue == mechanicalSystemTypeId.IntegerValue)
                {
                    results.Add(vents);
                }
            }

            return results;
        }

        public static Autodesk.Revit.DB.Mechanical.MechanicalSystem MechanicalSystem(
            this Document document,
            Autodesk.Revit.DB.Mechanical.DuctSystemType systemClassification,
            string sysName)
        {
            foreach (Autodesk.Revit.DB.Mechanical.MechanicalSystem systm in document.MechanicalSystems(systemClassification))
            {
                // The name match here is case sensitive, unlike the type lookups.
                if (systm.Name.Equals(sysName))
                {
                    return systm;
                }
            }

            return null;
        }

        public static Autodesk.Revit.DB.Mechanical.MechanicalSystemType MechanicalSystemType(
            this Document document,
            string systemTypeName)
        {
            // A name match ignoring case in the duct system category, returning the first that is
            // a mechanical system type.
            foreach (ElementType item in document.ElementTypes(BuiltInCategory.OST_DuctSystem, systemTypeName))
            {
                if (item is Autodesk.Revit.DB.Mechanical.MechanicalSystemType systemType)
                {
                    return systemType;
                }
            }

            return null;
        }

        public static List<Autodesk.Revit.DB.Mechanical.MechanicalSystemType> MechanicalSystemTypes(
            this Document document,
            MEPSystemClassification systemClassification)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Mechanical.MechanicalSystemType)));
            IList<Autodesk.Revit.DB.Element> systems = collector.ToElements();
            List<Autodesk.Revit.DB.Mechanical.MechanicalSystemType> results = [];
            for (int i = 0; i < systems.Count; i++)
            {
                Autodesk.Revit.DB.Mechanical.MechanicalSystemType vents = systems[i] as Autodesk.Revit.DB.Mechanical.MechanicalSystemType;
                // Undefined acts as a wildcard and returns every type.
                if (vents.SystemClassification == systemClassification ||
                    systemClassification == MEPSystemClassification.Undefined)
                {
                    results.Add(vents);
                }
            }

            return results;
        }

        public static List<Autodesk.Revit.DB.Mechanical.MechanicalSystemType> MechanicalSystemTypes(this Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Mechanical.MechanicalSystemType)));
            IList<Autodesk.Revit.DB.Element> systems = collector.ToElements();
            List<Autodesk.Revit.DB.Mechanical.MechanicalSystemType> results = [];
            for (int i = 0; i < systems.Count; i++)
            {
                Autodesk.Revit.DB.Mechanical.MechanicalSystemType vents = systems[i] as Autodesk.Revit.DB.Mechanical.MechanicalSystemType;
                results.Add(vents);
            }

            return results;
        }

        /// <summary>
        ///     Builds a list of all the MEP elements that are instances within the model.  This
        ///     list will exclude type elements.
        /// </summary>
        /// <param name="document">
        ///     The Revit document to search within.
        /// </param>
        /// <returns>
        ///     Returns the list of Revit elements.
        /// </returns>
        public static List<Autodesk.Revit.DB.Element> MEPelementInstances(this Document document)
        {
            // Mechanical equipment appears twice. The OR filter makes the duplicate harmless.
            List<BuiltInCategory> cats =
            [
                BuiltInCategory.OST_DuctTerminal, // -2008013
                BuiltInCategory.OST_MechanicalEquipment, // -2001140
                BuiltInCategory.OST_DuctCurves, // -2008000
                BuiltInCategory.OST_DuctFitting, // -2008010
                BuiltInCategory.OST_DuctAccessory, // -2008016
                BuiltInCategory.OST_PipeCurves, // -2008044
                BuiltInCategory.OST_PipeFitting, // -2008049
                BuiltInCategory.OST_PipeAccessory, // -2008055
                BuiltInCategory.OST_MechanicalEquipment, // -2001140
                BuiltInCategory.OST_PlumbingFixtures, // -2001160
                BuiltInCategory.OST_Sprinklers, // -2008099
                BuiltInCategory.OST_CommunicationDevices, // -2008081
                BuiltInCategory.OST_DataDevices, // -2008083
                BuiltInCategory.OST_ElectricalEquipment, // -2001040
                BuiltInCategory.OST_ElectricalFixtures, // -2001060
                BuiltInCategory.OST_FireAlarmDevices, // -2008085
                BuiltInCategory.OST_LightingDevices, // -2008087
                BuiltInCategory.OST_LightingFixtures, // -2001120
                BuiltInCategory.OST_NurseCallDevices, // -2008077
                BuiltInCategory.OST_SecurityDevices, // -2008079
                BuiltInCategory.OST_TelephoneDevices, // -2008075
                BuiltInCategory.OST_Wire, // -2008039
                BuiltInCategory.OST_CableTray, // -2008130
                BuiltInCategory.OST_CableTrayFitting, // -2008126
                BuiltInCategory.OST_Conduit, // -2008132
                BuiltInCategory.OST_ConduitFitting // -2008128
            ];
            return document.ElementInstances(cats);
        }

        /// <summary>
        /// Results are appended to the caller's lists, which must not be null.
        /// </summary>
        public static void MEPSystems(
            this Document document,
            List<Autodesk.Revit.DB.Mechanical.MechanicalSystem> ventilationSystems,
            List<Autodesk.Revit.DB.Plumbing.PipingSystem> pipingSystems,
            List<ElectricalSystem> electricalSystems)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(MEPSystem)));
            IList<Autodesk.Revit.DB.Element> systems = collector.ToElements();
            for (int i = 0; i < systems.Count; i++)
            {
                ElectricalSystem electricalSys = null;
                Autodesk.Revit.DB.Plumbing.PipingSystem pipeSys = null;
                Autodesk.Revit.DB.Mechanical.MechanicalSystem ductSys = null;
                // Each system goes to exactly one list, tried in the order duct, then piping, then
                // electrical. Other MEP systems are ignored.
                ductSys = systems[i] as Autodesk.Revit.DB.Mechanical.MechanicalSystem;
                if (ductSys == null)
                {
                    pipeSys = systems[i] as Autodesk.Revit.DB.Plumbing.PipingSystem;
                    if (pipeSys == null)
                    {
                        electricalSys = systems[i] as ElectricalSystem;
                    }
                }

                if (ductSys != null)
                {
                    ventilationSystems.Add(ductSys);
                }

                if (pipeSys != null)
                {
                    pipingSystems.Add(pipeSys);
                }

                if (electricalSys != null)
                {
                    electricalSystems.Add(electricalSys);
                }
            }
        }

        public static List<Autodesk.Revit.DB.Plumbing.PipingSystem> PipingSystems(this Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystem)));
            IList<Autodesk.Revit.DB.Element> systems = collector.ToElements();
            List<Autodesk.Revit.DB.Plumbing.PipingSystem> results = [];
            for (int i = 0; i < systems.Count; i++)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystem pipeSys = systems[i] as Autodesk.Revit.DB.Plumbing.PipingSystem;
                if (pipeSys != null)
                {
                    results.Add(pipeSys);
                }
            }

            return results;
        }

        public static List<Autodesk.Revit.DB.Plumbing.PipingSystem> PipingSystems(
            this Document document,
            Autodesk.Revit.DB.Plumbing.PipeSystemType systemClassification)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystem)));
            IList<Autodesk.Revit.DB.Element> systems = collector.ToElements();
            List<Autodesk.Revit.DB.Plumbing.PipingSystem> results = [];
            for (int i = 0; i < systems.Count; i++)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystem pipeSys = systems[i] as Autodesk.Revit.DB.Plumbing.PipingSystem;
                // Null casts are skipped, and only systems of the given type are kept.
                if (pipeSys != null && pipeSys.SystemType == systemClassification)
                {
                    results.Add(pipeSys);
                }
            }

            return results;
        }

        public static List<Autodesk.Revit.DB.Plumbing.PipingSystem> PipingSystems(
            this Document document,
            List<MEPSystemClassification> systemClassifications)
        {
            IEnumerable<Autodesk.Revit.DB.Plumbing.PipingSystem> piping =
                new FilteredElementCollector(document)
                    .OfCategory(BuiltInCategory.OST_PipingSystem)
                    .OfClass(typeof(Autodesk.Revit.DB.Plumbing.PipingSystem))
                    .Cast<Autodesk.Revit.DB.Plumbing.PipingSystem>();

            List<Autodesk.Revit.DB.Plumbing.PipingSystem> results = [];
            foreach (Autodesk.Revit.DB.Plumbing.PipingSystem system in piping)
            {
                // The list holds classifications to exclude. Only piping systems whose SystemType
                // cast is not in it are kept, so an empty list keeps them all.
                if ((system != null) && !systemClassifications.Contains((MEPSystemClassification)system.SystemType))
                {
                    results.Add(system);
                }
            }


            return results;
        }

        public static Dictionary<ElementId, List<MEPSystem>> MEPSystemsOfSystemTypeMapping(
            this Document document,
            ViewDiscipline discipline)
        {
            IEnumerable<Autodesk.Revit.DB.Element> collectorResults = null;
            // Only Plumbing and Mechanical disciplines are mapped. Any other discipline leaves the
            // collector null and returns an empty dictionary.
            if (discipline == ViewDiscipline.Plumbing)
            {
                collectorResults = new FilteredElementCollector(document).OfCategory(BuiltInCategory.OST_PipingSystem);
            }
            else if (discipline == ViewDiscipline.Mechanical)
            {
                collectorResults = new FilteredElementCollector(document).OfCategory(BuiltInCategory.OST_DuctSystem);
            }

            Dictionary<ElementId, List<MEPSystem>> sysClass2TypeMappings = [];
            if (collectorResults != null)
            {
                foreach (Autodesk.Revit.DB.Element elem in collectorResults)
                {
                    ElementId elemSysTypeId = elem.GetTypeId();
                    // Systems sharing a type id are grouped under that one key. For example, three
                    // systems of type 10 give a single entry 10 holding three systems.
                    if (elemSysTypeId != null && elemSysTypeId != ElementId.InvalidElementId)
                    {
                        if (!sysClass2TypeMappings.ContainsKey(elemSysTypeId))
                        {
                            sysClass2TypeMappings.Add(elemSysTypeId, []);
                        }

                        sysClass2TypeMappings[elemSysTypeId].Add((MEPSystem)elem);
                    }
                    else if (!sysClass2TypeMappings.ContainsKey(elem.Id))
                    {
                        sysClass2TypeMappings.Add(elem.Id, []);
                    }
                }
            }

            return sysClass2TypeMappings;
        }

        public static List<Autodesk.Revit.DB.Plumbing.PipingSystem> PipingSystems(
            this Document document,
            ElementId pipingSystemTypeId)
        {
            // Filters piping systems by a parameter equal to pipingSystemTypeId, evaluated inside
            // the collector.
            return [.. new FilteredElementCollector(document)
                    .OfCategory(BuiltInCategory.OST_PipingSystem)
                    .OfClass(typeof(Autodesk.Revit.DB.Plumbing.PipingSystem))
                .WherePasses(new ElementParameterFilter(ParameterFilterRuleFactory.CreateEqualsRule(
                    new ElementId(-1002000),
                    pipingSystemTypeId)))
                .Cast<Autodesk.Revit.DB.Plumbing.PipingSystem>()];
        }

        public static Autodesk.Revit.DB.Plumbing.PipingSystem PipingSystem(
            this Document document,
            Autodesk.Revit.DB.Plumbing.PipeSystemType systemClassification,
            string sysName)
        {
            foreach (Autodesk.Revit.DB.Plumbing.PipingSystem systm in document.PipingSystems(systemClassification))
            {
                // The name match is case sensitive.
                if (systm.Name.Equals(sysName))
                {
                    return systm;
                }
            }

            return null;
        }

        public static Autodesk.Revit.DB.Plumbing.PipingSystemType PipingSystemType(
            this Document document,
            string systemTypeName)
        {
            // The first type matching the name ignoring case that is a piping system type is
            // returned.
            foreach (ElementType item in document.ElementTypes(BuiltInCategory.OST_PipingSystem, systemTypeName))
            {
                if (item is Autodesk.Revit.DB.Plumbing.PipingSystemType systemType)
                {
                    return systemType;
                }
            }

            return null;
        }

        public static List<Autodesk.Revit.DB.Plumbing.PipingSystemType> PipingSystemTypes(
            this Document document,
            MEPSystemClassification systemClassification)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystemType)));
            IList<Autodesk.Revit.DB.Element> systems = collector.ToElements();
            List<Autodesk.Revit.DB.Plumbing.PipingSystemType> results = [];
            for (int i = 0; i < systems.Count; i++)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystemType vents = systems[i] as Autodesk.Revit.DB.Plumbing.PipingSystemType;
                // Undefined matches every classification.
                if (vents.SystemClassification == systemClassification ||
                    systemClassification == MEPSystemClassification.Undefined)
                {
                    results.Add(vents);
                }
            }

            return results;
        }

        public static List<Autodesk.Revit.DB.Plumbing.PipingSystemType> PipingSystemTypes(this Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystemType)));
            IList<Autodesk.Revit.DB.Element> systems = collector.ToElements();
            List<Autodesk.Revit.DB.Plumbing.PipingSystemType> results = [];
            for (int i = 0; i < systems.Count; i++)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystemType vents = systems[i] as Autodesk.Revit.DB.Plumbing.PipingSystemType;
                results.Add(vents);
            }

            return results;
        }

        public static GraphicsStyle SeekGraphicStyle(
            this Document document,
            BuiltInCategory styleCat)
        {
            // Returns the first graphics style whose category matches, or null. Null-conditional
            // access tolerates styles without a category.
            return ElementIterGeneric.ElementsCollector<GraphicsStyle>(document).Cast<GraphicsStyle>()
                .Where(style => style?.GraphicsStyleCategory?.Id?.IntegerValue == (int)styleCat)
                .FirstOrDefault();
        }

        public static List<Autodesk.Revit.DB.View> ViewInstances(this Document document)
        {
            ElementClassFilter classFilter = new ElementClassFilter(typeof(Autodesk.Revit.DB.View));
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(classFilter);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<Autodesk.Revit.DB.View> results = [];
            if (elements == null)
            {
                return results;
            }

            foreach (Autodesk.Revit.DB.Element element in elements)
            {
                // Views without a type id are skipped, and templates are excluded below.
                if (element.GetTypeId() != ElementId.InvalidElementId)
                {
                    Autodesk.Revit.DB.View view = element as Autodesk.Revit.DB.View;
                    if (!view.IsTemplate)
                    {
                        if (view != null)
                        {
                            results.Add(view);
                        }
                    }
                }
            }

            return results;
        }

        public static List<Autodesk.Revit.DB.View> ViewInstances(
            this Document document,
            BuiltInCategory category,
            ViewType viewType)
        {
            ElementCategoryFilter characterFilter = new ElementCategoryFilter(category);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(Autodesk.Revit.DB.View));
            LogicalAndFilter filterRule = new LogicalAndFilter(characterFilter, classFilter);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(filterRule);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<Autodesk.Revit.DB.View> results = [];
            foreach (Autodesk.Revit.DB.Element element in elements)
            {
                // Views without a type id are skipped. Only non-templates of viewType are kept.
                if (element.GetTypeId() != ElementId.InvalidElementId)
                {
                    Autodesk.Revit.DB.View view = (Autodesk.Revit.DB.View)element;
                    if (!view.IsTemplate && view.ViewType == viewType)
                    {
                        results.Add(view);
                    }
                }
            }

            return results;
        }

        public static List<Autodesk.Revit.DB.View> ViewTemplateInstances(
            this Document document,
            BuiltInCategory category,
            ViewType viewType)
        {
            ElementCategoryFilter characterFilter = new ElementCategoryFilter(category);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(Autodesk.Revit.DB.View));
            LogicalAndFilter filterRule = new LogicalAndFilter(characterFilter, classFilter);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(filterRule);
            IList<Autodesk.Revit.DB.Element> elements = collector.ToElements();
            List<Autodesk.Revit.DB.View> results = [];
            foreach (Autodesk.Revit.DB.View view in elements)
            {
                if (view.IsTemplate)
                {
                    // Undefined matches templates of every view type.
                    if (viewType == ViewType.Undefined || view.ViewType == viewType)
                    {
                        results.Add(view);
                    }
                }
            }

            return results;
        }

        public static DataStorage DataStorageByName(
            this Document document,
            Guid schemaGuid,
            string name)
        {
            ExtensibleStorageFilter schemaFilter = new ExtensibleStorageFilter(schemaGuid);
            // The name is matched exactly, among storage elements holding the schema. The first
            // match or null is returned.
            return new FilteredElementCollector(document).OfClass(typeof(DataStorage))
                .WherePasses(schemaFilter).Where(e => name.Equals(e.Name)).FirstOrDefault()
                as DataStorage;
        }

        public static DataStorage DataStorageByName(this Document document, string name)
        {
            // The name is matched exactly across all storage elements.
            return new FilteredElementCollector(document).OfClass(typeof(DataStorage))
                .Where(e => name.Equals(e.Name)).FirstOrDefault() as DataStorage;
        }

        public static bool GetMembers(
            this Document document,
            Group groupInstance,
            ref List<Autodesk.Revit.DB.Element> groupMembers)
        {
            // The caller owns and must supply the list. Members are appended to it, not replaced.
            if (groupMembers == null)
            {
                return false;
            }

            foreach (ElementId memberId in groupInstance.GetMemberIds())
            {
                Autodesk.Revit.DB.Element groupMemberElem = document.GetElement(memberId);
                if (groupMemberElem != null)
                {
                    Group subGroup = groupMemberElem as Group;
                    if (subGroup != null)
                    {
                        // Nested groups are walked recursively, so the list gets only leaf
                        // members, never the Group elements themselves.
                        GetMembers(document, subGroup, ref groupMembers);
                    }
                    else
                    {
                        groupMembers.Add(groupMemberElem);
                    }
                }
            }

            // The result is true whenever the list is non-empty, including items it already held
            // before the call. A null list returns false and nothing is added.
            return groupMembers.Count > 0;
        }


        public static List<Grid> Grids(this Document doc)
        {
            List<Grid> gridList = [];
            // Grids are gathered from every document open in the application, not only this one.
            foreach (Document doc2 in doc.Application.Documents)
            {
                // Filter for grids
                FilteredElementCollector fec = new FilteredElementCollector(doc2);
                fec.WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_Grids));
                // Adding up all grids into one list
                gridList.AddRange(fec.WhereElementIsNotElementType().ToElements().Cast<Grid>());
            }

            return gridList;
        }


        /// <summary>
        ///     Gets first Dimension Style Type in a document.
        /// </summary>
        /// <param name="doc">
        ///     The Revit model.
        /// </param>
        /// <param name="dimensionStyle">
        ///     The model's dimensionStyle.
        /// </param>
        /// <returns>
        ///     Returns the Dimension Type element.
        /// </returns>
        public static DimensionType DimensionType(this Document doc, DimensionStyleType dimensionStyle)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc);
            col.OfClass(typeof(DimensionType));
            // Returns the first dimension type of the style, or null.
            return col.ToElements().FirstOrDefault(e => (e as DimensionType).StyleType == dimensionStyle) as DimensionType;
        }

        /// <summary>
        ///     Finds or gets a specific Dimension Style Type in a document.
        /// </summary>
        /// <param name="doc">
        ///     The Revit model
        /// </param>
        /// <param name="dimensionStyle">
        ///     The model's dimensionStyle.
        /// </param>
        /// <param name="dimensionTypeName">
        ///     The name of the Dimension Style Type to look out for
        /// </param>
        /// <returns>
        ///     Returns the Dimension Type
        /// </returns>
        public static DimensionType DimensionType(
            this Document doc,
            DimensionStyleType dimensionStyle,
            string dimensionTypeName)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc);
            col.OfClass(typeof(DimensionType));
            // Both the style and the exact case-sensitive name must match.
            return col.ToElements().FirstOrDefault(e => (e as DimensionType).StyleType == dimensionStyle
                    ? string.Equals(e.Name, dimensionTypeName)
                    : false) as
                DimensionType;
        }

        /// <summary>
        ///     Finds an arrow type
        /// </summary>
        /// <param name="doc">The Revit document</param>
        /// <returns>
        ///     Returns an arrow element type
        /// </returns>
        public static ElementType ArrowType(this Document doc)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc);
            col.OfClass(typeof(ElementType));
            // Only types without a category that carry both of these parameters count. The first
            // one found is returned.
            return col.ToElements().FirstOrDefault(t =>
                    t.Category == null
                        ? t.get_Parameter((BuiltInParameter)(-1006413)) != null &&
                          t.get_Parameter((BuiltInParameter)(-1006414)) != null
                        : false) as
                ElementType;
        }

        /// <summary>
        ///     Finds an arrow type with the given name.
        /// </summary>
        /// <param name="doc">
        ///     The Revit document
        /// </param>
        /// <param name="name">
        ///     The name of the arrow element type you are searching for
        /// </param>
        /// <returns>
        ///     Returns an arrow element type
        /// </returns>
        public static ElementType ArrowType(this Document doc, string name)
        {
            FilteredElementCollector col = new FilteredElementCollector(doc);
            col.OfClass(typeof(ElementType));
            // The same test as above, plus an exact case-sensitive name match.
            return col.ToElements().FirstOrDefault(t =>
                t.Category == null
                    ? t.get_Parameter((BuiltInParameter)(-1006413)) != null &&
                      t.get_Parameter((BuiltInParameter)(-1006414)) != null
                    ? string.Equals(t.Name, name)
                    : false
                    : false) as ElementType;
        }
    }
}

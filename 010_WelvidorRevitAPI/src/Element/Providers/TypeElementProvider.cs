/*
 * Extends a provider's elements with the types assigned to them. Elements returns the instances
 * first, followed by the type elements they reference, with duplicates removed. The instance list
 * is materialised once, so both parts come from the same snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
namespace Welvidor.RevitAPI.Element.Providers
{
    public class TypeElementProvider : IElementProvider
    {
        private IElementProvider instanceProvider;

        public TypeElementProvider(IElementProvider instanceProvider)
        {
            if(instanceProvider == null)
            {
                throw new ArgumentNullException(nameof(instanceProvider));
            }
            this.instanceProvider = instanceProvider;
        }

        /// <summary>
        /// Returns all instances and their types
        /// </summary>
        public IEnumerable<Autodesk.Revit.DB.Element> Elements
        {
            get
            {
                // ToList keeps the wrapped provider from being enumerated twice, once for the
                // instances and once inside TypeElements.
                var instanceElements = instanceProvider?.Elements?.ToList() ?? Enumerable.Empty<Autodesk.Revit.DB.Element>();
                return instanceElements.Concat(TypeElements(instanceElements));
            }
        }

        protected IEnumerable<Autodesk.Revit.DB.Element> TypeElements(IEnumerable<Autodesk.Revit.DB.Element> elements)
        {
            // Only elements that can have a type are asked for one. Type ids that do not resolve,
            // such as InvalidElementId, give null and are dropped. Repeats judged equal by
            // ElementEqualityComparer are then removed.
            return elements.Where(e => e.CanHaveTypeAssigned()).
                                     Select(ie =>
                                     {
                                         ElementId typeId = ie.GetTypeId();
                                         return typeId != null ? ie?.Document?.GetElement(typeId) : null;
                                     }).
                                     Where(e => e != null).
                                     Distinct(new ElementEqualityComparer());
        }
    }
}

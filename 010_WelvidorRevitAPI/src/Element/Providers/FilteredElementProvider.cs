/*
 * Applies an optional ElementFilter to the elements of a wrapped provider. Subclasses override
 * Elements to supply their own source and reuse FilterElements.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.RevitAPI.Element.Providers
{
    public class FilteredElementProvider : IElementProvider
    {
        IElementProvider subProvider;
        public FilteredElementProvider(IElementProvider provider)
        {
            this.subProvider = provider;
        }
        public virtual IEnumerable<Autodesk.Revit.DB.Element> Elements
        {
            get
            {
                IEnumerable<Autodesk.Revit.DB.Element> baseElements = subProvider?.Elements ?? Enumerable.Empty<Autodesk.Revit.DB.Element>();
                return FilterElements(baseElements);
            }
        }

        public IElementFilter ElementFilter { get; set; }

        protected IEnumerable<Autodesk.Revit.DB.Element> FilterElements(IEnumerable<Autodesk.Revit.DB.Element> elements)
        {
            // A null ElementFilter lets every element through, and null input gives an empty
            // sequence. Where is lazy, so a filter set after Elements is read still applies when
            // the result is enumerated.
            return elements?.Where(e => ElementFilter?.AllowsElement(e) ?? true)
                   ?? Enumerable.Empty<Autodesk.Revit.DB.Element>();
        }

        /// <summary>
        /// Lets subclasses build without a wrapped provider. The base Elements then yields an empty
        /// sequence.
        /// </summary>
        protected FilteredElementProvider()
        {

        }
    }
}

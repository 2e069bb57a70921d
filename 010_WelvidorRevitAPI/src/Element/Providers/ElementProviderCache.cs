/*
 * Wraps another provider and keeps the first sequence it returns, so later reads reuse it until
 * Clear drops it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
namespace Welvidor.RevitAPI.Element.Providers
{
    public class ElementProviderCache : IElementProvider
    {
        private IElementProvider provider;
        private IEnumerable<Autodesk.Revit.DB.Element> elements;
        public ElementProviderCache(IElementProvider provider)
        {
            this.provider = provider;
        }
        public virtual IEnumerable<Autodesk.Revit.DB.Element> Elements
        {
            get
            {
                // A null result is requested again on every read. A lazy sequence is still
                // re-evaluated on each enumeration.
                if (elements == null) elements = provider.Elements;
                return elements;
            }

        }
        public void Clear() => elements = null;
    }
}

using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// The interface definition for classes that provide a collection of elements.
    /// </summary>
    public interface IElementProvider
    {
        /// <summary>
        /// The provided collection of elements.
        /// </summary>
        IEnumerable<Autodesk.Revit.DB.Element> Elements { get; }
    }
}

using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// A filter used to decide, element by element, whether an element is permitted.
    /// </summary>
    public interface IElementFilter
    {
        /// <summary>
        /// Checks whether element is included in a pre-defined list of allowed elements or passes a logical condition.
        /// </summary>
        /// <param name="element">Element to be checked.</param>
        /// <returns>True, if element is permitted.</returns>
        bool AllowsElement(Autodesk.Revit.DB.Element element);
    }
}

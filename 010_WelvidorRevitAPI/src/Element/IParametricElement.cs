using Autodesk.Revit.DB;
using JetBrains.Annotations;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// Defines an object, that can update parameters of element.
    /// </summary>
    [UsedImplicitly]
    public interface IParametricElement
    {
        /// <summary>
        /// Updates the parameter source values for an element.
        /// </summary>
        /// <param name="role">Role of the element.</param>
        /// <returns>True, if update was successful.</returns>
        [UsedImplicitly]
        bool UpdateParameters(ParameterRole role);
    }
}

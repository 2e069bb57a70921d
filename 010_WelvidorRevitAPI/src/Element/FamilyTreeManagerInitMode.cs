namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// Family tree initialization mode.
    /// </summary>
    public enum FamilyTreeManagerInitMode
    {
        /// <summary>
        /// Initialises from types and instances.
        /// </summary>
        typeAndInstance,
        
        view
    }
}

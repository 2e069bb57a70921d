namespace Welvidor.RevitAPI.Parameter
{
    /// <summary>
    /// A parameter description that adds its instance and shared flags and its name to the
    /// identifier string.
    /// </summary>
    public interface IParameter : IParameterIdentifier
    {
        /// <summary>
        /// Whether the parameter is an instance parameter.
        /// </summary>
        bool IsInstance { get; set; }
        
        /// <summary>
        /// Whether parameter is a shared parameter.
        /// </summary>
        bool IsShared { get; set; }
        
        /// <summary>
        /// Name of same parameter defined in different elements.
        /// </summary>
        string Name { get; set; }
    }
}

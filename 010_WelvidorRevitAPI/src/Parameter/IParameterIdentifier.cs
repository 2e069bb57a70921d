namespace Welvidor.RevitAPI.Parameter
{
    /// <summary>
    /// Base interface; the identifier string alone is used to look up a parameter.
    /// </summary>
    public interface IParameterIdentifier
    {
        /// <summary>
        /// String that identifies the parameter, e.g. in a library.
        /// </summary>
        string IdentifierString { get; }
    }
}

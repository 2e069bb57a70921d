// Stand-in for the host's (Autodesk Revit) exceptions that 012's code catches.
namespace Autodesk.Revit.Exceptions
{
    public partial class ArgumentNullException : ArgumentException
    {
        internal ArgumentNullException(string message) : base(message) { }
    }

    public partial class InternalException : ApplicationException
    {
        internal InternalException(string message) : base(message) { }
    }
}

// Stand-in for the host's (Autodesk Revit) API exceptions (Autodesk.Revit.Exceptions).
namespace Autodesk.Revit.Exceptions
{
    public partial class ApplicationException : System.Exception
    {
        internal ApplicationException(string message) : base(message) { }
    }

    public partial class ArgumentException : ApplicationException
    {
        internal ArgumentException(string message) : base(message) { }
    }

    public partial class ArgumentsInconsistentException : ArgumentException
    {
        internal ArgumentsInconsistentException(string message) : base(message) { }
    }

    public partial class InvalidOperationException : ApplicationException
    {
        internal InvalidOperationException(string message) : base(message) { }
    }

    public partial class ModificationOutsideTransactionException : InvalidOperationException
    {
        internal ModificationOutsideTransactionException(string message) : base(message) { }
    }

    public partial class OperationCanceledException : ApplicationException
    {
        internal OperationCanceledException(string message) : base(message) { }
    }
}

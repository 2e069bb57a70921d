// Stand-in for the host's (Autodesk Revit) API exceptions (Autodesk.Revit.Exceptions).
namespace Autodesk.Revit.Exceptions
{
    public partial class ApplicationException : System.ApplicationException
    {
        internal ApplicationException(string message) : base(message) { }
    }

    public partial class ArgumentException : System.ArgumentException
    {
        internal ArgumentException(string message) : base(message) { }
    }

    public partial class ArgumentsInconsistentException : ArgumentException
    {
        internal ArgumentsInconsistentException(string message) : base(message) { }
    }

    public partial class InvalidOperationException : System.InvalidOperationException
    {
        internal InvalidOperationException(string message) : base(message) { }
    }

    public partial class ModificationOutsideTransactionException : InvalidOperationException
    {
        internal ModificationOutsideTransactionException(string message) : base(message) { }
    }

    public partial class OperationCanceledException : System.OperationCanceledException
    {
        internal OperationCanceledException(string message) : base(message) { }
    }
}

// Stand-in for the host's (Autodesk Revit) Document: the read-only state the host gives a document
// while it runs a command declared TransactionMode.ReadOnly.
namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>Stand-in: set by the host; no transaction starts in a read-only document.</summary>
        public bool IsReadOnly { get; set; }
    }
}

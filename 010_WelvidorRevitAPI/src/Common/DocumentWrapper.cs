/*
 * Holds a Revit document, with an optional transaction slot, so that a using block can close the
 * document.
 */
using System;

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Wrapper for <see cref="Autodesk.Revit.DB.Document"/>.
    /// </summary>
    public class DocumentWrapper : IDisposable
    {
        public DocumentWrapper(Autodesk.Revit.DB.Document doc)
        {
            Document = doc;
            IsDocumentClosed = false;
            Transaction = null;
        }
        
        public bool IsDocumentClosed { get; private set; }

        public Autodesk.Revit.DB.Document Document { get; private set; }
        public Autodesk.Revit.DB.Transaction Transaction { get; set; }
        
        /// <summary>
        /// Closes the document without saving changes, drops the reference and marks it closed. The
        /// stored Transaction is left untouched.
        /// </summary>
        public void Dispose()
        {
            Document.Close(false);
            Document = null;
            IsDocumentClosed = true;
        }
    }
}

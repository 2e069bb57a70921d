// Stand-in for the host's (Autodesk Revit) session services used by 012: the journal, the shared
// parameter file, and family documents opened from (or saved to) files. A copy of a saved document is
// kept in the session under its path and a small file marks it on disk; each open of the file gives a
// document of its own copied from it. A family file this session has not saved opens as an empty
// family document named after the file.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        private static readonly Dictionary<string, Document> savedDocuments = new Dictionary<string, Document>(StringComparer.OrdinalIgnoreCase);

        internal List<string> Journal { get; } = new List<string>();

        public void WriteJournalComment(string comment, bool timeStamp) => Journal.Add(comment);

        public string SharedParametersFilename { get; set; } = string.Empty;

        /// <summary>The shared parameter file of the session; null when none is set or it is missing.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !File.Exists(SharedParametersFilename))
            {
                return null;
            }
            return new DefinitionFile(SharedParametersFilename);
        }

        private int newFamilyDocuments;

        private Creation.Application create;

        public Creation.Application Create => create ?? (create = new Creation.Application());

        public AddInId ActiveAddInId { get; internal set; } = new AddInId(Guid.Empty);

        public Document OpenDocumentFile(string fileName)
        {
            fileName = Path.GetFullPath(fileName);
            if (savedDocuments.TryGetValue(fileName, out var saved))
            {
                return saved.Copy(this, true);
            }
            if (!File.Exists(fileName))
            {
                throw new Exceptions.ArgumentException("The file does not exist: " + fileName);
            }
            bool isFamily = fileName.EndsWith(".rfa", StringComparison.OrdinalIgnoreCase);
            return new Document(this, Path.GetFileNameWithoutExtension(fileName), isFamily) { PathName = fileName };
        }

        /// <summary>A new family document from a family template file.</summary>
        public Document NewFamilyDocument(string templateFileName)
        {
            if (!File.Exists(templateFileName))
            {
                throw new Exceptions.ArgumentException("The family template does not exist: " + templateFileName);
            }
            return new Document(this, "Family" + (++newFamilyDocuments), true);
        }

        internal static void Save(Document document, string fileName)
        {
            fileName = Path.GetFullPath(fileName);
            File.WriteAllText(fileName, document.Title);
            savedDocuments[fileName] = document.Copy(document.Application, false);
        }

        internal static Document Saved(string fileName)
        {
            return savedDocuments.TryGetValue(Path.GetFullPath(fileName), out var d) ? d : null;
        }
    }
}

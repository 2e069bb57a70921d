// Stand-in for the host's (Autodesk Revit) application session: the open documents and the session
// settings. The host makes the session; tests make theirs with new Application().
using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        public DocumentSet Documents { get; } = new DocumentSet();

        /// <summary>The shortest curve the session accepts, in feet.</summary>
        public double ShortCurveTolerance => 1.0 / 256;

        public string VersionNumber { get; internal set; } = "2020";
    }

    public partial class DocumentSet : IEnumerable
    {
        private readonly List<Document> items = new List<Document>();

        public bool Insert(Document item)
        {
            if (items.Contains(item)) return false;
            items.Add(item);
            return true;
        }

        public void Erase(Document item) => items.Remove(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

// Stand-in for the host's (Autodesk Revit) geometry references: a reference names the element it
// points to, and the face of its geometry when it names one.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class Reference
    {
        public Reference(Element element)
        {
            ElementId = element.Id;
        }

        public ElementId ElementId { get; }

        /// <summary>Stand-in: the face of the element's geometry that the reference names, if any.</summary>
        internal Face Face { get; set; }

        public bool IsReadOnly => false;
    }

    public partial class ReferenceArray : IEnumerable
    {
        private readonly List<Reference> items = new List<Reference>();

        public int Size => items.Count;

        public void Append(Reference item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

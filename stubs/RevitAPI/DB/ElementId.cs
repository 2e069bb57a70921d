// Stand-in for the host's (Autodesk Revit) ElementId: the integer id a document gives each element.
using System;

namespace Autodesk.Revit.DB
{
    public partial class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }

        public ElementId(BuiltInCategory id) { IntegerValue = (int)id; }

        public static ElementId InvalidElementId => new ElementId(-1);

        public int IntegerValue { get; }

        public bool Equals(ElementId other) => !(other is null) && other.IntegerValue == IntegerValue;

        public override bool Equals(object obj) => Equals(obj as ElementId);

        public override int GetHashCode() => IntegerValue;

        public int Compare(ElementId id) => IntegerValue.CompareTo(id.IntegerValue);

        public int CompareTo(ElementId other) => Compare(other);

        public override string ToString() => IntegerValue.ToString();

        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }
}

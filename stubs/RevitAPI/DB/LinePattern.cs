// Stand-in for the host's (Autodesk Revit) line patterns and their elements.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum LinePatternSegmentType
    {
        Dash,
        Space,
        Dot
    }

    public partial class LinePatternSegment
    {
        public LinePatternSegment(LinePatternSegmentType type, double length)
        {
            Type = type;
            Length = length;
        }

        public LinePatternSegmentType Type { get; set; }

        public double Length { get; set; }
    }

    public partial class LinePattern
    {
        private List<LinePatternSegment> segments = new List<LinePatternSegment>();

        public LinePattern(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public void SetSegments(IList<LinePatternSegment> segments) => this.segments = segments.ToList();
    }

    public partial class LinePatternElement : Element
    {
        private LinePatternElement(Document document, LinePattern pattern) : base(document)
        {
            Name = pattern.Name;
        }

        public static LinePatternElement Create(Document document, LinePattern linePattern)
        {
            // Only the name is checked here: no open transaction is needed, unlike Revit, which
            // throws when a document is changed outside a transaction.
            if (GetLinePatternElementByName(document, linePattern.Name) != null)
            {
                throw new Exceptions.ArgumentException("A line pattern of this name exists already.");
            }
            return new LinePatternElement(document, linePattern);
        }

        public static LinePatternElement GetLinePatternElementByName(Document document, string name)
        {
            return document.AllElements.OfType<LinePatternElement>().FirstOrDefault(e => e.Name == name);
        }

        /// <summary>The solid pattern has no element; the stand-in gives it a fixed id outside the document's range.</summary>
        public static ElementId GetSolidPatternId() => new ElementId(-3);
    }
}

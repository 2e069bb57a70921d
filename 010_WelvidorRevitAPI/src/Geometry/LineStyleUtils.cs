/*
 * Describes line styles as values and turns them into Revit line subcategories with colour, weight
 * and pattern, creating subcategories and line pattern elements on first use and reusing them by
 * name afterwards. A LineStyle holds either a pattern name, looked up among the document's line
 * pattern elements, or a CommonLinePatterns value, which CreateLinePattern builds or fetches. The
 * CreateGraphicsStyle overloads go through CreateSubCategory, which looks for a subcategory by
 * name before making a new one, and return that category's graphics style of the requested type.
 * All changes are document edits and need an open transaction.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.RevitAPI.Geometry
{
    public struct LineStyle
    {
        public LineStyle(string name, Color c, int weight, string patName,  GraphicsStyleType type = GraphicsStyleType.Projection)
            : this(name, c, weight, type)
        {
            // A null or empty name falls back to Solid, so a style built this way always names a
            // pattern while its Pattern stays Undefined.
            PatternName = string.IsNullOrEmpty(patName) ? "Solid" : patName;
        }

        public LineStyle(string name, Color c, int weight, CommonLinePatterns pat, GraphicsStyleType type = GraphicsStyleType.Projection)
            : this(name, c, weight, type)
        {
            Pattern = pat;
        }

        /// <summary>
        /// Both public constructors chain here, which sets PatternName to empty and Pattern to
        /// Undefined before each public constructor overwrites the one field it owns.
        /// </summary>
        private LineStyle(string name, Color c, int weight, GraphicsStyleType type)
        {
            Name = name;
            Color = c;
            Weight = weight;
            Type = type;
            PatternName = string.Empty;
            Pattern = CommonLinePatterns.Undefined;
        }

        public string Name { get; private set; }

        public Color Color { get; private set; }

        public int Weight { get; private set; }

        /// <summary>
        /// This is the name of the Line or Multisegmented line from Line Style repository.
        /// The pattern name has the priority to Custom Pattern.
        /// </summary>
        public string PatternName { get; private set; }

        /// <summary>
        /// This pattern will be used if PatternName is empty: "Dash", "Dash dot" or "Solid".
        /// </summary>
        public CommonLinePatterns Pattern { get; private set; }

        public GraphicsStyleType Type { get; private set; }
    }

    public static class LineStyleUtils
    {
        public static Category CreateSubCategory(Document document,
            BuiltInCategory category, string subCategoryName)
        {
            Category createdCat = FindSubCategory(document, category, subCategoryName);
            if (createdCat == null)
            {
                Category c = document.Settings.Categories[category];
                createdCat = document.Settings.Categories.NewSubcategory(c, subCategoryName);
            }
            return createdCat;
        }

        public static Category FindSubCategory(Document document,
            BuiltInCategory category, string subCategoryName)
        {
            Category c = document.Settings.Categories[category];

            if (c == null)
                return null;

            // Matching uses string.Equals, so it is ordinal and case sensitive. The first
            // subcategory with the name is returned, or null when none matches or the parent
            // category lookup gives null.
            return c.SubCategories.Cast<Category>().Where(sc => string.Equals(sc?.Name,subCategoryName)).FirstOrDefault();
        }

        public static GraphicsStyle CreateGraphicsStyle(Document document,
            BuiltInCategory category, string subCategoryName,
                Color color, GraphicsStyleType type)
        {
            Category createdCat = CreateSubCategory(document, category, subCategoryName);
            if (createdCat == null)
            {
                return null;
            }
            // The colour is written on every call, whether the subcategory was just made or
            // already existed.
            createdCat.LineColor = color;
            return createdCat.GetGraphicsStyle(type);
        }

        public static GraphicsStyle CreateGraphicsStyle(Document document,
            BuiltInCategory category, LineStyle ls, bool overrideStyle = false)
        {
            var createdCat = FindSubCategory(document, category, ls.Name);
            // An existing subcategory is returned with its settings untouched unless overrideStyle
            // is set; a new one is always configured.
            bool needSet = overrideStyle;
            if (createdCat == null)
            {
                needSet = true;
                createdCat = CreateSubCategory(document, category, ls.Name);
            }

            if (needSet)
            {
                createdCat.LineColor = ls.Color;
                createdCat.SetLineWeight(ls.Weight, ls.Type);
                LinePatternElement lpe = null;

                // An empty PatternName selects the enum path, so a style made with the
                // CommonLinePatterns constructor ends in CreateLinePattern, where Undefined throws
                // ArgumentOutOfRangeException. A name with no matching element leaves lpe null,
                // and the pattern is then not set.
                if (string.IsNullOrEmpty(ls.PatternName))
                {
                    lpe = CreateLinePattern(document, ls.Pattern);
                }
                else
                {
                    lpe = LinePatternElement.GetLinePatternElementByName(document, ls.PatternName);
                }

                if (lpe != null)
                    createdCat.SetLinePatternId(lpe.Id, ls.Type);
            }

            return createdCat.GetGraphicsStyle(ls.Type);
        }

        public static GraphicsStyle CreateGraphicsStyle(Document document,
            BuiltInCategory category, string subCategoryName,
            Color color, ElementId linePatternId, GraphicsStyleType type)
        {
            Category createdCat = CreateSubCategory(document, category, subCategoryName);
            if (createdCat == null)
            {
                return null;
            }
            createdCat.LineColor = color;
            createdCat.SetLinePatternId(linePatternId, type);
            return createdCat.GetGraphicsStyle(type);
        }

        public static LinePatternElement CreateLinePattern(Document document,
            string name, List<LinePatternSegment> lineSegments)
        {
            LinePatternElement lpe =
            LinePatternElement.GetLinePatternElementByName(
                    document, name);

            // An existing element with this name is returned as is, so lineSegments are used only
            // when the pattern is first created.
            if (lpe == null)
            {
                var lp = new LinePattern(name);
                lp.SetSegments(lineSegments);
                lpe = LinePatternElement.Create(document, lp);
            }
            return lpe;
        }

        public static LinePatternElement CreateLinePattern(Document document, CommonLinePatterns pattern)
        {
            switch (pattern)
            {
                case CommonLinePatterns.Dash:
                case CommonLinePatterns.DashDot:
                    var ls = LinePatternSegments(pattern);
                    return CreateLinePattern(document, LinePatternName(pattern), ls);
                case CommonLinePatterns.Solid:
                    // Solid is Revit's built-in pattern and is fetched by id rather than created;
                    // Undefined and any other value throw.
                    ElementId solidElementId = LinePatternElement.GetSolidPatternId();
                    return document.GetElement(solidElementId) as LinePatternElement;
                default:
                    throw new ArgumentOutOfRangeException(nameof(pattern), pattern, null);
            }
        }

        private static string LinePatternName(CommonLinePatterns pattern)
        {
            switch (pattern)
            {
                case CommonLinePatterns.Dash:
                    return "Dash";
                case CommonLinePatterns.DashDot:
                    return "Dash dot";
                case CommonLinePatterns.Solid:
                    return "Solid";
                default:
                    throw new ArgumentOutOfRangeException(nameof(pattern), pattern, null);
            }
        }
        private static List<LinePatternSegment> LinePatternSegments(CommonLinePatterns pattern)
        {
            List<LinePatternSegment> result = new List<LinePatternSegment>();
            switch (pattern)
            {
                case CommonLinePatterns.Dash:
                    // Dash uses one dash and one space of equal length. DashDot uses a longer
                    // dash, a space, a zero-length dot and the same space again. Lengths are in
                    // the document's internal units.
                    result.Add(new LinePatternSegment(LinePatternSegmentType.Dash, 0.010416));
                    result.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.010416));
                    break;
                case CommonLinePatterns.DashDot:
                    result.Add(new LinePatternSegment(LinePatternSegmentType.Dash, 0.02083));
                    result.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.015625));
                    result.Add(new LinePatternSegment(LinePatternSegmentType.Dot, 0.0));
                    result.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.015625));
                    break;
                case CommonLinePatterns.Solid:
                    throw new InvalidOperationException("Solid is built in line pattern, no custom segments provided.");
                default:
                    throw new ArgumentOutOfRangeException(nameof(pattern), pattern, null);
            }

            return result;
        }
    }
}

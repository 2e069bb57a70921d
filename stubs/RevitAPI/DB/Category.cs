// Stand-in for the host's (Autodesk Revit) categories: the document settings hold one category per
// built-in category, each with its subcategories and graphics styles.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class Settings
    {
        internal Settings(Document document)
        {
            Categories = new Categories(document);
        }

        public Categories Categories { get; }
    }

    public partial class Categories : IEnumerable
    {
        private readonly Document document;
        private readonly Dictionary<int, Category> items = new Dictionary<int, Category>();

        internal Categories(Document document)
        {
            this.document = document;
        }

        public Category this[BuiltInCategory categoryId]
        {
            get => Get(categoryId);
        }

        private Category Get(BuiltInCategory categoryId)
        {
            if (!items.TryGetValue((int)categoryId, out var c))
            {
                // Categories here are named after their enum name less its OST_ prefix, so
                // OST_GenericModel gives GenericModel, while Revit gives its categories their
                // display names, such as Generic Models.
                items[(int)categoryId] = c = new Category(document, new ElementId(categoryId), categoryId.ToString().Replace("OST_", ""));
            }
            return c;
        }

        public Category NewSubcategory(Category parentCategory, string name)
        {
            document.EnsureModifiable();
            if (parentCategory.SubCategories.Contains(name))
            {
                throw new Exceptions.ArgumentException("The subcategory already exists.");
            }
            var sub = new Category(document, null, name);
            parentCategory.SubCategories.Insert(name, sub);
            return sub;
        }

        public IEnumerator GetEnumerator() => items.Values.GetEnumerator();
    }

    public partial class Category
    {
        private readonly Dictionary<GraphicsStyleType, GraphicsStyle> styles = new Dictionary<GraphicsStyleType, GraphicsStyle>();
        private readonly Dictionary<GraphicsStyleType, int> lineWeights = new Dictionary<GraphicsStyleType, int>();
        private readonly Dictionary<GraphicsStyleType, ElementId> linePatterns = new Dictionary<GraphicsStyleType, ElementId>();

        internal Category(Document document, ElementId id, string name)
        {
            Document = document;
            Name = name;
            // A subcategory is backed by its projection graphics style, whose id it shares.
            Id = id ?? GetGraphicsStyle(GraphicsStyleType.Projection).Id;
        }

        internal Document Document { get; }

        public ElementId Id { get; }

        public string Name { get; }

        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();

        public Color LineColor { get; set; } = new Color(0, 0, 0);

        /// <summary>
        /// This stub stores any weight as given, while Revit throws for a line weight outside its
        /// allowed range.
        /// </summary>
        public void SetLineWeight(int lineWeight, GraphicsStyleType graphicsStyleType) => lineWeights[graphicsStyleType] = lineWeight;

        public void SetLinePatternId(ElementId linePatternId, GraphicsStyleType graphicsStyleType) => linePatterns[graphicsStyleType] = linePatternId;

        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType graphicsStyleType)
        {
            if (!styles.TryGetValue(graphicsStyleType, out var s))
            {
                styles[graphicsStyleType] = s = Document.ByHost(() => new GraphicsStyle(Document) { GraphicsStyleCategory = this, GraphicsStyleType = graphicsStyleType, Name = Name });
            }
            return s;
        }
    }

    public partial class CategoryNameMap : IEnumerable
    {
        private readonly Dictionary<string, Category> items = new Dictionary<string, Category>();

        public bool Contains(string key) => items.ContainsKey(key);

        public bool Insert(string key, Category item)
        {
            if (items.ContainsKey(key)) return false;
            items[key] = item;
            return true;
        }

        public Category this[string key] => items.TryGetValue(key, out var c) ? c : null;

        public IEnumerator GetEnumerator() => items.Values.GetEnumerator();
    }

    /// <summary>
    /// Only the projection style exists in this stub, while Revit's enum also has a cut style.
    /// </summary>
    public enum GraphicsStyleType
    {
        Projection
    }

    public partial class GraphicsStyle : Element
    {
        internal GraphicsStyle(Document document) : base(document)
        {
        }

        public Category GraphicsStyleCategory { get; internal set; }

        public GraphicsStyleType GraphicsStyleType { get; internal set; }
    }
}

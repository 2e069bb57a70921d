// Stand-in for the host's (Autodesk Revit) rendering appearance assets of materials: named asset
// properties edited inside an edit scope.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class AppearanceAssetElement : Element
    {
        internal AppearanceAssetElement(Document document, Visual.Asset asset) : base(document)
        {
            Asset = asset;
        }

        internal Visual.Asset Asset { get; }
    }
}

namespace Autodesk.Revit.DB.Visual
{
    public abstract partial class AssetProperty
    {
        public string Name { get; }

        /// <summary>
        /// Always true here; the host returns false for properties that cannot be edited.
        /// </summary>
        public bool IsEditable() => true;
    }

    public partial class AssetPropertyDouble : AssetProperty
    {
        private AssetPropertyDouble() { }

        public double Value { get; set; }
    }

    public partial class AssetPropertyDoubleArray4d : AssetProperty
    {
        private AssetPropertyDoubleArray4d() { }

        internal Color Color { get; private set; }

        public void SetValueAsColor(Color color) => Color = color;
    }

    public partial class Asset
    {
        private Asset() { }

        private readonly List<AssetProperty> properties;

        public AssetProperty FindByName(string name) => properties.FirstOrDefault(p => p.Name == name);
    }

    public partial class AppearanceAssetEditScope
    {
        private readonly Document document;

        public AppearanceAssetEditScope(Document document) { this.document = document; }

        public Asset Start(ElementId assetElementId)
        {
            return (document.GetElement(assetElementId) as AppearanceAssetElement)?.Asset;
        }

        /// <summary>
        /// Empty here, and updateAssetPreview is ignored; the host ends the scope here and saves
        /// the edits.
        /// </summary>
        public void Commit(bool updateAssetPreview)
        {
        }
    }
}

/*
 * Holds a product's imported content records keyed by content type, with one record per type;
 * adding a record replaces the one of the same type. DisposeInternal disposes every record and
 * empties the set. The file also exposes the product family's stored category as a
 * BuiltInCategory.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CProductImportedContentInfo
    {
        public CProductImportedContentInfo(BuiltInCategory productCategoryIn)
        {
            productCategory = productCategoryIn;
        }

        /// <summary>
        /// The category of the product the content is imported into.
        /// </summary>
        public BuiltInCategory productCategory { get; private set; }
    }

    public partial class CProductImportedContentInfoSet
    {
        public CProductImportedContentInfoSet()
        {
            m_importedContentInfoSet = new Dictionary<int, CProductImportedContentInfo>();
        }

        /// <summary>
        /// The imported content of the kind, or null when the product has none.
        /// </summary>
        public CProductImportedContentInfo importedContentInfo(ImportedContentType contentType)
        {
            CProductImportedContentInfo info;
            // A type with no record gives null rather than throwing.
            return m_importedContentInfoSet.TryGetValue((int)contentType, out info) ? info : null;
        }

        public void add(CProductImportedContentInfo info)
        {
            // The type is stored as an int key, and a record of the same type is replaced in the
            // dictionary.
            m_importedContentInfoSet[(int)info.importedContentTypeId] = info;
        }

        private void DisposeInternal()
        {
            // Each record is disposed before the dictionary is cleared.
            foreach (CProductImportedContentInfo info in m_importedContentInfoSet.Values)
            {
                info.Dispose();
            }
            m_importedContentInfoSet.Clear();
        }
    }

    public partial class CProductFamily
    {
        public BuiltInCategory builtInCategory
        {
            // After createProductFamily this is never INVALID, because an invalid category falls
            // back to Generic Models.
            get { return (BuiltInCategory)m_rfaCategory; }
        }
    }
}

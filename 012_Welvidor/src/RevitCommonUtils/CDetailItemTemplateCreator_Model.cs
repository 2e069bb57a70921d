using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CDetailItemTemplateCreator
    {
        /// <summary>
        /// A creator of detail item templates from the symbol model, drawn on the sheet view.
        /// </summary>
        public unsafe CDetailItemTemplateCreator(Document documentIn, string mrvContentFolder, CMcSymbolModel* mcsModel, View sheetView)
            : base(documentIn, mrvContentFolder)
        {
            m_mcsModel = mcsModel;
            m_sheetView = sheetView;
        }

        private void releaseManagedResources()
        {
            m_sheetView = null;
            releaseNativeResources();
        }

        // The symbol model belongs to the caller; only the reference is dropped.
        private unsafe void releaseNativeResources()
        {
            m_mcsModel = null;
        }
    }
}

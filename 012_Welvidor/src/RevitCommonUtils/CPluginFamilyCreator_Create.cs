/*
 * Turns the plugin family XML stream into a family symbol in the project. It reads the XML, opens
 * the product database into a CQbase on the native heap, builds the product family and applies the
 * XML's overrides, then hands everything to CFamilyCreator. The CQbase is closed and freed in the
 * finally block on every path, including early returns.
 */
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CPluginFamilyCreator
    {
        /// <summary>
        /// The family the XML describes: opens its product database, makes the product family
        /// with the XML's overrides and creates it in the project. Null on any failure (traced).
        /// </summary>
        public unsafe FamilySymbol CreateFamily()
        {
            if (!m_xmlParser.openXmlForRead(m_xmlStream))
            {
                StaticUtils.traceError(m_app, "Plugin family XML could not be read: " + m_xmlParser.errorDesc());
                return null;
            }
            string templateFolder = "";
            // The CQbase is allocated and zeroed on the native heap so it can be passed as a
            // pointer; the finally block closes and frees it.
            CQbase* qb = (CQbase*)std.Crt.@new((ulong)sizeof(CQbase));
            *qb = default(CQbase);
            try
            {
                // openQb also fills templateFolder, which CFamilyCreator receives below.
                if (!openQb(ref templateFolder, qb))
                {
                    return null;
                }
                using (CProductFamily productFamily = createProductFamily(qb))
                {
                    if (productFamily == null)
                    {
                        StaticUtils.traceError(m_app, "Product family could not be made from the XML");
                        return null;
                    }
                    // The build flags are overridden only after the model parameters were
                    // overridden successfully, and either failure returns null.
                    if (!overrideQModelParams(qb, productFamily) || !overrideQModelBuildFlags(productFamily))
                    {
                        return null;
                    }
                    using (CFamilyCreator creator = new CFamilyCreator(m_app, m_project, templateFolder, qb))
                    {
                        // The product family and the creator are both disposed after CreateFamily
                        // returns.
                        return creator.CreateFamily(productFamily, null);
                    }
                }
            }
            finally
            {
                qb->close();
                std.Crt.delete(qb);
            }
        }
    }
}

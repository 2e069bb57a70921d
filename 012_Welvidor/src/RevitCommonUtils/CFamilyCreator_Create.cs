using System;
using System.Collections;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Welvidor.TemplateUtils;

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyCreator
    {
        /// <summary>
        /// Builds the product's family from its template, saves it as an rfa file in the temp
        /// folder and loads it into the project in the project's transaction. Returns the product's
        /// type (activated, with the product's data stored on it), or null when the family could
        /// not be made; the symbol goes into the collection under the product id.
        /// </summary>
        public unsafe FamilySymbol CreateFamily(CProductFamily productFamily, Transaction projDocTr, ref IDictionary createdSymbols)
        {
            m_productFamily = productFamily;
            string templateName = familyTemplateName(productFamily);
            if (templateName == null)
            {
                StaticUtils.traceError(m_app, "CFamilyCreator: no family template for part class " + productFamily.partClassId);
                return null;
            }
            Document familyDoc = m_app.NewFamilyDocument(Path.Combine(m_templateFolder, templateName));
            using (Transaction tr = new Transaction(familyDoc, "Family category"))
            {
                tr.Start();
                familyDoc.OwnerFamily.FamilyCategory = familyDoc.Settings.Categories[productFamily.builtInCategory];
                tr.Commit();
            }
            bool created;
            using (CFamilyBuilder builder = productFamily.isStatic
                ? (CFamilyBuilder)new CFamilyBuilderStatic(m_app, m_project, m_templateFolder, m_qb, productFamily, familyDoc)
                : new CFamilyBuilderParametric(m_app, m_project, m_templateFolder, m_qb, productFamily, familyDoc))
            {
                COperationResult result = new COperationResult();
                Document completeFamilyDocument = null;
                created = builder.createCompleteFamily(ref completeFamilyDocument, ref result);
                foreach (COperationResultMessage message in result)
                {
                    StaticUtils.traceError(m_app, message.objectId + ": " + message.description);
                }
            }
            string rfaName = !String.IsNullOrEmpty(productFamily.familyName) ? productFamily.familyName : productFamily.productId;
            StaticUtils.RemoveIllegalRfaCharacters(ref rfaName);
            string rfaPath = Path.Combine(StaticUtils.getTempPath(), rfaName + ".rfa");
            SaveAsOptions saveAsOpts = new SaveAsOptions();
            saveAsOpts.OverwriteExistingFile = true;
            if (!created || !saveAndClose(familyDoc, saveAsOpts, rfaPath))
            {
                if (!created) familyDoc.Close(false);
                return null;
            }

            bool ownTransaction = projDocTr == null || projDocTr.GetStatus() != TransactionStatus.Started;
            Transaction loadTr = ownTransaction ? new Transaction(m_project, "Load family") : projDocTr;
            if (ownTransaction) loadTr.Start();
            Family family;
            if (!m_project.LoadFamily(rfaPath, new AutomaticFamilyLoadOptions(), out family) || family == null)
            {
                if (ownTransaction) loadTr.RollBack();
                return null;
            }
            FamilySymbol symbol = family.GetFamilySymbolIds().Select(id => m_project.GetElement(id) as FamilySymbol)
                .OrderBy(s => s.Name == productFamily.symbolName ? 0 : 1).FirstOrDefault();
            if (symbol != null)
            {
                symbol.Activate();
                storeProductData(symbol, productFamily);
                productFamily.setSymbolParameters(symbol);
                if (createdSymbols != null)
                {
                    createdSymbols[productFamily.productId] = symbol;
                }
            }
            if (ownTransaction) loadTr.Commit();
            return symbol;
        }

        /// <summary>
        /// Stores the product's data on the family of its type: its family id and, unless
        /// removeQpdData, its data block from the product database.
        /// </summary>
        private unsafe void storeProductData(FamilySymbol symbol, CProductFamily productFamily)
        {
            CMagiProductData productData = new CMagiProductData(symbol.Family);
            productData.productFamilyId = productFamily.familyId;
            CQbDataConverter qbData = null;
            if (!removeQpdData && m_qb != null && QpdUtils.getProductQbData(m_qb, "", new CQbProductKey(productFamily.productId, productFamily.partClassId), 0, ref qbData))
            {
                productData.qpdHex = qbData.ToString();
            }
        }

        /// <summary>
        /// The family template of the product: its own, else the template catalogue's for its
        /// category, part class, hosting and geometry kind.
        /// </summary>
        private static string familyTemplateName(CProductFamily productFamily)
        {
            if (productFamily.familyTemplate != null)
            {
                return productFamily.familyTemplate;
            }
            CTemplate template = TemplateXMLDB.getTemplate(productFamily.builtInCategory.ToString(), productFamily.partClassId, productFamily.hostType, productFamily.familyGeometryType);
            return template != null ? template.Name : null;
        }

        /// <summary>
        /// The family of the product in the product data: opens the data as the product database
        /// with the dictionary beside this assembly, makes the product family of the part class
        /// named by the product record's class and creates it in the project. Failures are in the
        /// result.
        /// </summary>
        public unsafe COperationResult CreateFamily(CProductDataSettings settings, Transaction projDocTr, ref FamilySymbol familySymbol)
        {
            COperationResult result = new COperationResult();
            string qpdPath = StaticUtils.getTempFileName();
            CQbase* qb = (CQbase*)std.Crt.@new((ulong)sizeof(CQbase));
            *qb = default(CQbase);
            try
            {
                File.WriteAllBytes(qpdPath, settings.SourceQb != null ? settings.SourceQb.ToArray() : new byte[0]);
                if (!QpdUtils.openQb(qb, Path.Combine(Path.GetDirectoryName(typeof(CFamilyCreator).Assembly.Location), "MagiQPD.ddq"), qpdPath, true))
                {
                    result.addMessage(COperationResultMessage.MessageType.Error, settings.ProductID, "Product data could not be opened");
                    return result;
                }
                string partClassName = qb->productClassName(settings.ProductID);
                if (partClassName == null)
                {
                    result.addMessage(COperationResultMessage.MessageType.Error, settings.ProductID, "Product not found in the product data");
                    return result;
                }
                int partClassId = QpdUtils.partClassNameToId(partClassName);
                settings.GetProductDimensions();
                string rfaName = String.IsNullOrEmpty(settings.RfaName) ? settings.ProductID : settings.RfaName;
                using (CProductFamily productFamily = CProductFamily.createProductFamily(qb, partClassId, settings.ProductID, settings.Width, settings.Height, rfaName, settings.ProductID, ""))
                {
                    if (productFamily == null)
                    {
                        result.addMessage(COperationResultMessage.MessageType.Error, settings.ProductID, "No family kind for part class " + partClassId);
                        return result;
                    }
                    m_qb = qb;
                    familySymbol = CreateFamily(productFamily, projDocTr);
                    if (familySymbol == null)
                    {
                        result.addMessage(COperationResultMessage.MessageType.Error, settings.ProductID, "Family could not be created");
                    }
                }
            }
            catch (Exception ex)
            {
                result.addMessage(COperationResultMessage.MessageType.Error, settings.ProductID, ex.Message);
            }
            finally
            {
                m_qb = null;
                qb->close();
                std.Crt.delete(qb);
                StaticUtils.deleteDiskFile(qpdPath);
            }
            return result;
        }

        /// <summary>
        /// Sets the product's type parameters on the symbol; with a nested 2D symbol family its
        /// text and label parameters too.
        /// </summary>
        public bool setSymbolParameters(FamilySymbol symbol, FamilySymbol twoDSymbol)
        {
            if (m_productFamily == null)
            {
                return false;
            }
            bool result = m_productFamily.setSymbolParameters(symbol);
            if (twoDSymbol != null && symbol.Family != null)
            {
                Document familyDoc = m_project.EditFamily(symbol.Family);
                result = result && CFamilyBuilder.addTextAndLabelTwoDSymbolParameters(familyDoc, twoDSymbol, m_productFamily.partClassId, m_productFamily.twoDtemplateType);
            }
            return result;
        }
    }
}

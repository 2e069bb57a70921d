/*
 * Reads settings from an XML parser to open a copy of a product database and build a product
 * family object from it. openQb copies the QPD file named in the XML to a temporary path chosen at
 * construction, then opens that copy together with the DDQ file. createProductFamily reads the
 * part class, product ID and RFA names, builds the family, and fills in duct or radiator sizes.
 * Two further methods adjust the query-model parameters and geometry build flags from optional XML
 * entries. Dispose releases the parser and deletes the temporary copy, whether it is called
 * directly or from the finalizer.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;

namespace Welvidor.RevitCommonUtils
{
    public partial class CPluginFamilyCreator : IDisposable
    {
        Application m_app;
        Document m_project;
        System.IO.Stream m_xmlStream;

        CXmlParser m_xmlParser;

        /// <summary>
        /// Receives the copied QPD file; set to null when the copy fails so that Dispose skips
        /// deleting it.
        /// </summary>
        string m_tempQpdPath;

        public CPluginFamilyCreator(Application application, Document project, System.IO.Stream xmlStream)
        {
            m_app = application;
            m_project = project;
            m_xmlStream = xmlStream;

            m_xmlParser = new CXmlParser();
            // The temporary name is chosen once here, so openQb and Dispose both work on the same
            // path.
            m_tempQpdPath = StaticUtils.getTempFileName();
        }

        ~CPluginFamilyCreator()
        {
            this.Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs the same cleanup from Dispose and from the finalizer; the disposing flag is not
        /// consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_xmlParser != null)
            {
                m_xmlParser.Dispose();
            }
            if (m_tempQpdPath != null)
            {
                try
                {
                    // A failed delete is only traced, so disposal does not throw from here.
                    System.IO.File.Delete(m_tempQpdPath);
                }
                catch (System.Exception ex)
                {
                    StaticUtils.traceError(m_app, ex.Message);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns true when QModelParams is absent or empty, because then there is nothing to
        /// override; otherwise the product family's result is returned.
        /// </summary>
        unsafe private bool overrideQModelParams(CQbase* qb, CProductFamily productFamily)
        {
            string qmodelParams = "";
            if (!m_xmlParser.queryStringValue("//QModelParams", ref qmodelParams))
            {
                return true;
            }

            if (String.IsNullOrEmpty(qmodelParams))
            {
                return true;
            }

            return productFamily.overrideQModelParams(qb, qmodelParams);
        }
        /// <summary>
        /// If either CatalogueMode or RemoveInvisibleGeometry is missing, the family's current flag
        /// is left as it is and the method still reports success.
        /// </summary>
        private bool overrideQModelBuildFlags(CProductFamily productFamily)
        {
            int catalogueMode = 0;
            int removeInvisible = 0;

            if (!m_xmlParser.queryIntValue("//CatalogueMode", ref catalogueMode))
            {
                return true;
            }
            if (!m_xmlParser.queryIntValue("//RemoveInvisibleGeometry", ref removeInvisible))
            {
                return true;
            }

            // Catalogue 1 with remove 1 drops all non-existing items, and catalogue 0 with remove
            // 1 drops catalogue items marked invisible. Every other pair, for example any pair
            // with remove 0, drops all catalogue user items.
            if (catalogueMode == 1 && removeInvisible == 1)
                productFamily.qGeometryLevelForConversion = QmodelGeometryBuildFalg.DropAllNotExistingItems;
            else if (catalogueMode == 0 && removeInvisible == 1)
                productFamily.qGeometryLevelForConversion = QmodelGeometryBuildFalg.DropCatItemsMarkedInvisible;
            else
                productFamily.qGeometryLevelForConversion = QmodelGeometryBuildFalg.DropAllCatUserItems;

            return true;
        }
        /// <summary>
        /// templateFolder is filled for the caller by reference. All three XML paths must be
        /// present before any file work starts.
        /// </summary>
        unsafe private bool openQb(ref string templateFolder, CQbase* qb)
        {
            string filePathQpd = "";
            string filePathDdq = "";
            

            if (!m_xmlParser.queryStringValue("//QPD/Filename", ref filePathQpd))
            {
                StaticUtils.traceError(m_app, "qpd file path missing from XML");
                return false;
            }
            if (!m_xmlParser.queryStringValue("//DDQ/Filename", ref filePathDdq))
            {
                StaticUtils.traceError(m_app, "ddq file path missing from XML");
                return false;
            }
            if (!m_xmlParser.queryStringValue("//TemplateFolder", ref templateFolder))
            {
                StaticUtils.traceError(m_app, "Template folder missing from XML");
                return false;
            }
            try
            {
                // The database is opened from this copy, not from the original path; overwrite
                // lets the copy replace whatever is already at the temporary path.
                System.IO.File.Copy(filePathQpd, m_tempQpdPath, true);
            }
            catch (System.Exception ex)
            {
                StaticUtils.traceError(m_app, ex.Message);
                // Clearing the path stops Dispose from trying to delete it.
                m_tempQpdPath = null;
                return false;
            }
            if (!QpdUtils.openQb(qb, filePathDdq, m_tempQpdPath, true))
            {
                StaticUtils.traceError(m_app, "Open Qb failed");
                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns null when the XML has neither a class id nor a class name, when ProductID is
        /// missing, or when the family factory returns null.
        /// </summary>
        unsafe private CProductFamily createProductFamily(CQbase* qb)
        {
            CProductFamily productFamily;
            CDuctComponentFamily ductComponentFamily = null;
            CRadiatorFamily radiatorFamily = null;

            string productName = "";
            string familyRfaName = "";
            string smybolRfaName = "";
            string rfaName = "";
            string templateFolder = "";

            int partClassId = 0;

            string qpdClass = "";

            // A numeric class id takes priority; the class name is converted to an id only when
            // the id is absent.
            if (!m_xmlParser.queryIntValue("//QPDClass/Id", ref partClassId))
            {
                if (m_xmlParser.queryStringValue("//QPDClass/Name", ref qpdClass))
                {
                    partClassId = QpdUtils.partClassNameToId(qpdClass);
                }
                else
                {
                    return null;
                }
            }

            if (m_xmlParser.queryStringValue("//ProductID", ref productName) != true)
            {
                return null;
            }
            
            // RfaName is optional; when it is missing, familyRfaName stays empty.
            if (m_xmlParser.queryStringValue("//RfaName", ref familyRfaName))
            {
                StaticUtils.RemoveIllegalRfaCharacters(ref familyRfaName);
            }

            // The product ID, with illegal characters removed, doubles as the rfaName.
            rfaName = productName;
            StaticUtils.RemoveIllegalRevitCharacters(ref rfaName);

            m_xmlParser.queryStringValue("//TemplateFolder", ref templateFolder);
            m_xmlParser.queryStringValue("//SymbolRfaName", ref smybolRfaName);
            // The symbol file name is turned into a path under the template folder, for example
            // folder C:\T and name S.rfa give C:\T\S.rfa. When TemplateFolder is missing, the
            // result starts with a backslash.
            if (!String.IsNullOrEmpty(smybolRfaName))
            {
                smybolRfaName = templateFolder + "\\" + smybolRfaName;
            }

            productFamily = CProductFamily.createProductFamily(
                                qb,
                                partClassId,
                                productName,
                                0,
                                0,
                                familyRfaName,
                                rfaName,
                                smybolRfaName);

            if (productFamily == null)
            {
                return null;
            }

            {   // duct family
                int ductWidth = 0;
                m_xmlParser.queryIntValue("//ProductSize/Width", ref ductWidth);
                // No size is applied unless the width is positive; the height stays 0 when it is
                // absent.
                if (ductWidth > 0)
                {
                    int ductHeight = 0;
                    m_xmlParser.queryIntValue("//ProductSize/Height", ref ductHeight);

                    // The comparison uses exact types, so subclasses of these family types get no
                    // size.
                    if (productFamily.GetType() == typeof(CDuctComponentFamily))
                    {
                        ductComponentFamily = (CDuctComponentFamily)productFamily;
                        // A positive height gives a two-value size; otherwise only the width is
                        // passed to the size constructor.
                        if (ductHeight > 0)
                            *ductComponentFamily.ductSize = new CAD_DUCT_SIZE((short)ductWidth, (short)ductHeight);
                        else
                            *ductComponentFamily.ductSize = new CAD_DUCT_SIZE((short)ductWidth);
                    }
                    else if (productFamily.GetType() == typeof(CRadiatorFamily))
                    {
                        radiatorFamily = (CRadiatorFamily)productFamily;
                        // For a radiator, width and height become length and height, narrowed to
                        // short; the height may be 0.
                        radiatorFamily.length = (short)ductWidth;
                        radiatorFamily.height = (short)ductHeight;
                    }
                }
            }

            return productFamily;
        }
    }
}

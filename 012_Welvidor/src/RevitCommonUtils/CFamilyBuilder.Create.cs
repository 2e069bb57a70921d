/*
 * Sets up family builders: the abstract base constructor stores the application, the project and
 * family documents, the template folder, the product database pointer and the current product
 * family, and the static, parametric and DXF builders pass their arguments straight to it. Each
 * builder starts with an empty list of product families and with both the first-type and last-type
 * flags set. It also takes its nested and radial array template names from the product family. A
 * static helper gathers a product family's parameter definitions into a set keyed by name.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public abstract partial class CFamilyBuilder
    {
        protected unsafe CFamilyBuilder(Autodesk.Revit.ApplicationServices.Application app, Document projectDocument, string templateFolder,
            CQbase* qb, CProductFamily productFamily, Document familyDocument)
        {
            m_app = app;
            m_projectDocument = projectDocument;
            m_templateFolder = templateFolder;
            // The database pointer is kept as given and may be null; the methods that use it check
            // it for null before calling through it.
            m_qb = qb;
            m_currentProductFamily = productFamily;
            m_productFamilies = new List<CProductFamily>();
            m_familyDocument = familyDocument;
            // Both flags start true, so a fresh builder treats its one type as both first and
            // last; addType clears m_isFirstType once a type is selected.
            m_isFirstType = true;
            m_isLastType = true;
            // productFamily must be non-null, since its template names are read here.
            m_genericNestedTemplateName = productFamily.nestedFamilyTemplateName;
            m_genericRadialArrayTemplateName = productFamily.radialArrayFamilyTemplateName;
        }

        /// <summary>
        /// The product's family parameters as type catalogue columns.
        /// </summary>
        public static bool setRfaParameters(Document familyDocument, CProductFamily productFamily, ref SortedDictionary<string, CFamilyParamDef> paramSet)
        {
            foreach (CFamilyParamDef def in productFamily.familyParams)
            {
                // A definition whose name is already in paramSet replaces the earlier entry, so
                // each name appears once.
                paramSet[def.name] = def;
            }
            // The result is true in every case; entries already in paramSet stay unless a name
            // matches.
            return true;
        }
    }

    public partial class CFamilyBuilderStatic
    {
        public unsafe CFamilyBuilderStatic(Autodesk.Revit.ApplicationServices.Application app, Document projectDocument, string templateFolder,
            CQbase* qb, CProductFamily productFamily, Document familyDocument)
            : base(app, projectDocument, templateFolder, qb, productFamily, familyDocument)
        {
        }
    }

    public partial class CFamilyBuilderParametric
    {
        public unsafe CFamilyBuilderParametric(Autodesk.Revit.ApplicationServices.Application app, Document projectDocument, string templateFolder,
            CQbase* qb, CProductFamily productFamily, Document familyDocument)
            : base(app, projectDocument, templateFolder, qb, productFamily, familyDocument)
        {
            // Only the parametric builder keeps a connector location table, and it is empty at
            // construction.
            m_connectorLocationTbl = new List<string>();
        }
    }
}

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyBuilderDXF
    {
        public unsafe CFamilyBuilderDXF(Autodesk.Revit.ApplicationServices.Application app, Autodesk.Revit.DB.Document projectDocument, string templateFolder,
            CQbase* qb, CProductFamily productFamily, Autodesk.Revit.DB.Document familyDocument)
            : base(app, projectDocument, templateFolder, qb, productFamily, familyDocument)
        {
        }
    }
}

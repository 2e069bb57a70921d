/*
 * Creates and sets up product families. createProductFamily picks a subclass by part class id,
 * stores the product's names and its product database strings, and chooses a Revit category. It
 * then runs setProductSize and the init steps in a fixed order before it sets m_initOk. Subclasses
 * keep their size in their own way through the setProductSize override. The file also replaces the
 * model parameter string and copies family parameter defaults into the type catalogue set and into
 * the current family type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CProductFamily
    {
        /// <summary>
        /// The product family of the part class: a family kind per part class range, filled with
        /// the product's names and sizes and, from its records in the product database, its
        /// family id (a variant's qpdFamilyId, else its own) and model parameters.
        /// Null for a part class no family kind is made for.
        /// </summary>
        public static unsafe CProductFamily createProductFamily(CQbase* qb, int partClassId, string productId, short width, short length, string familyName, string symbolName, string twoDSymbolName)
        {
            // An unsupported part class returns null before anything is read from the product
            // database.
            CProductFamily family = newFamilyOfPartClass(partClassId);
            if (family == null)
            {
                return null;
            }
            family.m_partClassId = partClassId;
            family.m_productId = productId;
            family.m_familyName = familyName;
            family.m_symbolName = symbolName;
            family.m_twoDFilename = twoDSymbolName;
            // When the product has no qpdFamilyId, the product id itself is used as the family id.
            family.m_familyId = qb->productString(productId, "qpdFamilyId") ?? productId;
            family.m_rfaParams = qb->productString(productId, "QModelParams");
            // Every collection starts empty so the init steps below can fill it.
            family.m_familyParams = new List<CFamilyParamDef>();
            family.m_builtInFamilyParams = new List<CParamDef>();
            family.m_rfaConnectors = new List<CRevFamilyConnector>();
            family.m_rfaNonElectricalConnectors = new List<CRevFamilyConnector>();
            family.m_rfaElectricalConnectors = new List<CRevFamilyConnector>();
            family.m_userSharedParameterSet = new List<CSharedParamDef>();
            family.m_ifcSharedParameterSet = new Dictionary<CSharedParamId, string>();
            family.m_typeCatalogDataSet = new SortedDictionary<string, CFamilyParamDef>();
            family.m_importedContentInfoSet = new CProductImportedContentInfoSet();
            family.options = new CFamilyCreateOptions();
            // This is the default geometry flag, which callers can change through
            // qGeometryLevelForConversion.
            family.m_qmodelGeometryFlag = QmodelGeometryBuildFalg.DropAllCatUserItems;
            try
            {
                // An InvalidOperationException from the category lookup is treated the same as an
                // INVALID result.
                family.m_rfaCategory = (int)QpdUtils.getDefaultBuiltInCategory(partClassId);
            }
            catch (InvalidOperationException)
            {
                family.m_rfaCategory = (int)BuiltInCategory.INVALID;
            }
            // Both cases end as Generic Models, so m_rfaCategory is never INVALID once this method
            // has run.
            if (family.m_rfaCategory == (int)BuiltInCategory.INVALID)
            {
                family.m_rfaCategory = (int)BuiltInCategory.OST_GenericModel;
            }
            // The size is set before the init steps, and the init steps run after m_rfaParams and
            // the collections are in place.
            family.setProductSize(width, length);
            family.initRfaParams(qb);
            family.initBuiltInFamilyParams();
            family.initFamilyParams(qb, null);
            // m_initOk is set only when every step above returned without throwing.
            family.m_initOk = true;
            return family;
        }

        private static CProductFamily newFamilyOfPartClass(int partClassId)
        {
            switch (partClassId)
            {
                case 201: case 202: case 207: case 208:
                    return new CAirTerminalFamily();
                case 203: case 204: case 205: case 206: case 209:
                    return new CDuctComponentFamily();
                case 210:
                    return new CFanFamily();
                case 401:
                    return new CCoolingBeamFamily();
                case 402: case 308:
                    return new CPipeDeviceFamily();
                case 301: case 302:
                    return new CRadiatorFamily();
                case 303: case 304: case 305: case 306: case 307: case 320: case 422: case 1300:
                    return new CPipeComponentFamily();
                case 317:
                    return new CSubstationFamily();
                case 318:
                    return new CManifoldFamily();
                case 319:
                    return new CPumpFamily();
                case 330:
                    return new CPipeShuntFamily();
                case 309:
                    return new CWaterPointFamily();
                case 310:
                    return new CSprinklerFamily();
                case 421:
                    return new CGasDeviceFamily();
                case 1301:
                    return new CWaterMixingValveFamily();
                case 351: case 353:
                    return new CSewerPointFamily();
                case 352:
                    return new CSewerComponentFamily();
                case 501: case 508:
                    return new CDistributionBoxFamily();
                case 750: case 751:
                    return new CProductFamily();
                default:
                    // The condition amounts to 500 < id < 700. For example, 503 becomes an
                    // electrical family, 501 and 508 are caught above as distribution boxes, and
                    // 700 returns null.
                    if ((partClassId > 500 && partClassId < 600) || (partClassId >= 600 && partClassId < 700))
                    {
                        return new CElectricalFamily();
                    }
                    return null;
            }
        }

        /// <summary>
        /// The product's nominal width and length in mm, for the kinds that have a size.
        /// </summary>
        protected virtual void setProductSize(short width, short length)
        {
        }

        /// <summary>
        /// Exposes the geometry build flag that createProductFamily sets to DropAllCatUserItems.
        /// </summary>
        public QmodelGeometryBuildFalg qGeometryLevelForConversion
        {
            get { return m_qmodelGeometryFlag; }
            set { m_qmodelGeometryFlag = value; }
        }

        /// <summary>
        /// Values given for the product model's parameters ("name=value;...") replace those the
        /// product database gives.
        /// </summary>
        public unsafe bool overrideQModelParams(CQbase* qb, string qmodelParams)
        {
            // Null or empty text leaves m_rfaParams unchanged and returns false.
            if (String.IsNullOrEmpty(qmodelParams))
            {
                return false;
            }
            // The whole string is replaced; only the stored value changes, and initRfaParams is
            // not run again here.
            m_rfaParams = qmodelParams;
            return true;
        }

        /// <summary>
        /// The product's family parameters go to the type catalogue data set, and their values to
        /// the family type when it is the current type.
        /// </summary>
        public void setFamilyTypeParameters(Document familyDoc, FamilyType familyType)
        {
            FamilyManager familyManager = familyDoc.FamilyManager;
            // FamilyManager.Set writes to the current type, so values are written only when the
            // given type is current.
            bool isCurrent = familyType != null && familyManager.CurrentType == familyType;
            foreach (CFamilyParamDef def in m_familyParams)
            {
                if (m_typeCatalogDataSet != null)
                {
                    // Entries are keyed by name, so a later definition replaces an earlier one
                    // with the same name.
                    m_typeCatalogDataSet[def.name] = def;
                }
                FamilyParameter parameter = familyManager.get_Parameter(def.name);
                // This is the category-free binding, the same one getQmodelParameterSet creates.
                CCategoryBinding binding = def.categoryBinding(BuiltInCategory.INVALID);
                // Parameters missing from the document, or with no binding or no default value,
                // are only put into the catalogue.
                if (!isCurrent || parameter == null || binding == null || String.IsNullOrEmpty(binding.defaultValueStr))
                {
                    continue;
                }
                // Only Double, Integer and String storage get a value; ElementId parameters are
                // skipped.
                if (parameter.StorageType == StorageType.Double)
                    familyManager.Set(parameter, binding.defaultValueDouble);
                else if (parameter.StorageType == StorageType.Integer)
                    familyManager.Set(parameter, binding.defaultValueInt);
                else if (parameter.StorageType == StorageType.String)
                    familyManager.Set(parameter, binding.defaultValueStr);
            }
        }
    }

    public partial class CDuctComponentFamily
    {
        /// <summary>
        /// The duct size and dimensions structs live on the native heap and start as a zero duct
        /// size and zeroed dimensions.
        /// </summary>
        public unsafe CDuctComponentFamily()
        {
            m_ductSize = (CQpdDuctSize*)std.Crt.@new((ulong)sizeof(CQpdDuctSize));
            *m_ductSize = new CAD_DUCT_SIZE(0);
            m_dimensions = (CQpdSize*)std.Crt.@new((ulong)sizeof(CQpdSize));
            *m_dimensions = default(CQpdSize);
        }

        protected override unsafe void setProductSize(short width, short length)
        {
            // A width of zero or less keeps the zero duct size. A positive length gives the
            // two-argument size, otherwise the single-argument form is used.
            if (width > 0)
            {
                *m_ductSize = length > 0 ? new CAD_DUCT_SIZE(width, length) : new CAD_DUCT_SIZE(width);
            }
        }
    }

    public partial class CRadiatorFamily
    {
        protected override void setProductSize(short width, short length)
        {
            // Both values are stored as given, including zero.
            m_width = width;
            m_length = length;
        }
    }
}

/*
 * Converts a product model (the rfa part of a CQmodel) into a Revit family document. createRfa
 * stores the documents, the native model pointers and the product family in fields and hands off
 * to createOneRfa. The helpers here read those fields: they select family types, turn model
 * variables into family parameters with values in internal units, set formulas, add subcategories,
 * place reference planes at the rotating coordinate system and join solids. getQmodelParameterSet
 * turns the same variables into catalogue definitions without changing the document.
 * releaseResources drops the state of one conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Welvidor.RevitCommonUtils
{
    partial class CQmd2013ToRfa
    {
        /// <summary>
        /// Converts the product model into the family document: its parameters, reference planes,
        /// solids, connectors and formulas, for the product's one type.
        /// </summary>
        public unsafe bool createRfa(Document projectDoc, Document familyDoc, CQbase* qb, CQmodel* qm, CProductFamily productFamily, string templateFolder)
        {
            m_revit = familyDoc.Application;
            m_projectDoc = projectDoc;
            m_familyDoc = familyDoc;
            m_familyCreator = familyDoc.FamilyCreate;
            m_qb = qb;
            m_qm = qm;
            // Both fields start at the main model's rfa part.
            m_qmr = qm->rfa;
            m_qmdRfaMainMdl = qm->rfa;
            m_productFamily = productFamily;
            m_familyTypeName = productFamily.symbolName;
            m_templateFolder = templateFolder;
            m_nestedTemplateName = productFamily.nestedFamilyTemplateName;
            m_radialArrayTemplateName = productFamily.radialArrayFamilyTemplateName;
            // The product id serves as the sub-model id, and setNestedFamilyType names a nested
            // family's type after it.
            m_uniqueSubmodelId = productFamily.productId;
            // Each conversion starts with a new connector manager.
            m_qmdRfaConnMgr = new CQmdToRfaConnectorManager();
            return createOneRfa(qm->rfa, ref familyDoc, false, productFamily, true, true);
        }

        private void releaseResources()
        {
            // The ids are cleared and the helpers set to null so the next conversion starts
            // without them; createRfa creates only the connector manager again.
            m_submodelIds.Clear();
            m_connectorHolders = null;
            m_qmdRfaCreater = null;
            m_qmdRfaConstMgr = null;
            m_qmdRfaConnMgr = null;
            m_rfaRefrencePlances = null;
            m_rfaViews = null;
        }

        /// <summary>
        /// Makes the type of the main family current, adding it when the family lacks it.
        /// </summary>
        private void setMainFamilyType()
        {
            // If no type name is stored, the product family's symbol name is used.
            selectFamilyType(m_familyTypeName != null ? m_familyTypeName : m_productFamily.symbolName);
        }

        /// <summary>
        /// A nested family has one type, named after its sub-model.
        /// </summary>
        private bool setNestedFamilyType()
        {
            // selectFamilyType returns either the found type or a new one, so this is false only
            // when no sub-model id is set.
            return !String.IsNullOrEmpty(m_uniqueSubmodelId) && selectFamilyType(m_uniqueSubmodelId) != null;
        }

        private FamilyType selectFamilyType(string typeName)
        {
            FamilyManager familyManager = m_familyDoc.FamilyManager;
            // The name match is exact and case-sensitive.
            FamilyType familyType = familyManager.Types.Cast<FamilyType>().FirstOrDefault(t => t.Name == typeName);
            if (familyType == null)
            {
                // A missing type is created and then made current like a found one.
                familyType = familyManager.NewType(typeName);
            }
            familyManager.CurrentType = familyType;
            return familyType;
        }

        /// <summary>
        /// The family parameter type of a model variable: duct and pipe sizes, lengths, whole
        /// numbers, yes/no values and texts.
        /// </summary>
        private static unsafe ParameterType parameterTypeOf(CQmrVariable* variable, ForgeTypeId spec)
        {
            switch (variable->GetValueType())
            {
                case CQmrVariable.valueTypeId.MM_TYPE_DBL:
                    // The static Equals also handles a null spec. For example, a double with a
                    // null spec becomes Length, and one with DuctSize becomes HVACDuctSize.
                    if (Equals(spec, SpecTypeId.DuctSize)) return ParameterType.HVACDuctSize;
                    if (Equals(spec, SpecTypeId.PipeSize)) return ParameterType.PipeSize;
                    return ParameterType.Length;
                case CQmrVariable.valueTypeId.MM_TYPE_ANGULAR:
                    return ParameterType.Angle;
                case CQmrVariable.valueTypeId.MM_TYPE_BOOLEAN:
                    return ParameterType.YesNo;
                case CQmrVariable.valueTypeId.MM_TYPE_STRING:
                    return ParameterType.Text;
                default:
                    // Integer and any value type not listed above become Integer.
                    return ParameterType.Integer;
            }
        }

        /// <summary>
        /// Each model variable becomes a family type parameter holding the variable's value.
        /// </summary>
        private unsafe void addParameterValuesFromQmdRfa(CQmodelRfa* rfa, List<string> ductConnectorParams, List<string> pipeConnectorParams)
        {
            FamilyManager familyManager = m_familyDoc.FamilyManager;
            for (int i = 0; i < rfa->variableCount; i++)
            {
                CQmrVariable* variable = &rfa->variables[i];
                ForgeTypeId unit = null;
                ForgeTypeId spec = null;
                // The connector parameter name lists decide whether a variable gets a duct size or
                // pipe size spec, and its unit.
                revitUnitForQmdUnit(variable, ductConnectorParams, pipeConnectorParams, ref unit, ref spec);
                string name = new string(variable->GetName());
                ParameterType type = parameterTypeOf(variable, spec);
                FamilyParameter parameter = familyManager.get_Parameter(name);
                if (parameter == null)
                {
                    // New parameters are type parameters. Yes/no parameters take the group from
                    // changedYesNoParameterGroup and all others go to Geometry. An existing
                    // parameter of the same name is reused whatever its type.
                    BuiltInParameterGroup group = type == ParameterType.YesNo ? changedYesNoParameterGroup(name) : BuiltInParameterGroup.PG_GEOMETRY;
                    parameter = familyManager.AddParameter(name, group, type, false);
                }
                // Only Double and Integer storage get a value, so text parameters are left empty.
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        // Angles are converted from degrees to radians, so 90 becomes about
                        // 1.5708. Other doubles are converted from the variable's unit, or stored
                        // raw when there is none.
                        familyManager.Set(parameter, type == ParameterType.Angle ? variable->value * Math.PI / 180.0
                            : (unit != null ? UnitUtils.ConvertToInternalUnits(variable->value, unit) : variable->value));
                        break;
                    case StorageType.Integer:
                        // The value is rounded to an int, so 0.6 gives 1 for a yes/no parameter.
                        // Math.Round rounds halves to even, so 2.5 gives 2.
                        familyManager.Set(parameter, (int)Math.Round(variable->value));
                        break;
                }
            }
        }

        /// <summary>
        /// The variables the model computes by a formula get that formula.
        /// </summary>
        private unsafe void addParameterFormulasFromQmdRfa(Document projectDoc, Document familyDoc, CQmodelRfa* rfa)
        {
            for (int i = 0; i < rfa->variableCount; i++)
            {
                CQmrVariable* variable = &rfa->variables[i];
                // Variables without a formula keep the value set earlier.
                if (variable->formula == null)
                {
                    continue;
                }
                // Only parameters that already exist in the family get a formula; a missing one is
                // skipped without notice.
                FamilyParameter parameter = familyDoc.FamilyManager.get_Parameter(new string(variable->GetName()));
                if (parameter != null)
                {
                    familyDoc.FamilyManager.SetFormula(parameter, new string(variable->formula));
                }
            }
        }

        /// <summary>
        /// The subcategory of the family's category with the name, added when missing.
        /// </summary>
        internal static Category subCategoryByName(Document familyDoc, string name)
        {
            Category familyCategory = familyDoc.OwnerFamily.FamilyCategory;
            // Contains is checked first, so the indexer is used only for a name that exists.
            Category subCategory = familyCategory.SubCategories.Contains(name) ? familyCategory.SubCategories[name] : null;
            if (subCategory == null)
            {
                using (Transaction transaction = new Transaction(familyDoc, "Subcategory " + name))
                {
                    // Inside the caller's open transaction (a solid's) no second one can start.
                    bool started = !familyDoc.IsModifiable && transaction.Start() == TransactionStatus.Started;
                    // The subcategory is created either inside the caller's transaction or inside
                    // the one started here.
                    subCategory = familyDoc.Settings.Categories.NewSubcategory(familyCategory, name);
                    if (started)
                        transaction.Commit();
                }
            }
            return subCategory;
        }

        /// <summary>
        /// Two reference planes crossing at the origin of the rotating coordinate system's design
        /// plane: one along the plane, one across it.
        /// </summary>
        private unsafe void addRefPlanesForCS(CQmodelRfa* rfa)
        {
            // A negative id means there is no rotating coordinate system.
            if (m_rotating_CsId < 0)
            {
                return;
            }
            CQmrDsgPlane* plane = rfa->getDsgPlane(m_rotating_CsId);
            if (plane == null)
            {
                return;
            }
            // Model coordinates are in millimetres and Revit uses feet, so 304.8 becomes 1.
            XYZ origin = new XYZ(plane->ox, plane->oy, plane->oz) / 304.8;
            XYZ normal = new XYZ(plane->nx, plane->ny, plane->nz).Normalize();
            // The helper axis is Z unless the normal is nearly vertical, in which case X is used,
            // so the cross product never degenerates. For example, normal (0,0,1) uses X and gives
            // along = (0,1,0).
            XYZ along = normal.CrossProduct(Math.Abs(normal.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX).Normalize();
            View view = m_rfaViews.planView;
            ReferencePlane first = m_familyDoc.FamilyCreate.NewReferencePlane(origin, origin + along, normal, view);
            // For coordinate system id 3 the names are CS_3_1 and CS_3_2.
            first.Name = "CS_" + m_rotating_CsId + "_1";
            ReferencePlane second = m_familyDoc.FamilyCreate.NewReferencePlane(origin, origin + normal, along, view);
            second.Name = "CS_" + m_rotating_CsId + "_2";
        }

        /// <summary>
        /// Joins the model's solid forms into one combination; voids stay apart.
        /// </summary>
        private unsafe void joinAndCutSolids(CQmodelRfa* rfa)
        {
            CombinableElementArray solids = new CombinableElementArray();
            foreach (CRfaSolid solid in m_qmdRfaCreater.solids)
            {
                CombinableElement form = solid.solidElement as CombinableElement;
                // Voids and elements that are not CombinableElement are left out of the
                // combination.
                if (form != null && !solid.isVoid)
                {
                    solids.Append(form);
                }
            }
            // Combining needs at least two forms, so one form or none leaves nothing to do.
            if (solids.Size > 1)
            {
                m_familyDoc.CombineElements(solids);
            }
        }

        static string LODParamName(Mcad200ProductAPI.LODLevel level, Autodesk.Revit.ApplicationServices.Application app)
        {
            // LOD200 and LOD350 use the names from the shared parameter definitions; any other
            // level gives LOD followed by the enum's integer value.
            switch (level)
            {
                case Mcad200ProductAPI.LODLevel.LOD200:
                    return CParamDefs.instance(app).definition(CSharedParamId.EnableLOD200).name;
                case Mcad200ProductAPI.LODLevel.LOD350:
                    return CParamDefs.instance(app).definition(CSharedParamId.EnableLOD350).name;
                default:
                    return "LOD" + (int)level;
            }
        }

        static string LODParamNameAlias(Mcad200ProductAPI.LODLevel level)
        {
            return "LOD" + (int)level + "_Visible";
        }

        /// <summary>
        /// The model's variables as family parameter definitions of the type catalogue, with their
        /// values as defaults.
        /// </summary>
        public static unsafe void getQmodelParameterSet(Document familyDoc, CQmodel* qm, bool isSubModel, CProductFamily productFamily,
            SortedDictionary<string, CFamilyParamDef> paramSet, List<string> radiatorConnectorLocationTable)
        {
            CQmodelRfa* rfa = qm->rfa;
            if (rfa == null)
            {
                return;
            }
            List<string> ductConnectorParams = new List<string>();
            List<string> pipeConnectorParams = new List<string>();
            // These are the same connector name lists the document path uses, so the units and
            // specs chosen here match it.
            CQmdToRfaConnectorManager.getConnectorParameterNames(rfa, ref ductConnectorParams, ref pipeConnectorParams);
            for (int i = 0; i < rfa->variableCount; i++)
            {
                CQmrVariable* variable = &rfa->variables[i];
                ForgeTypeId unit = null;
                ForgeTypeId spec = null;
                revitUnitForQmdUnit(variable, ductConnectorParams, pipeConnectorParams, ref unit, ref spec);
                string name = new string(variable->GetName());
                // Every definition goes to the Geometry group, yes/no ones included.
                CFamilyParamDef def = new CFamilyParamDef(name, parameterTypeOf(variable, spec), BuiltInParameterGroup.PG_GEOMETRY);
                def.unitTypeId = unit;
                def.specTypeId = spec;
                // The binding is for BuiltInCategory.INVALID, the one setFamilyTypeParameters
                // looks up. Its default is the raw model value as text, with no formula and the
                // unit recorded on the definition.
                def.categoryBindings.Add(new CCategoryBinding(BuiltInCategory.INVALID, false, false, StaticUtils.DoubleToString(variable->value), ""));
                // A variable whose name is already in the set replaces that entry.
                paramSet[name] = def;
            }
        }
    }

    public partial class CMcProductLODDefinitions
    {
        /// <summary>
        /// The subcategory holding the geometry of a level of detail.
        /// </summary>
        public static string SubCategoryNameForLOD(Mcad200ProductAPI.LODLevel level)
        {
            // This is the same LOD-plus-number form that LODParamName uses for levels other than
            // 200 and 350.
            return "LOD" + (int)level;
        }
    }
}

/*
 * Turns the native model's materials into family materials and lists the family's material mapping
 * parameters for a type catalogue. CQmdRfaMaterialSet.addMaterials walks the native material array
 * and builds one CQmdRfaMaterial per material id. Each constructor reuses a family material whose
 * colour, transparency and shininess match, or else creates one, then records its ids and adds the
 * mapping parameter. addQPDMaterialsForTypeCatalog later reads those parameters back by their
 * prefix, together with the current type's values.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CQmdRfaMaterial
    {
        /// <summary>
        /// The family material of a model material: a matching material of the document, or a new
        /// one, bound to the material's mapping parameter.
        /// </summary>
        internal unsafe CQmdRfaMaterial(Document familyDoc, CQmrMaterial* qmdMaterial, string modelName, bool isSubModel)
        {
            m_modelName = modelName;
            m_isInSubModel = isSubModel;
            // The native values are taken in before the lookup and the creation below, both of
            // which read the colour, transparency and shininess fields.
            initByValues(qmdMaterial->id, qmdMaterial->red, qmdMaterial->green, qmdMaterial->blue, qmdMaterial->transparency, qmdMaterial->shininess);
            Autodesk.Revit.DB.Material material = findMaterial(familyDoc, m_qmdTrueColorRed, m_qmdTrueColorGreen, m_qmdTrueColorBlue,
                m_fiveStepQmdTransparency, m_rfaQmdShininess, "MC_");
            // No document material matched, so a new one is created with the same colour,
            // transparency and shininess that the lookup compared.
            if (material == null)
            {
                // Material.Create returns only the new element's id, so the element is fetched
                // from the document before its properties can be set.
                material = (Autodesk.Revit.DB.Material)familyDoc.GetElement(Autodesk.Revit.DB.Material.Create(familyDoc, m_rfaMaterialNameTrueColors));
                material.Color = new Color((byte)m_qmdTrueColorRed, (byte)m_qmdTrueColorGreen, (byte)m_qmdTrueColorBlue);
                material.Transparency = m_fiveStepQmdTransparency;
                material.Shininess = m_rfaQmdShininess;
            }
            m_rfaMaterialId = material.Id;
            m_rfaMaterialUniqueId = material.UniqueId;
            addMappingParamter(familyDoc, isSubModel);
        }

        /// <summary>
        /// The value rounded to the nearest multiple of the step.
        /// </summary>
        private static int stepedValue(int value, int step)
        {
            // Math.Round sends halves to the even number. Value 37 with step 5 gives 7.4, rounded
            // to 7, so 35. Value 25 with step 10 gives 2.5, rounded to 2, so 20 and not 30.
            return (int)Math.Round(value / (double)step) * step;
        }

        private void cleanup()
        {
            m_rfaMaterialId = null;
            cleanupNative();
        }

        private unsafe void cleanupNative()
        {
            m_qmdMaterial = null;
        }
    }

    public partial class CQmdRfaMaterialSet
    {
        /// <summary>
        /// A family material for each material of the model.
        /// </summary>
        public unsafe void addMaterials(Document familyDoc, CQmodelRfa* rfa, Transaction transaction)
        {
            if (m_materialSet == null)
            {
                m_materialSet = new Dictionary<int, CQmdRfaMaterial>();
            }
            m_subModelId = rfa->getId();
            for (int i = 0; i < rfa->materialCount; i++)
            {
                CQmrMaterial* qmdMaterial = &rfa->materials[i];
                // Only the first material per id is built. A repeated id is skipped, whether it
                // repeats in this model or was added by an earlier call.
                if (!m_materialSet.ContainsKey(qmdMaterial->id))
                {
                    // The material counts as part of a sub-model when the model's leader parent id
                    // is positive.
                    m_materialSet[qmdMaterial->id] = new CQmdRfaMaterial(familyDoc, qmdMaterial, m_subModelName, rfa->GetLeaderParentId() > 0);
                }
            }
        }

        /// <summary>
        /// The family's material mapping parameters as type catalogue columns holding their materials' names.
        /// </summary>
        public static unsafe void addQPDMaterialsForTypeCatalog(Document familyDoc, CProductFamily productFamily, CQbase* qb, ref SortedDictionary<string, CFamilyParamDef> paramSet)
        {
            foreach (FamilyParameter parameter in familyDoc.FamilyManager.Parameters)
            {
                string name = parameter.Definition.Name;
                // Only parameters whose names begin with the mapping prefix become catalogue
                // columns; the comparison is ordinal, so case counts.
                if (!name.StartsWith(CQmdRfaMaterial.mappingParameterPreFix, StringComparison.Ordinal))
                {
                    continue;
                }
                // With no current type, or no material set for it, the column's value is an empty
                // string.
                ElementId materialId = familyDoc.FamilyManager.CurrentType != null ? familyDoc.FamilyManager.CurrentType.AsElementId(parameter) : null;
                Element material = materialId != null ? familyDoc.GetElement(materialId) : null;
                CFamilyParamDef def = new CFamilyParamDef(name, ParameterType.Material, BuiltInParameterGroup.PG_MATERIALS);
                def.categoryBindings.Add(new CCategoryBinding(BuiltInCategory.INVALID, false, false, material != null ? material.Name : string.Empty, ""));
                // A name already in the set is overwritten by this definition.
                paramSet[name] = def;
            }
        }
    }

    internal partial class CRfaRadialArray
    {
        private unsafe void cleanup()
        {
            m_sectorCopyArray = null;
            m_qmdRfaMdl = null;
            m_projectDoc = null;
            m_hostDocument = null;
        }
    }
}

/*
 * Maps material values from a native model onto Revit family materials, and holds data and helpers
 * for family validation and radial arrays. CQmdRfaMaterial takes RGB, transparency and shininess
 * values and builds a true-colour name from them. It can find a matching Revit material, edit
 * appearance asset properties and bind its Revit material to a family material parameter. The
 * useColorApproximation flag decides whether callers see the true-colour or the eight-bit colour
 * and name. CQmdRfaMaterialSet groups materials for one submodel, and the disposable classes route
 * Dispose() to Dispose(true), which runs cleanup.
 */
namespace Welvidor.RevitCommonUtils
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Visual;
    using Welvidor.RevitAPI.Element;
    using System;
    using System.Collections.Generic;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using Welvidor.RevitCommonUtils.RFAValidation;

    public partial class CQmdRfaMaterial : IDisposable
    {
        /// <summary>
        /// Public field with no logic in this class; it is read and written by code outside this
        /// class.
        /// </summary>
        public bool isQPDOverridingMaterial;
        /// <summary>
        /// Raw pointer into native material data; copying it copies only the pointer.
        /// </summary>
        private unsafe CQmrMaterial* m_qmdMaterial;
        /// <summary>
        /// Switch read by every usedXxxForRvtMaterial property below; false selects the true-colour
        /// fields, true selects the eight-bit fields and the 255-colour name.
        /// </summary>
        private bool m_useColorApproximation;
        private ElementId m_rfaMaterialId;
        private string m_rfaMaterialUniqueId;
        /// <summary>
        /// Name used when colour approximation is on; initByValues does not set it, so it keeps
        /// whatever value it had when the flag is true.
        /// </summary>
        private string m_rfaMaterialName255Colors;
        /// <summary>
        /// Set by initByValues as "MC_" plus red, green, blue, stepped transparency and shininess
        /// joined by underscores.
        /// </summary>
        private string m_rfaMaterialNameTrueColors;
        private string m_rfaMappingParameterName;
        private int m_qmdMaterialID;
        private string m_qmdMaterialName;
        private int m_qmdAcadColorNo;
        private bool m_isInSubModel;
        private string m_modelName;
        private int m_qmdTrueColorRed;
        private int m_qmdTrueColorGreen;
        private int m_qmdTrueColorBlue;
        private int m_eightBitQmdColorRed;
        private int m_eightBitQmdColorGreen;
        private int m_eightBitQmdColorBlue;
        /// <summary>
        /// Transparency after stepedValue is applied with a step of 20, narrowed to short.
        /// </summary>
        private short m_fiveStepQmdTransparency;
        /// <summary>
        /// Fixed at 50 by initByValues whatever shininess is passed in.
        /// </summary>
        private short m_rfaQmdShininess;
        /// <summary>
        /// Either 0 or 50, chosen by whether the shininess input is zero.
        /// </summary>
        private short m_rfaGlossiness;

        public int qmdAcadColorNo =>
            this.m_qmdAcadColorNo;

        public bool useColorApproximation
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => 
                this.m_useColorApproximation;
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_useColorApproximation = value;
            }
        }

        /// <summary>
        /// Example: with the flag off and true red 200, this returns 200 even if the eight-bit red
        /// is 198.
        /// </summary>
        public int usedColorRedForRvtMaterial =>
            !this.useColorApproximation ? this.m_qmdTrueColorRed : this.m_eightBitQmdColorRed;

        public int usedColorGreenForRvtMaterial =>
            !this.useColorApproximation ? this.m_qmdTrueColorGreen : this.m_eightBitQmdColorGreen;

        public int usedColorBlueForRvtMaterial =>
            !this.useColorApproximation ? this.m_qmdTrueColorBlue : this.m_eightBitQmdColorBlue;

        /// <summary>
        /// Chooses the material name with the same flag, so the name and the RGB returned alongside
        /// it come from the same colour mode.
        /// </summary>
        public string usedMaterialNameForRvtMaterial =>
            !this.useColorApproximation ? this.m_rfaMaterialNameTrueColors : this.m_rfaMaterialName255Colors;

        public ElementId rfaMaterialId =>
            this.m_rfaMaterialId;

        public string rfaMaterialUniqueId =>
            this.m_rfaMaterialUniqueId;

        public string rfaMaterialName255Colors =>
            this.m_rfaMaterialName255Colors;

        public string rfaMaterialNameTrueColors =>
            this.m_rfaMaterialNameTrueColors;

        public string rfaMappingParameterName =>
            this.m_rfaMappingParameterName;

        public int qmdMaterialID =>
            this.m_qmdMaterialID;

        public string qmdMaterialName =>
            this.m_qmdMaterialName;

        /// <summary>
        /// Joined directly to the material id without a separator when mapping parameters are
        /// named; see addMappingParamter.
        /// </summary>
        public static string mappingParameterPreFix =>
            "MC Material";

        /// <summary>
        /// Sets a colour-valued appearance asset property, such as a diffuse colour, by name on the
        /// material's appearance asset. It returns true on every path, even when no asset element,
        /// no asset or no editable property of that name exists. Because the change is made through
        /// an AppearanceAssetEditScope and then committed, Revit needs an open transaction on the
        /// material's document.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool setVisualAssetProperty(Autodesk.Revit.DB.Material material, string propertyName, Color propertyValue)
        {
            ElementId elementId = null;
            AppearanceAssetElement element = null;
            AppearanceAssetEditScope editScope = null;
            Asset asset = null;
            AssetPropertyDoubleArray4d propertyDoubleArray4d = null;
            elementId = material.AppearanceAssetId;
            // The cast yields null when the id does not resolve to an appearance asset element,
            // and in that case the method skips every edit.
            element = material.Document.GetElement(elementId) as AppearanceAssetElement;
            if (element != null)
            {
                editScope = new AppearanceAssetEditScope(element.Document);
                asset = editScope.Start(element.Id);
                propertyDoubleArray4d = null;
                if (asset != null)
                {
                    // Only a four-component double array property can take a Color; a property of
                    // another type gives null here and is left as it is.
                    propertyDoubleArray4d = asset.FindByName(propertyName) as AssetPropertyDoubleArray4d;
                }
                if ((propertyDoubleArray4d != null) && propertyDoubleArray4d.IsEditable())
                {
                    propertyDoubleArray4d.SetValueAsColor(propertyValue);
                }
                // Commit runs whether or not a property was changed, so the edit scope opened
                // above is always closed on this path.
                editScope.Commit(false);
            }
            return true;
        }

        /// <summary>
        /// Overload of the method above for scalar double properties. It takes the same route: look
        /// up the asset element, start an edit scope, find the property by name, set it only if it
        /// is an AssetPropertyDouble and editable, then commit. It returns true on every path.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool setVisualAssetProperty(Autodesk.Revit.DB.Material material, string propertyName, double propertyValue)
        {
            ElementId elementId = null;
            AppearanceAssetElement element = null;
            AppearanceAssetEditScope editScope = null;
            Asset asset = null;
            AssetPropertyDouble property = null;
            elementId = material.AppearanceAssetId;
            element = material.Document.GetElement(elementId) as AppearanceAssetElement;
            if (element != null)
            {
                editScope = new AppearanceAssetEditScope(element.Document);
                asset = editScope.Start(element.Id);
                property = null;
                if (asset != null)
                {
                    property = asset.FindByName(propertyName) as AssetPropertyDouble;
                }
                if ((property != null) && property.IsEditable())
                {
                    property.Value = propertyValue;
                }
                editScope.Commit(false);
            }
            return true;
        }

        /// <summary>
        /// Returns the first material in document iteration order whose colour, transparency and
        /// shininess match according to iSPropertyMatched, or null if none matches. A null or empty
        /// prefixNameKey lets every material be checked; otherwise the name must start with the
        /// key, compared case-sensitively and ordinally.
        /// </summary>
        public static Autodesk.Revit.DB.Material findMaterial(Document document, int rgbRed, int rgbGreen, int rgbBlue, int transparency, int shininess, string prefixNameKey)
        {
            List<Autodesk.Revit.DB.Material> list = ElementIterGeneric.Elements<Autodesk.Revit.DB.Material>(document);
            foreach (Autodesk.Revit.DB.Material material in list)
            {
                if (!string.IsNullOrEmpty(prefixNameKey) && !material.Name.StartsWith(prefixNameKey, StringComparison.Ordinal))
                {
                    continue;
                }
                if (CQmdRfaMaterial.iSPropertyMatched(material, rgbRed, rgbGreen, rgbBlue, transparency, shininess))
                {
                    return material;
                }
            }
            return null;
        }

        /// <summary>
        /// Colour channels and transparency must match exactly, while shininess only has to be
        /// within 1. Example: a material with shininess 50 matches a request of 49, 50 or 51, but
        /// not 52.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool iSPropertyMatched(Autodesk.Revit.DB.Material material, int rgbRed, int rgbGreen, int rgbBlue, int transparency, int shininess)
        {
            bool redMatched = material.Color.Red == rgbRed;
            bool greenMatched = material.Color.Green == rgbGreen;
            bool blueMatched = material.Color.Blue == rgbBlue;
            bool transparencyMatched = material.Transparency == transparency;
            bool shininessMatched = Math.Abs(material.Shininess - shininess) < 2;
            return redMatched && greenMatched && blueMatched && transparencyMatched && shininessMatched;
        }

        /// <summary>
        /// Fills the true-colour and derived fields from raw values and names a new material. The
        /// name is a fresh GUID, so two calls with the same values still get different
        /// m_qmdMaterialName values, while m_rfaMaterialNameTrueColors stays identical. It returns
        /// true on every path.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool initByValues(int materialId, int rgbRed, int rgbGreen, int rgbBlue, int transparency, int shininess)
        {
            double glossiness;
            this.m_qmdMaterialID = materialId;
            this.m_qmdMaterialName = Guid.NewGuid().ToString();
            this.m_qmdTrueColorRed = rgbRed;
            this.m_qmdTrueColorGreen = rgbGreen;
            this.m_qmdTrueColorBlue = rgbBlue;
            this.m_fiveStepQmdTransparency = (short) stepedValue(transparency, 20);
            this.m_rfaQmdShininess = 50;
            // Any nonzero shininess, including a negative one, gives glossiness 50; only exactly
            // zero gives 0.
            if (shininess == 0.0)
            {
                glossiness = 0.0;
            }
            else
            {
                glossiness = 0.5 * 100.0;
            }
            this.m_rfaGlossiness = (short) ((int) glossiness);
            short shininessValue = this.m_rfaQmdShininess;
            short transparencyValue = this.m_fiveStepQmdTransparency;
            int blue = this.m_qmdTrueColorBlue;
            int green = this.m_qmdTrueColorGreen;
            int red = this.m_qmdTrueColorRed;
            // Example: red 255, green 128, blue 0, a stepped transparency of 40 and the fixed
            // shininess 50 give "MC_255_128_0_40_50". findMaterial can then look materials up by
            // the "MC_" prefix.
            this.m_rfaMaterialNameTrueColors = "MC_" + red.ToString() + "_" + green.ToString() + "_" + blue.ToString() + "_" + transparencyValue.ToString() + "_" + shininessValue.ToString();
            return true;
        }

        /// <summary>
        /// Finds or creates the family material parameter for this material and sets it to
        /// m_rfaMaterialId for the family's current type. Example: material id 7 in model "Pump"
        /// gives the name "MC Material7 Pump". An existing parameter with that name is reused
        /// rather than added again. Creating and setting the parameter change the family document,
        /// so a transaction must be open.
        /// </summary>
        private FamilyParameter addMappingParamter(Document documentIn, [MarshalAs(UnmanagedType.U1)] bool isSubModel)
        {
            string paramName = null;
            FamilyParameter parameter = null;
            int materialId = this.m_qmdMaterialID;
            paramName = mappingParameterPreFix + materialId.ToString() + " " + this.m_modelName;
            parameter = documentIn.FamilyManager.get_Parameter(paramName);
            if (parameter == null)
            {
                // The bool passed to AddParameter is its isInstance argument, so submodel
                // materials get instance parameters and the others get type parameters.
                parameter = documentIn.FamilyManager.AddParameter(paramName, BuiltInParameterGroup.PG_MATERIALS, ParameterType.Material, isSubModel);
            }
            // The name is read back from the definition, so it reflects the parameter that was
            // actually found or created.
            this.m_rfaMappingParameterName = parameter.Definition.Name;
            documentIn.FamilyManager.Set(parameter, this.m_rfaMaterialId);
            return parameter;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The attribute lets corrupted-state exceptions thrown by native code reach handlers
        /// during disposal. Managed disposal runs cleanup, and the finalizer path runs only
        /// cleanupNative.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.cleanup();
            }
            else
            {
                this.cleanupNative();
            }
        }
    }
}

namespace Welvidor.RevitCommonUtils
{
    using System;
    using System.Collections.Generic;

    public partial class CQmdRfaMaterialSet
    {
        /// <summary>
        /// Keyed by integer id; the property below returns this same dictionary, so changes made by
        /// callers change the set itself.
        /// </summary>
        private Dictionary<int, CQmdRfaMaterial> m_materialSet;
        private int m_subModelId;
        private string m_subModelName;

        public Dictionary<int, CQmdRfaMaterial> materialSet =>
            this.m_materialSet;

        public int subModelId =>
            this.m_subModelId;

        public string subModelName =>
            this.m_subModelName;
    }
}

namespace Welvidor.RevitCommonUtils
{
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    internal partial class CRfaRadialArray : IDisposable
    {
        /// <summary>
        /// Native pointers to the sector copy array and to the model being converted; this class
        /// only stores them.
        /// </summary>
        private unsafe CQmrCopyArray* m_sectorCopyArray;
        private unsafe CQmodelRfa* m_qmdRfaMdl;
        private string m_radialArrayTemplateName;
        private Document m_projectDoc;
        private Document m_hostDocument;
        private string m_templateFolder;
        private string m_nestedFamilyInstanceUniqueId;
        /// <summary>
        /// Nested map from submodel id string to the parameter values of a nested family instance,
        /// keyed by parameter name.
        /// </summary>
        private Dictionary<string, Dictionary<string, double>> m_submodelIdToNestedFamilyInstanceParameterNameToValue;
        /// <summary>
        /// Fixed names of template families, parameters and a reference plane; they must match the
        /// names used in the template family files.
        /// </summary>
        private static string m_radialArrayRotationTemplateFamilyName = "RadialArray";
        private static string m_radialArrayTemplateFamilyName = "ArrFamilyTemplate";
        private static string m_radialArrayMemberFamilyName = "ArrayMember";
        private static string m_familyTypeParameterName = "OrgIns";
        private static string m_sectorCopyArrayStartAngleParameterName = "StartAngle";
        private static string m_sectorCopyArrayTotalAngleParameterName = "ArcAngle";
        private static string m_sectorCopyArrayNumberOfItemsParameterName = "NumberOfObjects";
        private static string m_radialArrayMemberFamilyDocumentHostPlane = "ReferencePlaneRefLevel";
        private XYZ m_radialArrayInstanceReferenceDirection;
        /// <summary>
        /// The maps below are keyed by submodel reference id and relate nested family parameter
        /// names to host parameter names, to constant values and to material colour parameter
        /// pairs.
        /// </summary>
        private Dictionary<int, List<string>> m_submodelReferenceIdToNestedFamilyParameterNames;
        private Dictionary<int, Dictionary<string, string>> m_submodelReferenceIdToNestedFamilyParameterNameToHostFamilyParameterName;
        private Dictionary<int, Dictionary<string, double>> m_submodelReferenceIdToNestedFamilyParameterNameToConstantValue;
        private Dictionary<int, List<Tuple<string, string>>> m_submodelReferenceIdToMaterialColorParameterNameMappings;
        private List<int> m_submodelIds;

        /// <summary>
        /// Only managed disposal runs cleanup; a call with false does nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.cleanup();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace Welvidor.RevitCommonUtils.RFAValidation
{
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.Runtime;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds values gathered for one product during validation, matched against family types
    /// through foundInFamilyTypes.
    /// </summary>
    internal class CQpdProductData
    {
        private string m_familyId;
        private unsafe CQpdDuctSize* m_ductSize;
        private double m_radiatorWidth;
        private double m_radiatorHeight;
        private string m_rfaProductId;
        private bool m_foundInFamilyTypes;

        public CQpdProductData()
        {
            this.foundInFamilyTypes = false;
        }

        public string familyId
        {
            get => 
                this.m_familyId;
            set
            {
                this.m_familyId = value;
            }
        }

        /// <summary>
        /// The setter stores the pointer as given, so the pointed-to native object must stay valid
        /// while this object uses it.
        /// </summary>
        public unsafe CQpdDuctSize* ductSize
        {
            get => 
                this.m_ductSize;
            set
            {
                this.m_ductSize = value;
            }
        }

        public double radiatorWidth
        {
            get => 
                this.m_radiatorWidth;
            set
            {
                this.m_radiatorWidth = value;
            }
        }

        public double radiatorHeight
        {
            get => 
                this.m_radiatorHeight;
            set
            {
                this.m_radiatorHeight = value;
            }
        }

        public string rfaProductId
        {
            get => 
                this.m_rfaProductId;
            set
            {
                this.m_rfaProductId = value;
            }
        }

        public bool foundInFamilyTypes
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => 
                this.m_foundInFamilyTypes;
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_foundInFamilyTypes = value;
            }
        }
    }
}

namespace Welvidor.RevitCommonUtils.RFAValidation
{
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class CQmdRfaComparer : IDisposable
    {
        /// <summary>
        /// Native model pointers used during comparison; cleanup has an empty body, so disposing
        /// this object does not release them.
        /// </summary>
        private unsafe CQmodel* m_qm;
        private unsafe CQmodelRfa* m_qmr;
        private QmodelGeometryBuildFalg m_qGeometryLevelForConversion;
        private COperationResult m_result;
        private string m_qpdFamilyId;
        private CQpd.partClassId m_partClassId;
        private Document m_familyDocument;
        private unsafe HWND__* m_hwnd;
        private string m_lastError;
        private bool m_isRadiator;
        private bool m_isWaterDevice;
        /// <summary>
        /// Starts empty in the constructor.
        /// </summary>
        private List<Document> m_documentsToClose;
        /// <summary>
        /// Starts true in the constructor.
        /// </summary>
        private bool m_isFirstType;

        public CQmdRfaComparer(Document familyDocument)
        {
            this.m_familyDocument = familyDocument;
            this.m_lastError = string.Empty;
            this.m_documentsToClose = new List<Document>();
            this.m_isFirstType = true;
        }

        private void cleanup()
        {
        }

        public QmodelGeometryBuildFalg qGeometryLevelForConversion
        {
            get => 
                this.m_qGeometryLevelForConversion;
            set
            {
                this.m_qGeometryLevelForConversion = value;
            }
        }

        /// <summary>
        /// Picks detail levels from the native model's available-modes bit mask and applies them.
        /// If bit 2 is set, the LOD flag selects mode 2 at levels 4/4 and otherwise mode 1 at 0/0;
        /// with only bit 1 set, mode 1 at 0/0 is used. Example: mask 3 with bfLODDetailMode set
        /// gives mode 2, level 4, sub-level 4. If neither bit is set, the result is false, but
        /// setDetailLevels is still called with all zeros.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool setDetailMode(CQmodel* qm, QmodelGeometryBuildFalg qGeometryLevelForConversion)
        {
            short detailMode = 0;
            short levelOfDetail = 0;
            short subLevelOfDetail = 0;
            bool result = true;
            short availableModes = QmodelNative.getAvailableDetailModes(qm);
            if ((availableModes & 2) != 0)
            {
                // Every bit of bfLODDetailMode must be present for the LOD branch to be taken.
                if ((qGeometryLevelForConversion & QmodelGeometryBuildFalg.bfLODDetailMode) == QmodelGeometryBuildFalg.bfLODDetailMode)
                {
                    detailMode = 2;
                    levelOfDetail = 4;
                    subLevelOfDetail = 4;
                }
                else
                {
                    detailMode = 1;
                    levelOfDetail = 0;
                    subLevelOfDetail = 0;
                }
            }
            else if ((availableModes & 1) != 0)
            {
                detailMode = 1;
                levelOfDetail = 0;
                subLevelOfDetail = 0;
            }
            else
            {
                result = false;
            }
            QmodelNative.setDetailLevels(qm, detailMode, levelOfDetail, subLevelOfDetail);
            return result;
        }

        /// <summary>
        /// Builds a map from the "magiProductId" text of each family type to that type. When two
        /// types share an id, the later type in iteration order replaces the earlier one. Types
        /// with no parameter or with a null value are skipped. It returns true on every path.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool getFamilyTypesForProductID(ref Dictionary<string, FamilyType> qpdProductSet)
        {
            FamilyTypeSet familyTypes = this.m_familyDocument.FamilyManager.Types;
            FamilyTypeSetIterator iterator = familyTypes.ForwardIterator();
            iterator.Reset();
            while (iterator.MoveNext())
            {
                FamilyType familyType = iterator.Current as FamilyType;
                // The parameter value is read through CurrentType, so each type is made current in
                // turn, and after the loop the last type stays current. Switching the current type
                // changes the family document, so a transaction must be open.
                this.m_familyDocument.FamilyManager.CurrentType = familyType;
                FamilyParameter parameter = this.m_familyDocument.FamilyManager.get_Parameter("magiProductId");
                if (parameter != null)
                {
                    string productId = this.m_familyDocument.FamilyManager.CurrentType.AsString(parameter);
                    if (productId != null)
                    {
                        qpdProductSet[productId] = familyType;
                    }
                }
            }
            return true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed disposal reaches cleanup; a call with false does nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.cleanup();
            }
        }
    }
}

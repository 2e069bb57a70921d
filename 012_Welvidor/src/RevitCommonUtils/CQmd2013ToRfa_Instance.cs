/*
 * Converts a native model object (CQmodelRfa) into geometry, parameters and connectors inside a
 * Revit family document. CRfaProfile and CRfaSketch carry curve loops with their plane, and
 * CRfaSweepPath and CRfaElement carry per-primitive data between the creation steps. createOneRfa
 * runs a fixed sequence, each step in its own transaction. It sets the family type, then adds
 * parameters, LOD switches and materials, then reference planes and their dimensions, then solids
 * and their joins and cuts. After that come connector holders and connectors for a main model
 * only, family flags for a submodel, and formulas. The static helpers map native variable types to
 * Revit units and specs and choose parameter groups. A static material-set dictionary keyed by the
 * unique submodel id is shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using Autodesk.Revit.ApplicationServices;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitCommonUtils
{
    /*
     *  CQmodelRfa* rfa;
     *     ->CRfaSolid* node ->CQmodelRfa* shape(not used)
     *         ->CQmodelRfa* profile 
     *             ->CRfaRectangle* node-> CQmodelRfa* profilePolygon ->CRfaProfilePolygon* node -> CQmodelRfa* points:(CRfaProfilePoint* x2)
     *             ->CRfaLine* node -> CQmodelRfa* points: (CRfaProfilePoint* x2)
     *             ->CRfaArc* node -> NOT IMPLEMENTED...
     * */
    class CRfaProfile
    {
        // Assembly parts use arrays of profiles instead of lists. So convert this to CurveArrArray.
        // For a non-list profile this could also just be a CurveArray containing curves (line and arc for now)
        // making up the profile. These curves should be derived from information stored in profileByList.
        private CurveArrArray m_curveArrArr;
        private List<int> qmdCurveLoopIds;
        private int m_qmdSktPlnId;
        private XYZ m_origin;
        private XYZ m_normal;
        private ElementId ownerSoildId;
        private CurveLoopType m_curveLoopType;
        // top list is a list of curve arrays representing the individual array of curves in a CurveArrArray...
        // Each list in profileByLists is a loop each list at index x is a loop made up of curve arrays.
        private List<List<CRfaCurve>> m_curveLstList;

        /// <summary>
        /// The lists and the CurveArrArray are kept as the same references the caller passed, so
        /// later changes by the caller show through profileByList, curveLstList and profile.
        /// </summary>
        public CRfaProfile(List<List<CRfaCurve>> curveLstList, CurveArrArray curveArrArr, XYZ origin, XYZ normal, int qmdSktPlnId, CurveLoopType curveLoopType) 
        {
            m_curveLstList = curveLstList;
            m_origin = origin;
            m_normal = normal;
            m_qmdSktPlnId = qmdSktPlnId;
            m_curveLoopType = curveLoopType;
            m_curveArrArr = curveArrArr;
        }

        /// <summary>
        /// Builds a new CurveArrArray on every get: one CurveArray per inner list, in list order,
        /// each holding that list's rfaCurve values. For example, loops [[a,b,c,d],[e]] give two
        /// arrays holding 4 curves and 1 curve. An empty outer list gives an empty CurveArrArray.
        /// The result is built from m_curveLstList alone and does not read m_curveArrArr.
        /// </summary>
        public CurveArrArray profileByList
        {
            get 
            {
                CurveArray curveArr = null;
                CurveArrArray curveArrArr = null;

                CRfaCurve rfaCurve = null;
                List<CRfaCurve> rfaCurveList = null;

                curveArr = null;
                rfaCurve = null;

                curveArrArr = new CurveArrArray();
                // Loop order is kept, so the first inner list stays the first CurveArray in the
                // result.
                foreach (List<CRfaCurve> loopRfaCurveList in m_curveLstList) // curve[0] is the outer case.
                {
                    curveArr = new CurveArray();
                    foreach (CRfaCurve tmpRfaCurve in loopRfaCurveList)
                    {
                        curveArr.Append(tmpRfaCurve.rfaCurve);
                    }
                    curveArrArr.Append(curveArr);
                }
                return curveArrArr; 
           }
        }
        /// <summary>
        /// Returns the array given to the constructor as it is, so it can differ from what
        /// profileByList builds from the curve lists.
        /// </summary>
        public CurveArrArray profile
        {
            get { return m_curveArrArr; }
        }
        public XYZ origin
        {
            get { return m_origin; }
        }
        public XYZ normal
        {
            get { return m_normal; }
        }
        public CurveLoopType curveLoopType
        {
            get { return m_curveLoopType; }
        }

        public int qmdSktPlnId
        {
            get { return m_qmdSktPlnId; }
        }
        
        public List<List<CRfaCurve>> curveLstList
        {
            get { return m_curveLstList; }
        }
       
    }

    partial class CRfaSketch
    {

        public int m_qmdSktPlnId;
        private Sketch m_sketch;
        private CurveLoopType m_curveLoopType;

        // Each loop has an array of curves such that fc(0,1,2..) 
        // represents a curve part of loop 0 at the 0 index of the list
        private List<List<CRfaCurve>> m_curveLstList;

        private bool m_isRotatable;

        /// <summary>
        /// Stores the sketch and its curve loops as given, together with the rotatable flag and the
        /// sketch plane id.
        /// </summary>
        public CRfaSketch(Sketch sketch, List<List<CRfaCurve>> curveLstList, CurveLoopType curveLoopType, bool isRotatable, int qmdSktPlnId)
        {
            
            this.m_sketch = sketch;
            this.m_curveLoopType = curveLoopType;
            this.m_curveLstList = curveLstList;
            this.m_isRotatable = isRotatable;
            this.m_qmdSktPlnId = qmdSktPlnId;
        }

        /// <summary>
        /// Same as the other constructor, except that isRotatable is fixed to false.
        /// </summary>
        public CRfaSketch(Sketch sketch, List<List<CRfaCurve>> curveLstList, CurveLoopType curveLoopType, int qmdSktPlnId)
        {
            
            this.m_sketch = sketch;
            this.m_curveLoopType = curveLoopType;
            this.m_curveLstList = curveLstList;
            this.m_isRotatable = false;
            this.m_qmdSktPlnId = qmdSktPlnId;
        }

        public CurveArrArray profile
        {
            // Read from the wrapped Sketch on every access, so it reflects the sketch's current
            // profile rather than a stored copy as in CRfaProfile.
            get { return m_sketch.Profile; }
        }
        public XYZ origin
        {
            // Origin and normal are queried from the sketch plane's Plane on each access instead
            // of being stored.
            get { return m_sketch.SketchPlane.GetPlane().Origin; }
        }
        public XYZ normal
        {
            get { return m_sketch.SketchPlane.GetPlane().Normal; }
        }
        public CurveLoopType curveLoopType
        {
            get { return m_curveLoopType; }
        }
        
        public Sketch rfaSketch
        {
            get { return m_sketch; }
        }

        /// <summary>
        /// Each loop has an array of curves such that fc(0,1,2..) 
        /// represents a curve part of loop 0 at the 0 index of the list
        /// </summary>
        public List<List<CRfaCurve>> curveLstList
        {
            get { return m_curveLstList; }
        }

        public bool isRotatable
        {
            get { return m_isRotatable; }
        }
        public int qmdSktPlnId
        {
            get { return m_qmdSktPlnId; }
        }
    }

    class CRfaSweepPath
    {
        public CurveArray curveArr;
        public int qmdCurveLoopId;
        public int qmdSktPlnId;
        public XYZ origin;
        public XYZ normal;
        public ElementId ownerSoildId;
        public List<List<CRfaProfilePoint>> m_rfaProfilePoints;
        public List<List<CRfaCurve>> m_curveLstList;

        /// <summary>
        /// Creates empty containers so callers can Append or Add at once. The remaining fields keep
        /// their defaults (0 or null).
        /// </summary>
        public CRfaSweepPath() 
        {
            curveArr = new CurveArray();
            m_curveLstList = new List<List<CRfaCurve>>();
            m_rfaProfilePoints = new List<List<CRfaProfilePoint>>();
        }
        
    }

    class CRfaElement
    {
        public ElementId rfaElementId;
        public int qmdPrimtiveId;
        public XYZ pos;
        public int conctHostDsgnPlnId;
        public int conctLockDsgnPlnId;
        public List<int> conctLockDsgnPlnIds;
        public string conctDParam;
        public string conctWParam;
        public string conctHParam;
        public CRfaProfile rfaProfile;
        public CRfaProfile rfaBlendTopProfile;
        public CRfaSweepPath sweepPath;
        public SweepProfile sweepProfile;

        /// <summary>
        /// The element id starts as null and the primitive id as -1 rather than 0. The lock-plane
        /// list starts empty rather than null, so callers can add to it directly.
        /// </summary>
        public CRfaElement()
        {
            rfaElementId = null;
            qmdPrimtiveId = -1;
            conctLockDsgnPlnIds = new List<int>(); ;
        }
    }

    partial class CQmd2013ToRfa: IDisposable
    {
        /// <summary>
        /// releaseResources runs only when isDisposing is true, that is, on an explicit Dispose
        /// call.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
                releaseResources();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime that no finalizer work is needed once Dispose has already released
            // everything.
            GC.SuppressFinalize(this);
        }

        #endregion

        Autodesk.Revit.ApplicationServices.Application m_revit;
        Document m_familyDoc;
        Document m_projectDoc;
        Autodesk.Revit.Creation.FamilyItemFactory m_familyCreator;

        Family m_familyInProj;
        Family m_currentFamily;
        ReferencePlane m_CL_refPlane;
        /// <summary>
        /// Starts at -1 and is handed to CQmdToRfaFamilyCreater when createOneRfa builds the
        /// creator.
        /// </summary>
        int m_rotating_CsId = -1;
        List<CRfaElement> m_connectorHolders;
        string m_familyTypeName;
        unsafe CQmodel* m_qm;
        /// <summary>
        /// Passed to CQmdToRfaConstrainsManager in createOneRfa.
        /// </summary>
        unsafe CQbase* m_qb;
        unsafe CQmodelRfa* m_qmr;
        private unsafe CQmodelRfa* m_qmdRfaMainMdl; // Represents the parent model of the submodel while family document being created.
        unsafe CGmModel* m_gm;


        private CProductFamily m_productFamily;
        private CQmdToRfaFamilyCreater m_qmdRfaCreater;
        private CQmdToRfaConstrainsManager m_qmdRfaConstMgr;
        private CQmdToRfaConnectorManager m_qmdRfaConnMgr;
        private CRfaRefrencePlane m_rfaRefrencePlances;
        private CRfaView m_rfaViews;

        private static string m_ModelLinesVisibleParameterName = "ModelLinesVisible";
        // Generic model family parameters made from type parameters.
        private List<FamilyParameter> m_dblTypeParams;
        private List<double> m_dblTypeParams_Values;
        public string uniqueSubmodelId
        {
            get
            {
                return m_uniqueSubmodelId;
            }
        }

        private Dictionary<int, string> m_submodelIdToNestedFamilyName;
        string m_templateFolder;
        string m_nestedTemplateName;
        string m_radialArrayTemplateName;
        private Dictionary<int, ElementId> m_submodelReferenceIdToNestedFamilyInstanceId;
        private Dictionary<int, XYZ> m_submodelReferenceIdToNestedFamilyInstanceReferenceDirection;
        // submodel Id to nested family instance parameter name/value pairs.
        private Dictionary<string, Dictionary<string, double>> m_submodelIdToNestedFamilyInstanceParameterNameToValue;
        private Dictionary<int, List<string>> m_submodelReferenceIdToNestedFamilyParameterNames;
        // submodel Id to nested family instance parameter name/host document parameter(family) name pair.
        private Dictionary<int, Dictionary<string, string>> m_submodelReferenceIdToNestedFamilyParameterNameToHostFamilyParameterName;

        // submodel Id to nested family instance parameter name/constant value pair.
        private Dictionary<int, Dictionary<string, double>> m_submodelReferenceIdToNestedFamilyParameterNameToConstantValue;


        private Dictionary<int, string> m_submodelReferenceIdToNestedFamilyUniqueId;
        // The Assembly depends on material color parameters which have varied names and values(Paths), This approach helps manage these different paths.
        private Dictionary<int, List<Tuple<string, string>>> m_submodelReferenceIdToMaterialColorParameterNameMappings;
        // User to collect the submodel ids for the qmd readers, this is the same PDN_ID(from the model definition table) 
        //used to collect the model block parameters from the solids model parameter table, the only
        //difference is that here the the model id is used as the record id to fetch  model block parameters   
        //whereas the PDN_ID is used as the record ID to fetch solids parameters
        private List<int> m_submodelIds;

        /// <summary>
        /// Used as the key into mainAndSubModelsMaterialSet and passed to createSolids, so it must
        /// be set before createOneRfa runs.
        /// </summary>
        private string m_uniqueSubmodelId;
        /// <summary>
        /// Only m_submodelIds is created here. The other collection fields stay null until they are
        /// assigned.
        /// </summary>
        public CQmd2013ToRfa()
        {
            m_submodelIds = new List<int>();
        }
        /// <summary>
        /// Static dictionary ,key == family catalog item name, value== material set
        /// used to reuse the created materials in multiple families
        /// E.g. Vent Tee Three shares Duct standard material and parameters with Vent Tee
        /// </summary>
        public static Dictionary<string, CQmdRfaMaterialSet> mainAndSubModelsMaterialSet = new Dictionary<string, CQmdRfaMaterialSet>();

        public static string modelLineSubCategoryName = "MCSubModelLineAxes";

        public static int variablePurgingDisabled = -1;
        public static int overrideRevitAutoDim = -1;

        /// <summary>
        /// Scans seven fixed names with an exact, case-sensitive comparison. A listed name gets the
        /// first group and any other name gets the second. For example, "MZON3" gets the first
        /// group, while "mzon3" or "BBVIS" gets the second. The loop does not stop at a match, but
        /// the result is the same.
        /// </summary>
        public static BuiltInParameterGroup changedYesNoParameterGroup(string qmdParamName)
        {
            BuiltInParameterGroup bipgroup;
            string[] constantBooleanParams = new string[] { "CZON1", "MZON1", "MZON2", "MZON3", "MZON4", "MZON5", "MZON6"};
            bool isFoundParameterName = false;
            foreach (string pName in constantBooleanParams)
            {
                if (qmdParamName == pName)
                    isFoundParameterName = true;
            }
            if (isFoundParameterName)
            {
                bipgroup = (BuiltInParameterGroup)(-5000186);
            }
            else
            {
                bipgroup = (BuiltInParameterGroup)(-5000104);
            }
            return bipgroup;

        }
        /// <summary>
        /// Fills unit and spec from the native variable's value type. A double is always in
        /// millimeters, and its spec is DuctSize if the name is in the duct list, else PipeSize if
        /// it is in the pipe list, else Length. Because the duct list is checked first, a name in
        /// both lists gets DuctSize. Integer, boolean and string values get the Number spec with a
        /// null unit. Angular values get DegreesMinutes with the Number spec. Any other type sets
        /// both to null.
        /// </summary>
        unsafe public static void revitUnitForQmdUnit(CQmrVariable* qmdVariable, List<string> ductConnectorParams, List<string> pipeConnectorParams, ref ForgeTypeId unit, ref ForgeTypeId spec)
        {
            string variableName = null;
            variableName = new string(qmdVariable->GetName()); ;

            switch (qmdVariable->GetValueType())
            {
                case CQmrVariable.valueTypeId.MM_TYPE_DBL:
                    {
                        // Both lists must be non-null when the value type is double, because
                        // Contains is called on them. For example, a double named only in the pipe
                        // list yields PipeSize in millimeters.
                        if (ductConnectorParams.Contains(variableName))
                            spec = SpecTypeId.DuctSize;
                        else if (pipeConnectorParams.Contains(variableName))
                            spec = SpecTypeId.PipeSize;
                        else
                            spec = SpecTypeId.Length;
                        unit = UnitTypeId.Millimeters;
                        break;
                    }
                case CQmrVariable.valueTypeId.MM_TYPE_INTEGER:
                    {
                        unit = null;
                        spec = SpecTypeId.Number;
                        break;
                    }
                case CQmrVariable.valueTypeId.MM_TYPE_ANGULAR:
                    {
                        unit = UnitTypeId.DegreesMinutes;
                        spec = SpecTypeId.Number;
                        break; ;
                    }
                case CQmrVariable.valueTypeId.MM_TYPE_BOOLEAN:
                    {
                        unit = null;
                        spec = SpecTypeId.Number;
                        break;
                    }
                case CQmrVariable.valueTypeId.MM_TYPE_STRING:
                    {
                        unit = null;
                        spec = SpecTypeId.Number;
                        break;
                    }
                default:
                    {unit = null;
                        spec = null;
                        break;
                    }
            }

        }

        /// <summary>
        /// Runs the conversion steps in order, committing after each stage so the next stage works
        /// on elements already in the document. It returns false only when setNestedFamilyType
        /// fails for a submodel; otherwise it returns true after the formula step. The isFirstType
        /// and isLastType flags only decide whether formulas are added for a main model.
        /// </summary>
        unsafe bool createOneRfa(CQmodelRfa* rfa, ref Document familyDoc, bool isSubModel, CProductFamily productFamily, bool isFirstType, bool isLastType)
        {
            m_familyDoc = familyDoc;
            m_rfaViews = new CRfaView(m_familyDoc);
            m_qmdRfaCreater = new CQmdToRfaFamilyCreater(m_familyDoc, m_rfaViews, m_rotating_CsId, productFamily);
            using (Transaction trans1 = new Transaction(m_familyDoc, "trans1"))
            {
                trans1.Start();
                if (isSubModel)
                {
                    if (!setNestedFamilyType())
                        return false;
                }
                else
                {
                    setMainFamilyType();
                }


                trans1.Commit();
            }
            // The connector parameter names are gathered only for a main model. For a submodel
            // both lists reach addParameterValuesFromQmdRfa empty.
            List<string> ductConnectorParams = new List<string>();
            List<string> pipeConnectorParams = new List<string>();
           
            using (Transaction trans12 = new Transaction(m_familyDoc, "trans11"))
            {
                trans12.Start();

                ductConnectorParams = new List<string>();
                pipeConnectorParams = new List<string>();

                if( !isSubModel )
                    CQmdToRfaConnectorManager.getConnectorParameterNames(rfa, ref ductConnectorParams, ref pipeConnectorParams);
                addParameterValuesFromQmdRfa(rfa, ductConnectorParams, pipeConnectorParams);

                // For family kind 2, trans12 is committed first and subCategoryByName runs with no
                // transaction of this method open. trans12 is then started again for the
                // materials, and the Commit after this block closes the restarted transaction.
                if (rfa->GetFamilyKind() == 2)
                { 
                    addLODParameters(m_familyDoc, isSubModel);

                    trans12.Commit();

                    // add LOD sub categories and use them in geometry construction
                    if( !isSubModel )
                    {
                        subCategoryByName(m_familyDoc,CMcProductLODDefinitions.SubCategoryNameForLOD(Mcad200ProductAPI.LODLevel.LOD300));
                        subCategoryByName(m_familyDoc,CMcProductLODDefinitions.SubCategoryNameForLOD(Mcad200ProductAPI.LODLevel.LOD350));
                    }
                    trans12.Start();
                    CQmdRfaMaterialSet parentModelMaterialSet = new CQmdRfaMaterialSet();
                    string key = null;
                    // The material set gets trans12 itself, which is running at this point.
                    parentModelMaterialSet.addMaterials(m_familyDoc, rfa, trans12);
                    key = m_uniqueSubmodelId;
                    // A set for an id that is already stored is built in this document but not
                    // cached, so the stored set stays the one from the first call with that id.
                    if (!mainAndSubModelsMaterialSet.ContainsKey(key))
                        mainAndSubModelsMaterialSet.Add(key, parentModelMaterialSet);
                }

                trans12.Commit();
            }

            using (Transaction trans13 = new Transaction(m_familyDoc, "trans11"))
            {



                trans13.Start();
                m_qmdRfaCreater.addRefPlanesFromQmdRfa(rfa);//this should preceed the CL creation as it fixes the refplanes cross reference
                trans13.Commit();
                using (Transaction trans11 = new Transaction(m_familyDoc, "trans11"))
                {
                    trans11.Start();
                    // The coordinate-system reference planes are committed in their own
                    // transaction before CRfaRefrencePlane is built below.
                    addRefPlanesForCS(rfa);
                    trans11.Commit();
                }

                m_rfaRefrencePlances = new CRfaRefrencePlane(m_familyDoc);// this should be initilized after CS creation so it can access refplanes by index
                m_qmdRfaConstMgr = new CQmdToRfaConstrainsManager(m_familyDoc, m_rfaViews, m_rfaRefrencePlances, 0, m_qb, m_productFamily, this);
                // The constraint manager's isSubModel flag comes from the native leader-parent id,
                // not from this method's isSubModel argument. It is true only for kind 2 with a
                // leader-parent id above 0.
                if (rfa->GetFamilyKind() == 2)
                    //Set isSubModel to 1 representing True if leader-parent relationship parameter on RFA shows that a leader-parent exists
                    //Otherwise set to 0 representing False.
                    m_qmdRfaConstMgr.isSubModel = (rfa->GetLeaderParentId() > 0) ? true : false;
                else
                    m_qmdRfaConstMgr.isSubModel = false;

                using (Transaction trans10 = new Transaction(m_familyDoc, "trans12"))
                {
                    trans10.Start();
                    m_qmdRfaConstMgr.addDimToRefPlanes(rfa);
                    trans10.Commit();
                }

                // No transaction is opened here around createSolids.
                m_qmdRfaCreater.createSolids(rfa, m_uniqueSubmodelId);

                using (Transaction trans14 = new Transaction(m_familyDoc, "trans14"))
                {
                    trans14.Start();
                    // Joining and cutting comes after createSolids, so it acts on the solids
                    // already created.
                    joinAndCutSolids(rfa);
                    trans14.Commit();
                }
                List<CRfaElement> connectorHoldersB = null; // done this way in case we need to addConnectionsBetweenElements for other connectorHolders that not B side.
                if (!isSubModel)
                {
                    using (Transaction trans15b = new Transaction(m_familyDoc, "trans15"))
                    {
                        trans15b.Start();
                        
                        // We add connectorHolder for A&B Side if its not a radiator or any part of a radiator family.
                        if ( ((productFamily.partClassId != 301) && (productFamily.partClassId != 302) && (productFamily.partClassId != 309)) 
                            || productFamily.deviceType == "F")
                        {
                            m_connectorHolders = m_qmdRfaConnMgr.addConnectorHolders(m_familyDoc, rfa, false, true);
                        }
                        else // Only radiators and their parts, its secondary, tertiary... reach this place.
                        {
                            // Only classes 301 and 302 call handleRadiatorConnectors. Class 309
                            // without deviceType "F" gets neither A-side holders nor this call.
                            if (productFamily.partClassId == 301 || productFamily.partClassId == 302)// radiators
                            {
                                CRadiatorFamily radiator = (CRadiatorFamily)productFamily;
                                m_qmdRfaConnMgr.handleRadiatorConnectors(m_familyDoc, rfa, productFamily, m_projectDoc, m_currentFamily);

                            }
                        }
                        // B-side holders are added for every main model, whatever its part class.
                        connectorHoldersB = m_qmdRfaConnMgr.addConnectorHolders(m_familyDoc, rfa, true, false);
                        
                        trans15b.Commit();
                    }
                }
                // Adding connectors
                if (!isSubModel)
                {
                    using (Transaction trans16 = new Transaction(m_familyDoc, "trans16"))
                    {
                        trans16.Start();
                        // A-side connectors and their constraints are added only when the class is
                        // neither 301 nor 302, and for class 309 only when deviceType is "F". They
                        // use the m_connectorHolders list filled in trans15b.
                        if ((productFamily.partClassId != 301) && (productFamily.partClassId != 302)
                            && ((productFamily.partClassId != 309) || productFamily.deviceType == "F"))
                        {
                            m_qmdRfaConnMgr.addConnectors(m_familyDoc, rfa, m_connectorHolders, productFamily, false, true);
                            m_qmdRfaConstMgr.addConstrainsToConectorHolders(rfa, m_connectorHolders);
                        }
                        // B-side connectors and constraints always use the holders created by the
                        // B-side call in trans15b.
                        m_qmdRfaConnMgr.addConnectors(m_familyDoc, rfa, connectorHoldersB, productFamily, true, false);
                        m_qmdRfaConstMgr.addConstrainsToConectorHolders(rfa, connectorHoldersB);
                        trans16.Commit();
                    }
                }



                if (isSubModel)
                {
                    using (Transaction trans17 = new Transaction(m_familyDoc, "trans17"))
                    {
                        trans17.Start();

                        {
                            // A submodel family is set to allow cutting with voids (1) and to not
                            // stay always vertical (0).
                            Parameter familyParameterOne = m_familyDoc.OwnerFamily.get_Parameter(BuiltInParameter.FAMILY_ALLOW_CUT_WITH_VOIDS);
                            familyParameterOne.Set(1); // build in Cut with Voids

                            Parameter familyParameterTwo = m_familyDoc.OwnerFamily.get_Parameter(BuiltInParameter.FAMILY_ALWAYS_VERTICAL);
                            familyParameterTwo.Set(0); // build in Always Vertical
                        }
                        trans17.Commit();


                    }
                }
                // Formulas are added for every submodel. A main model gets them only when one call
                // is both the first and the last type.
                if (isSubModel || (isFirstType && isLastType))
                {
                    using (Transaction trans18 = new Transaction(m_familyDoc, "trans18"))
                    {
                        trans18.Start();
                        addParameterFormulasFromQmdRfa(m_projectDoc, m_familyDoc, rfa);
                        trans18.Commit();
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// For a main model, adds the shared EnableLOD350 and EnableLOD200 parameters, ties the
        /// "BBVIS" parameter to the shared LOD200 switch, and sets the shared LOD350 switch to 0.
        /// It then creates the LOD350 alias, LOD300 and LOD200 Yes/No parameters, each only if no
        /// parameter of that name exists. A parameter that already exists keeps its formula. The
        /// result is true on every path that finishes.
        /// </summary>
        static bool addLODParameters(Autodesk.Revit.DB.Document familyDocument, bool isSubModel)
        {
            string parameterNameLOD300 = LODParamName(Mcad200ProductAPI.LODLevel.LOD300, familyDocument.Application);
            string parameterNameLOD350 = LODParamName(Mcad200ProductAPI.LODLevel.LOD350, familyDocument.Application);
            string parameterNameLODAlias = LODParamNameAlias(Mcad200ProductAPI.LODLevel.LOD350);
            string parameterNameLOD200 = LODParamName(Mcad200ProductAPI.LODLevel.LOD200, familyDocument.Application);
            string parameterEnableLOD200 = "BBVIS";
            bool returnValue = false;

            if (!isSubModel)
            {
                List<CSharedParamId> paramsList = new List<CSharedParamId>();
                paramsList.Add(CSharedParamId.EnableLOD350);
                paramsList.Add(CSharedParamId.EnableLOD200);

                using (CParameterManager parMgr = new CParameterManager(familyDocument))
                    parMgr.addSharedFamilyParameters(paramsList, BuiltInCategory.INVALID, 0);
            }
            // Looked up by name before any formulas are written. For a submodel the result is
            // never used, since each formula branch is guarded by !isSubModel.
            Autodesk.Revit.DB.FamilyParameter enableLOD200FamilyParameter = familyDocument.FamilyManager.get_Parameter("BBVIS");
            // Param def box is not defined for subModels!!
            if (!isSubModel)
            {
                CSharedParamDef a_Defn = CParamDefs.instance(familyDocument.Application).definition(CSharedParamId.EnableLOD200);
                FamilyParameter b = null;

                if (a_Defn != null)
                {
                    Guid d = a_Defn.guid;
                    b = familyDocument.FamilyManager.get_Parameter(d);
                }

                // When both exist, the shared parameter is set to 0 (No for a Yes/No value) and
                // "BBVIS" gets a formula equal to the shared parameter's name, so "BBVIS" follows
                // it.
                if (enableLOD200FamilyParameter != null && b != null)
                {
                    familyDocument.FamilyManager.Set(b, 0);
                    familyDocument.FamilyManager.SetFormula(enableLOD200FamilyParameter, b.Definition.Name);
                }
            }
            // Param def box is not defined for subModels!!
            if (!isSubModel)
            {
                CParamDefs a = CParamDefs.instance(familyDocument.Application);
                CSharedParamDef definition = a.definition(CSharedParamId.EnableLOD350);
                Guid guidOfName = definition.guid;
                Autodesk.Revit.DB.FamilyParameter familyParameter = familyDocument.FamilyManager.get_Parameter(guidOfName);
                // Sets the shared LOD350 switch to 0, which is No for a Yes/No parameter.
                familyDocument.FamilyManager.Set(familyParameter, 0);
            }

            // The alias name comes from LODParamNameAlias, which takes no Application argument,
            // unlike the three LODParamName lookups above.
            FamilyParameter lod350FamilyParameter = familyDocument.FamilyManager.get_Parameter(parameterNameLODAlias);
            if (lod350FamilyParameter == null)
            {
                lod350FamilyParameter = familyDocument.FamilyManager.AddParameter(
                    parameterNameLODAlias,
                    (BuiltInParameterGroup)(-5000104),
                    ParameterType.YesNo,
                    false);
                if (!isSubModel)
                {
                    string formulaLOD350 = null;
                    if (enableLOD200FamilyParameter != null)
                    {
                        // For example, with LOD350 named "P350" this gives "and(P350,not(BBVIS))".
                        // Without a "BBVIS" parameter the alias simply mirrors P350.
                        formulaLOD350 = "and(" + parameterNameLOD350 + "," + "not(" + parameterEnableLOD200 + "))";
                    }
                    else
                    {
                        formulaLOD350 = parameterNameLOD350;
                    }
                    familyDocument.FamilyManager.SetFormula(lod350FamilyParameter, formulaLOD350);
                }

            }

            Autodesk.Revit.DB.FamilyParameter lod300FamilyParameter = familyDocument.FamilyManager.get_Parameter(parameterNameLOD300);
            if (lod300FamilyParameter == null)
            {
                lod300FamilyParameter = familyDocument.FamilyManager.AddParameter(
                    parameterNameLOD300,
                    (BuiltInParameterGroup)(-5000104),
                    ParameterType.YesNo,
                    false);
                if (!isSubModel)
                {
                    if (enableLOD200FamilyParameter != null)
                    {
                        // A newly added LOD300 parameter gets "not(BBVIS)" only when "BBVIS"
                        // exists. Otherwise it is left with no formula.
                        string formulaLOD300 = "not(" + parameterEnableLOD200 + ")";
                        familyDocument.FamilyManager.SetFormula(lod300FamilyParameter, formulaLOD300);
                    }
                }
            }

            // setup lod 200 
            Autodesk.Revit.DB.FamilyParameter lod200FamilyParameter = familyDocument.FamilyManager.get_Parameter(parameterNameLOD200);
            if (lod200FamilyParameter == null)
            {
                lod200FamilyParameter = familyDocument.FamilyManager.AddParameter(
                    parameterNameLOD200,
                    (BuiltInParameterGroup)(-5000104),
                    ParameterType.YesNo,
                    false);
                if (!isSubModel)
                {
                    string formulaLOD200 = null;
                    if (enableLOD200FamilyParameter != null)
                    {
                        // For example, with names "P300" and "P350" this gives
                        // "and(or(P300,P350),not(BBVIS))". Without "BBVIS" it becomes
                        // "or(P300,P350)".
                        formulaLOD200 = "and(or(" + parameterNameLOD300 + "," + parameterNameLOD350 + ")" + "," + "not(" + parameterEnableLOD200 + "))";
                    }
                    else
                    {
                        formulaLOD200 = "or(" + parameterNameLOD300 + "," + parameterNameLOD350 + ")";
                    }
                    familyDocument.FamilyManager.SetFormula(lod200FamilyParameter, formulaLOD200);
                }
            }
            returnValue = true;
            return returnValue;
        } // addLODParameters

    }
}

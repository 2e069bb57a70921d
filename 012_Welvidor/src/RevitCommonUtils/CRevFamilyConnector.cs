/*
 * Describes one MEP connector to be placed in a Revit family document: its type id, discipline,
 * position, direction, rotation, system types, and the lists of element-to-family parameter links
 * for the connector and for an optional holder instance. create chooses a building path from
 * m_creationMethod; get instead looks for an existing connector element at a given origin and
 * direction. setElvParams and setPowerParams turn the numeric type id into an electrical system
 * type and fixed settings. The static range tests and filters group connectors by type id before
 * processing. m_connectorElement must be set, by get or by the creation path, before
 * rectConnectorRotation or the parameter-writing methods run, because they read it without
 * checking.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{
    public partial class CRevFamilyConnector
    {
        /// <summary>
        /// Used only as the target for error tracing.
        /// </summary>
        private Application m_application;
        /// <summary>
        /// Family document that is searched for connector elements and whose FamilyManager receives
        /// new parameters, links and values.
        /// </summary>
        private Document m_familyDocument;
        /// <summary>
        /// Set by get when a match is found; rectConnectorRotation and setValueAndParamToConnector
        /// read it directly.
        /// </summary>
        private ConnectorElement m_connectorElement;
        /// <summary>
        /// Entries are processed in insertion order by setValueAndParamToConnector; no check
        /// prevents duplicates.
        /// </summary>
        private List<CRevElementParam> m_connectorParams;
        /// <summary>
        /// Holder parameter links, looked up by name on m_holderInstance.
        /// </summary>
        private List<CRevElementParam> m_connectorHolderParams;
        private string m_holderFamilyName;
        private string m_holderSymbolName;
        /// <summary>
        /// Holder instance whose parameters setValueAndParamToConnectorHolder looks up by name.
        /// </summary>
        private FamilyInstance m_holderInstance;
        /// <summary>
        /// Numeric type id compared against the fixed ranges in the isQmdType methods; 701–719 is
        /// power and 721–739 is extra-low voltage.
        /// </summary>
        private int m_qmdTypeID;
        private int m_qmdTypeIdByQModel;
        private ElectricalSystemType m_eSystemType;
        private Autodesk.Revit.DB.Plumbing.PipeSystemType m_pSystemType;
        private Autodesk.Revit.DB.Mechanical.DuctSystemType m_dSystemType;
        private XYZ m_origin;
        private XYZ m_direction;
        private XYZ m_qmdNormal;
        /// <summary>
        /// Selects which path create takes.
        /// </summary>
        private CConnectorCreationMethod m_creationMethod;
        private CMepDiscipline m_mepDiscipline;
        /// <summary>
        /// Filled in by rectConnectorRotation with an angle in radians from 0 to π.
        /// </summary>
        private double m_rotation;
        private double m_pipeSize;
        /// <summary>
        /// When true, setValueAndParamToConnector also records this connector in the text family
        /// parameter QmdConnectorList.
        /// </summary>
        private bool m_isParametricRfa;
        private bool m_isPrimary;
        private int m_linkedQmdConnectorId;

        /// <summary>
        /// Field-by-field copy. The two parameter lists and the Revit objects are reference types,
        /// so the copy shares them with the source: adding a parameter to one adds it to both.
        /// m_isPrimary and m_linkedQmdConnectorId are not copied, so the copy has false and 0.
        /// </summary>
        public CRevFamilyConnector(CRevFamilyConnector familyConnector)
        {
            m_application = familyConnector.m_application;
            m_familyDocument = familyConnector.m_familyDocument;
            m_connectorElement = familyConnector.m_connectorElement;
            m_connectorParams = familyConnector.m_connectorParams;
            m_connectorHolderParams = familyConnector.m_connectorHolderParams;
            m_holderFamilyName = familyConnector.m_holderFamilyName;
            m_holderSymbolName = familyConnector.m_holderSymbolName;
            m_holderInstance = familyConnector.m_holderInstance;
            m_qmdTypeID = familyConnector.m_qmdTypeID;
            m_qmdTypeIdByQModel = familyConnector.m_qmdTypeIdByQModel;
            m_eSystemType = familyConnector.m_eSystemType;
            m_pSystemType = familyConnector.m_pSystemType;
            m_dSystemType = familyConnector.m_dSystemType;
            m_origin = familyConnector.m_origin;
            m_direction = familyConnector.m_direction;
            m_qmdNormal = familyConnector.m_qmdNormal;
            m_creationMethod = familyConnector.m_creationMethod;
            m_mepDiscipline = familyConnector.m_mepDiscipline;
            m_rotation = familyConnector.m_rotation;
            m_pipeSize = familyConnector.m_pipeSize;
            m_isParametricRfa = familyConnector.m_isParametricRfa;
        }

        /// <summary>
        /// Starts with empty parameter lists so the connectorParamsAdd and holderParamsAdd
        /// overloads can append at once; every other field keeps its default value.
        /// </summary>
        public CRevFamilyConnector()
        {
            m_connectorParams = new List<CRevElementParam>();
            m_connectorHolderParams = new List<CRevElementParam>();
            m_isParametricRfa = false;
        }

        /// <summary>
        /// Dispatches on m_creationMethod; any value other than STATIC_CONNECTOR or
        /// MOVING_CONNECTOR returns false without building anything.
        /// </summary>
        public bool create()
        {
            bool isCreated;

            if (m_creationMethod == CConnectorCreationMethod.STATIC_CONNECTOR)
            {
                isCreated = createStaticConnector();
            }
            else if (m_creationMethod == CConnectorCreationMethod.MOVING_CONNECTOR)
            {
                isCreated = createMovingConnector();
            }
            else
            {
                isCreated = false;
            }

            return isCreated;
        }

        /// <summary>
        /// Searches the family document for a ConnectorElement whose origin and Z axis match the
        /// given origin and direction, and stores the first match in m_connectorElement. Candidates
        /// are tested only when mepDiscipline is MECHANICAL, so every other discipline returns
        /// false after walking all elements.
        /// </summary>
        public bool get(XYZ origin, XYZ direction, CMepDiscipline mepDiscipline)
        {
            // Distance tolerance in Revit internal length units. For example, a connector 0.01
            // away passes, and one 0.03 away does not.
            const double COORD_EPSILON = 0.02;
            // Angle tolerance in radians, since XYZ.AngleTo returns radians: about 0.057 degrees
            // between the connector's BasisZ and the requested direction.
            const double ANGLE_EPSILON = 0.001;
            FilteredElementCollector lCollector = null;
            FilteredElementIterator lIt = null;
            ConnectorElement lConnectorElement = null;
            XYZ curOrigin = null;
            System.Exception leError = null;

            lCollector = new FilteredElementCollector(m_familyDocument);
            lCollector.OfClass(typeof(ConnectorElement));
            lIt = lCollector.GetElementIterator();

            while (lIt.MoveNext() == true)
            {
                var element = lIt.Current;

                if (mepDiscipline == CMepDiscipline.MECHANICAL)
                {
                    try
                    {
                        lConnectorElement = (ConnectorElement)element;
                        curOrigin = lConnectorElement.CoordinateSystem.Origin;
                        var distance = curOrigin.DistanceTo(origin);
                        var angle = lConnectorElement.CoordinateSystem.BasisZ.AngleTo(direction);
                        // Both tests must pass; the first element that passes ends the search, so
                        // later connectors that would also match are never considered.
                        if (distance < COORD_EPSILON && angle < ANGLE_EPSILON)
                        {
                            m_connectorElement = lConnectorElement;
                            return true;
                        }
                    }
                    catch(System.Exception e)
                    {
                        // Any exception stops the whole search and returns false, even if later
                        // connectors would have matched; the message goes to the trace.
                        leError = e;
                        StaticUtils.traceError(m_application, "CRevFamilyConnector::get exception: " + leError.Message);
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// For rectangular connectors only, measures the angle between the connector's local Y axis
        /// and m_qmdNormal and calls rotate when they are not parallel. Requires m_connectorElement
        /// and m_qmdNormal to be set.
        /// </summary>
        public void rectConnectorRotation()
        {
            if (connectorElement.Shape != ConnectorProfileType.Rectangular) return;

            // BasisY of the connector's coordinate system is compared with the stored normal; the
            // variable name does not change which axis is used.
            var xDir = connectorElement.CoordinateSystem.BasisY;
            xDir = xDir.Normalize();

            // AngleTo gives 0 to π, so m_rotation is stored even when no rotation follows.
            m_rotation = m_qmdNormal.AngleTo(xDir);
            // Angles within 0.001 radians of 0 or π mean the axes are already parallel or
            // opposite, so no rotation happens. For example, a perpendicular normal gives π/2 ≈
            // 1.571, which passes both tests and calls rotate.
            if (Math.Abs(m_rotation) > 0.001 && Math.Abs(m_rotation - Math.PI) > 0.001)
            {
                rotate();
            }
        }

        /// <summary>
        /// Each connectorParamsAdd overload appends one link from a connector built-in parameter to
        /// a family parameter, given by built-in id, prebuilt object, parameter id, shared id, name
        /// or full definition, and optionally a value to write.
        /// </summary>
        public void connectorParamsAdd(BuiltInParameter elemParam, BuiltInParameter familyParam)
        {
            m_connectorParams.Add(new CRevElementParam(elemParam, new CRevFamilyParam(familyParam)));
        }

        public void connectorParamsAdd(BuiltInParameter elemParam, CRevFamilyParam familyParam)
        {
            m_connectorParams.Add(new CRevElementParam(elemParam, familyParam));
        }

        public void connectorParamsAdd(Document doc, BuiltInParameter elemParam, CParamId paramId)
        {
            m_connectorParams.Add(new CRevElementParam(elemParam, new CRevFamilyParam(doc, paramId)));
        }

        public void connectorParamsAdd(Document doc, BuiltInParameter elemParam, CSharedParamId paramId)
        {
            m_connectorParams.Add(new CRevElementParam(elemParam, new CRevFamilyParam(doc, paramId)));
        }

        public void connectorParamsAdd(BuiltInParameter elemParam, string paramName)
        {
            m_connectorParams.Add(new CRevElementParam(elemParam, new CRevFamilyParam(paramName)));
        }

        /// <summary>
        /// This overload and the next describe a family parameter by name, type, group and instance
        /// flag; setValueAndParamToConnector creates such a parameter if it is not found and it is
        /// neither shared nor built-in.
        /// </summary>
        public void connectorParamsAdd(BuiltInParameter elemParam, string familyParam, ParameterType familyParamType,
                        BuiltInParameterGroup familyParamGroup, bool isInstant, CRevParamValue value)
        {
            m_connectorParams.Add(new CRevElementParam(elemParam, 
                    new CRevFamilyParam(familyParam, familyParamType, familyParamGroup, isInstant), value));
        }

        public void connectorParamsAdd(BuiltInParameter elemParam, string familyParam, ParameterType familyParamType,
                        BuiltInParameterGroup familyParamGroup, bool isInstant)
        {
            m_connectorParams.Add(new CRevElementParam(elemParam, 
                    new CRevFamilyParam(familyParam, familyParamType, familyParamGroup, isInstant)));
        }

        /// <summary>
        /// Link with no family parameter: the value is written straight to the connector's own
        /// parameter.
        /// </summary>
        public void connectorParamsAdd(BuiltInParameter elemParam, CRevParamValue value)
        {
            m_connectorParams.Add(new CRevElementParam(elemParam, value));
        }

        /// <summary>
        /// Holder links use a parameter name on the holder instance instead of a built-in id.
        /// </summary>
        public void holderParamsAdd(string elemParam, string familyParam, ParameterType familyParamType,
                                        BuiltInParameterGroup familyParamGroup, bool isInstant)
        {
            connectorHolderParams.Add(
                new CRevElementParam(elemParam, new CRevFamilyParam(familyParam, familyParamType,
                                        familyParamGroup, isInstant)));
        }

        /// <summary>
        /// True for power ids 701–719 and extra-low-voltage ids 721–739; 720, 740 and conduit ids
        /// 741–759 are not electrical.
        /// </summary>
        public static bool isQmdTypeElectrical(int qmdConnectorTypeId)
        {
            if (isQmdTypePower(qmdConnectorTypeId) || isQmdTypeExtraLowVoltage(qmdConnectorTypeId))
                return true;
            return false;
        }

        public static bool isQmdTypePower(int qmdConnectorTypeId)
        {
            return qmdConnectorTypeId >= 701 && qmdConnectorTypeId <= 719;
        }

        public static bool isQmdTypeExtraLowVoltage(int qmdConnectorTypeId)
        {
            // The seven subranges cover 721–739 with no gaps, so this is the same as testing 721 ≤
            // id ≤ 739.
            if (isQmdTypeControls(qmdConnectorTypeId)
                || isQmdTypeCommunication(qmdConnectorTypeId)
                || isQmdTypeData(qmdConnectorTypeId)
                || isQmdTypeFireAlarm(qmdConnectorTypeId)
                || isQmdTypeNurseCall(qmdConnectorTypeId)
                || isQmdTypeSecurity(qmdConnectorTypeId)
                || isQmdTypeTelephone(qmdConnectorTypeId))
                return true;
            return false;
        }

        public static bool isQmdTypeControls(int qmdConnectorTypeId)
        {
            return qmdConnectorTypeId >= 721 && qmdConnectorTypeId <= 724;
        }

        public static bool isQmdTypeCommunication(int qmdConnectorTypeId)
        {
            return qmdConnectorTypeId >= 725 && qmdConnectorTypeId <= 728;
        }

        public static bool isQmdTypeData(int qmdConnectorTypeId)
        {
            return qmdConnectorTypeId >= 729 && qmdConnectorTypeId <= 732;
        }

        public static bool isQmdTypeFireAlarm(int qmdConnectorTypeId)
        {
            return qmdConnectorTypeId >= 733 && qmdConnectorTypeId <= 734;
        }

        public static bool isQmdTypeNurseCall(int qmdConnectorTypeId)
        {
            return qmdConnectorTypeId >= 735 && qmdConnectorTypeId <= 736;
        }

        public static bool isQmdTypeSecurity(int qmdConnectorTypeId)
        {
            return qmdConnectorTypeId >= 737 && qmdConnectorTypeId <= 738;
        }

        public static bool isQmdTypeTelephone(int qmdConnectorTypeId)
        {
            // Telephone has the single id 739.
            return qmdConnectorTypeId >= 739 && qmdConnectorTypeId <= 739;
        }

        public static bool isQmdTypeConduit(int qmdConnectorTypeId)
        {
            // Conduit ids are not counted by isQmdTypeElectrical, so the electrical filter puts
            // conduit connectors with the non-electrical ones.
            return qmdConnectorTypeId >= 741 && qmdConnectorTypeId <= 759;
        }

        /// <summary>
        /// For ids 721–739, picks the electrical system type from the matching subrange, then marks
        /// the connector electrical and static with no holder. Ids outside that range leave the
        /// object unchanged.
        /// </summary>
        public void setElvParams(Document doc)
        {
            if (qmdTypeID >= 721 && qmdTypeID <= 739) // extra-low voltage
            {
                if (isQmdTypeControls(qmdTypeID))
                    eSystemType = ElectricalSystemType.Controls;
                else if (isQmdTypeCommunication(qmdTypeID))
                    eSystemType = ElectricalSystemType.Communication;
                else if (isQmdTypeData(qmdTypeID))
                    eSystemType = ElectricalSystemType.Data;
                else if (isQmdTypeFireAlarm(qmdTypeID))
                    eSystemType = ElectricalSystemType.FireAlarm;
                else if (isQmdTypeNurseCall(qmdTypeID))
                    eSystemType = ElectricalSystemType.NurseCall;
                else if (isQmdTypeSecurity(qmdTypeID))
                    eSystemType = ElectricalSystemType.Security;
                else if (isQmdTypeTelephone(qmdTypeID))
                    eSystemType = ElectricalSystemType.Telephone;
                else
                    eSystemType = ElectricalSystemType.Data;

                // Empty holder names mark that no holder family is used for this connector.
                mepDiscipline = CMepDiscipline.ELECTRICAL;
                creationMethod = CConnectorCreationMethod.STATIC_CONNECTOR;
                holderFamilyName = string.Empty;
                holderSymbolName = string.Empty;
            }
        }

        /// <summary>
        /// For power ids 701–719, sets the system type to PowerCircuit and makes the connector
        /// electrical and static. Ids outside the range leave the object unchanged.
        /// </summary>
        public void setPowerParams(Document doc, ref bool isPowerConnectorFound)
        {
            if (qmdTypeID >= 701 && qmdTypeID <= 719) // power
            {
                eSystemType = ElectricalSystemType.PowerCircuit;
                // The caller passes one flag for all connectors it processes, so only the first
                // power connector receives the five shared-parameter links. For example, with ids
                // 701 then 705, connector 701 gets the links and sets the flag, and 705 only gets
                // the system type and static creation.
                if (isPowerConnectorFound == false)
                {
                    connectorParamsAdd(doc, BuiltInParameter.RBS_ELEC_APPARENT_LOAD,
                        CSharedParamId.ApparentPowerShared);
                    connectorParamsAdd(doc, BuiltInParameter.RBS_ELEC_NUMBER_OF_POLES,
                        CSharedParamId.NumberOfPoles);
                    connectorParamsAdd(doc, BuiltInParameter.RBS_ELEC_POWER_FACTOR,
                        CSharedParamId.CosPhi);
                    connectorParamsAdd(doc, BuiltInParameter.RBS_ELEC_VOLTAGE,
                        CSharedParamId.Voltage);
                    connectorParamsAdd(doc, BuiltInParameter.RBS_ELEC_SYSTEM_CLASSIFICATION_PARAM,
                        CSharedParamId.ELoadClassification);
                    // Must be set after the links are added so later power connectors skip them.
                    isPowerConnectorFound = true;
                }
                mepDiscipline = CMepDiscipline.ELECTRICAL;
                creationMethod = CConnectorCreationMethod.STATIC_CONNECTOR;
                holderFamilyName = string.Empty;
                holderSymbolName = string.Empty;
            }
        }

        /// <summary>
        /// Returns a new list holding, in their original order, the connectors whose type id is not
        /// electrical; conduit ids count as non-electrical. A null input returns null, and an empty
        /// input returns an empty list.
        /// </summary>
        public static List<CRevFamilyConnector> fetchRfaNonElectricalConnectors(List<CRevFamilyConnector> rfaConnectors)
        {
            CRevFamilyConnector rfaConnector = null;
            List<CRevFamilyConnector> rfaNonElecConnectors = null;
            // Null is passed back instead of an empty list, so callers must check for it.
            if (rfaConnectors == null) return null;
            rfaNonElecConnectors = new List<CRevFamilyConnector>();
            foreach (var rfa in rfaConnectors)
            {
                rfaConnector = rfa;
                if (isQmdTypeElectrical(rfaConnector.qmdTypeID) == false)
                    rfaNonElecConnectors.Add(rfa);
            }

            return rfaNonElecConnectors;
        }

        /// <summary>
        /// Mirror of fetchRfaNonElectricalConnectors. The two results together hold every input
        /// connector exactly once, since each connector falls on one side of isQmdTypeElectrical.
        /// </summary>
        public static List<CRevFamilyConnector> fetchRfaElectricalConnectors(List<CRevFamilyConnector> rfaConnectors)
        {
            CRevFamilyConnector rfaConnector = null;
            List<CRevFamilyConnector> rfaElecConnectors = null;
            if (rfaConnectors == null) return null;
            rfaElecConnectors = new List<CRevFamilyConnector>();
            foreach (var rfa in rfaConnectors)
            {
                rfaConnector = rfa;
                if (isQmdTypeElectrical(rfaConnector.qmdTypeID) == true)
                    rfaElecConnectors.Add(rfa);
            }

            return rfaElecConnectors;
        }

        /// <summary>
        /// Comparison for List.Sort that orders connectors by ascending type id; equal ids return
        /// 0, so their relative order after sorting is not guaranteed. Null arguments throw.
        /// </summary>
        public static int sortByTypeId(CRevFamilyConnector connector1, CRevFamilyConnector connector2)
        {
            if (connector1.qmdTypeID == connector2.qmdTypeID)
                return 0;

            if (connector1.qmdTypeID > connector2.qmdTypeID)
                return 1;

            return -1;
        }

        public Application revApplication
        {
            get { return m_application; }
            set { m_application = value; }
        }

        public Document familyDocument
        {
            get { return m_familyDocument; }
            set { m_familyDocument = value; }
        }

        public int qmdTypeID
        {
            get { return m_qmdTypeID; }
            set { m_qmdTypeID = value; }
        }

        public int qmdTypeIdByQModel
        {
            get { return m_qmdTypeIdByQModel; }
            set { m_qmdTypeIdByQModel = value; }
        }

        /// <summary>
        /// This property and the next two can only be set; they write system-type fields used by
        /// the building paths.
        /// </summary>
        public ElectricalSystemType eSystemType
        {
            set { m_eSystemType = value; }
        }

        public Autodesk.Revit.DB.Plumbing.PipeSystemType pSystemType
        {
            set { m_pSystemType = value; }
        }

        public Autodesk.Revit.DB.Mechanical.DuctSystemType dSystemType
        {
            set { m_dSystemType = value; }
        }

        public XYZ origin
        {
            get { return m_origin; }
            set { m_origin = value; }
        }

        public XYZ direction
        {
            get { return m_direction; }
            set { m_direction = value; }
        }

        public XYZ qmdNormal
        {
            get { return m_qmdNormal; }
            set { m_qmdNormal = value; }
        }

        public double rotation
        {
            get { return m_rotation; }
            set { m_rotation = value; }
        }

        public double pipeSize
        {
            get { return m_pipeSize; }
            set { m_pipeSize = value; }
        }

        public CMepDiscipline mepDiscipline
        {
            get { return m_mepDiscipline; }
            set { m_mepDiscipline = value; }
        }

        public CConnectorCreationMethod creationMethod
        {
            get { return m_creationMethod; }
            set { m_creationMethod = value; }
        }

        public string holderFamilyName
        {
            get { return m_holderFamilyName; }
            set { m_holderFamilyName = value; }
        }

        public string holderSymbolName
        {
            get { return m_holderSymbolName; }
            set { m_holderSymbolName = value; }
        }

        public bool isParametricRfa
        {
            get { return m_isParametricRfa; }
            set { m_isParametricRfa = value; }
        }

        public bool isPrimary
        {
            get { return m_isPrimary; }
            set { m_isPrimary = value; }
        }

        public int linkedQmdConnectorId
        {
            get { return m_linkedQmdConnectorId; }
            set { m_linkedQmdConnectorId = value; }
        }

        public List<CRevElementParam> connectorParams
        {
            get { return m_connectorParams; }
        }

        public List<CRevElementParam> connectorHolderParams
        {
            get { return m_connectorHolderParams; }
        }

        public ConnectorElement connectorElement
        {
            get { return m_connectorElement; }
        }

        /// <summary>
        /// Applies every entry of m_connectorParams to m_connectorElement: it either links the
        /// element's built-in parameter to a family parameter and sets that family parameter's
        /// value, or writes the value straight onto the element parameter. All calls change the
        /// family document, so Revit requires an open transaction.
        /// </summary>
        private bool setValueAndParamToConnector()
        {
            CRevElementParam connectorParam = null;
            CRevFamilyParam leRevFamilyParam = null;
            FamilyParameter lFamilyParam = null;
            string idString = null;
            string idSeparator = null;
            Parameter lRevitParam = null;
            Guid paramGuid;
            FamilyParameter QmdConnectorTypeIdParam = null;
            System.Exception leError = null;

            // Each entry has its own try block, so a failing entry is traced and the loop moves on
            // to the next.
            foreach (var connectorParamTmp in m_connectorParams)
            {
                connectorParam = connectorParamTmp;
                try
                {
                    // Read from the connector element first; every branch below uses it as the
                    // element side of the link or as the value target.
                    lRevitParam = m_connectorElement.get_Parameter(connectorParam.builtInParamName);
                    if (connectorParam.associatedFamilyParam != null) // associated to connector element
                    {
                        leRevFamilyParam = connectorParam.associatedFamilyParam;
                        lFamilyParam = null;

                        // Lookup order: built-in id, then GUID for shared parameters, then name.
                        if (leRevFamilyParam.isBuiltIn)
                        {
                            lFamilyParam = m_familyDocument.FamilyManager.get_Parameter(
                                                leRevFamilyParam.builtInParameter);
                        }
                        else if (leRevFamilyParam.isShared)
                        {
                            paramGuid = leRevFamilyParam.guid;
                            lFamilyParam = m_familyDocument.FamilyManager.get_Parameter(paramGuid);
                        }
                        else
                        {
                            lFamilyParam = m_familyDocument.FamilyManager.get_Parameter(
                                                leRevFamilyParam.name);
                        }
                        // Only name-based parameters are created when missing. A missing built-in
                        // or shared parameter leaves lFamilyParam null, and the association call
                        // that follows then decides the outcome for that entry.
                        if (lFamilyParam == null &&
                            leRevFamilyParam.isShared == false && leRevFamilyParam.isBuiltIn == false)
                        {
                            lFamilyParam = m_familyDocument.FamilyManager.AddParameter(
                                    leRevFamilyParam.name, leRevFamilyParam.group, leRevFamilyParam.type,
                                    leRevFamilyParam.isInstant);
                        }
                        // Links the connector's parameter to the family parameter, so the
                        // connector follows the family parameter's value in each family type.
                        m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(
                                lRevitParam, lFamilyParam);

                        // assign value to family parameter
                        if (connectorParam.value != null)
                        {
                            // The four type flags are checked independently, so each flag that is
                            // true writes its own value to the current family type.
                            if (connectorParam.value.is_int) m_familyDocument.FamilyManager.Set(lFamilyParam,
                                                                        connectorParam.value.valueInt);
                            if (connectorParam.value.is_double) m_familyDocument.FamilyManager.Set(lFamilyParam,
                                                                        connectorParam.value.valueDouble);
                            if (connectorParam.value.is_String) m_familyDocument.FamilyManager.Set(lFamilyParam,
                                                                        connectorParam.value.valueString);
                            if (connectorParam.value.is_ElementId) m_familyDocument.FamilyManager.Set(lFamilyParam,
                                                                        connectorParam.value.valueElementId);
                        }
                        
                        // Records the connector in QmdConnectorList only for parametric families
                        // and only on the entry for the connector description parameter, so each
                        // connector adds one pair.
                        if (m_isParametricRfa && connectorParam.builtInParamName == BuiltInParameter.RBS_CONNECTOR_DESCRIPTION)
                        {
                            // Created on first use as a type-level text parameter in the General
                            // group, then reused by later connectors in the same family.
                            QmdConnectorTypeIdParam = m_familyDocument.FamilyManager
                                                            .get_Parameter("QmdConnectorList");
                            if (QmdConnectorTypeIdParam == null)
                            {
                                QmdConnectorTypeIdParam = m_familyDocument.FamilyManager.AddParameter(
                                                            "QmdConnectorList",
                                                            BuiltInParameterGroup.PG_GENERAL, ParameterType.Text, false);
                            }
                            // Read from the current family type only; a parameter with no value
                            // gives null, which is treated as an empty list.
                            idString = m_familyDocument.FamilyManager.CurrentType.AsString(QmdConnectorTypeIdParam);
                            if (idString == null) idString = "";

                            idSeparator = null;
                            // A stored string longer than 2 characters is treated as already
                            // holding entries and gets a semicolon before the new pair.
                            if (idString.Length > 2) idSeparator = ";"; // separator between ids
                            else idSeparator = ""; // no separator since no ids exist
                            // Appends the type id and the linked family parameter's name, joined
                            // by a semicolon. For example, starting empty with id 705 and
                            // parameter A gives "705;A"; adding id 729 with parameter B gives
                            // "705;A;729;B".
                            idString += idSeparator + Convert.ToString(m_qmdTypeID) + ";" + lFamilyParam.Definition.Name;

                            m_familyDocument.FamilyManager.Set(QmdConnectorTypeIdParam, idString);
                        }
                    }
                    else // not associated to any family parameter
                    {
                        // Entries with no family link only write a value; an entry with no value
                        // does nothing.
                        if (connectorParam.value != null)
                        {
                            if (connectorParam.value.is_int) lRevitParam.Set(connectorParam.value.valueInt);
                            if (connectorParam.value.is_double) lRevitParam.Set(connectorParam.value.valueDouble);
                            if (connectorParam.value.is_String) lRevitParam.Set(connectorParam.value.valueString);
                            if (connectorParam.value.is_ElementId) lRevitParam.Set(connectorParam.value.valueElementId);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    // The error is traced and processing continues with the next entry.
                    leError = e;
                    StaticUtils.traceError(m_application, "CRevFamilyConnector::setValueAndParamToConnector exception: " +
                                leError.Message);
                }
            }

            // Returns true whatever happened in the loop; failures show only in the trace.
            return true;
        }

        /// <summary>
        /// Same pattern as setValueAndParamToConnector, but for parameters of m_holderInstance, and
        /// family parameters are found by name only.
        /// </summary>
        private bool setValueAndParamToConnectorHolder()
        {
            CRevElementParam connectorHolderParam = null;
            CRevFamilyParam leFamilyParam = null;
            Parameter lRevitParam = null;
            FamilyParameter lFamilyParam = null;
            System.Exception leError = null;

            foreach (var connectorParamTmp in m_connectorHolderParams)
            {
                connectorHolderParam = connectorParamTmp;
                try
                {
                    // The holder parameter is looked up by its name, so m_holderInstance must be
                    // set and must have that parameter.
                    lRevitParam = m_holderInstance.LookupParameter(connectorHolderParam.name);
                    if (connectorHolderParam.associatedFamilyParam != null)
                    {
                        leFamilyParam = connectorHolderParam.associatedFamilyParam;
                        lFamilyParam = m_familyDocument.FamilyManager.get_Parameter(leFamilyParam.name);

                        // A missing name-based parameter is created unless it is marked shared; a
                        // missing shared one stays null for the association call.
                        if (lFamilyParam == null && leFamilyParam.isShared == false)
                        {
                            lFamilyParam = m_familyDocument.FamilyManager.AddParameter(
                                        leFamilyParam.name, leFamilyParam.group, leFamilyParam.type, leFamilyParam.isInstant);
                        }

                        m_familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(lRevitParam, lFamilyParam);
                    }
                    else
                    {
                        if (connectorHolderParam.value != null)
                        {
                            if (connectorHolderParam.value.is_int) lRevitParam.Set(connectorHolderParam.value.valueInt);
                            if (connectorHolderParam.value.is_double) lRevitParam.Set(connectorHolderParam.value.valueDouble);
                            if (connectorHolderParam.value.is_String) lRevitParam.Set(connectorHolderParam.value.valueString);
                            if (connectorHolderParam.value.is_ElementId) lRevitParam.Set(connectorHolderParam.value.valueElementId);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    leError = e;
                    StaticUtils.traceError(m_application, "CRevFamilyConnector::setValueAndParamToConnectorHolder exception: " +
                                leError.Message);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the first FamilySymbol in the document whose own name and family name match,
        /// ignoring case; otherwise traces an error and returns null.
        /// </summary>
        private FamilySymbol findFamilySymbol(Document document, string familyName, string symbolName)
        {
            ElementClassFilter filter = null;
            FilteredElementCollector collector = null;
            IList<Element> familySymbols = null;
            System.Collections.Generic.IEnumerator<Element> it = null;
            Element element = null;
            FamilySymbol familySymbol = null;

            filter = new ElementClassFilter(typeof(FamilySymbol));
            collector = new FilteredElementCollector(document);
            collector.WherePasses(filter);
            // All symbols in the document are loaded before matching, and the scan follows the
            // collector's order.
            familySymbols = collector.ToElements();

            it = familySymbols.GetEnumerator();

            // Disposes the enumerator even when a match returns early from inside the loop.
            using (it)
            {
                while (it.MoveNext())
                {
                    element = it.Current;

                    familySymbol = (FamilySymbol)element;

                    // Both names must match, so a symbol with the right name in another family is
                    // skipped.
                    if (familySymbol.Name.Equals(symbolName, StringComparison.OrdinalIgnoreCase) &&
                        familySymbol.Family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                    {
                        return familySymbol;
                    }
                }
            }

            // Reached only when no symbol matched, including when the document has no family
            // symbols at all.
            StaticUtils.traceError(document.Application, "CRevFamilyConnector::findFamilySymbol failed");
            return null;
        }
    }
}

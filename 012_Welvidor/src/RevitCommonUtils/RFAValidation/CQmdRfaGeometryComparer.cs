/*
 * Checks that a Revit family document matches a native QMD model, one primitive at a time. The QMD
 * model is reached through a native pointer and walked with MSC get-first/get-next calls over its
 * solids, submodel references, copy arrays and connection points. Each QMD primitive is paired
 * with the Revit element whose extensible-storage "QmdPrimitiveId" equals its id. Lengths,
 * profiles, paths, host planes and connector shapes are then compared within fixed tolerances, and
 * differences are logged as warnings or errors on a shared COperationResult. m_failedQmdPrimitives
 * is shared by the checks so that a primitive id is normally reported only once, and
 * compareConnectors relies on m_result having been stored by an earlier compare call that took a
 * results argument.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitAPI;
using Welvidor.RevitAPI.ExtStorage;
using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils.RFAValidation {
    public partial class CQmdRfaGeometryComparer : IDisposable {
        /// <summary>
        /// Message sink for the current run. Each public compare method that takes a results
        /// argument stores it here; compareConnectors has no such argument and reuses whatever was
        /// stored last.
        /// </summary>
        private COperationResult m_result;            
	    /// <summary>
	    /// Native QMD model that every MSC query starts from. Dispose does not release it.
	    /// </summary>
	    private unsafe CQmodelRfa * m_qmr;
        private Document m_familyDocument;

        /// <summary>
        /// Revit solids grouped by element class. compareSolids fills these sets before the
        /// per-type compare methods search them by QMD id; until then they are null.
        /// </summary>
        private List<GenericForm> m_extrusionSet;
        private List<GenericForm> m_blendSet;
        private List<GenericForm> m_revolveSet;
        private List<GenericForm> m_sweepSet;
        private List<ConnectorElement> m_connectorSet;
        /// <summary>
        /// Solid length read by the blend length check, which multiplies it by 304.8, so it is
        /// treated as a value in feet.
        /// </summary>
        private double m_qmrSolidLen;
        /// <summary>
        /// Keyed by QMD id; solid, profile-parent, connector and submodel-reference ids all share
        /// this one key space. When a check reports a difference, it first looks for the key, adds
        /// a message only if the key is absent, and then marks the key "Failed".
        /// </summary>
        private Dictionary<int, string> m_failedQmdPrimitives;
	    private unsafe HWND__* m_hwnd;
        private string m_lastError;

        /// <summary>
        /// Only stores the inputs; no QMD or Revit queries run until a compare method is called.
        /// </summary>
        public unsafe CQmdRfaGeometryComparer(CQmodelRfa * qmodelRfa, Document familyDocument) {
            m_familyDocument = familyDocument;
            m_qmr = qmodelRfa;
            m_failedQmdPrimitives = new Dictionary<int, string>();
        }

        /// <summary>
        /// Holds no cleanup, so Dispose() only suppresses finalization.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
        }
	
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Re-collects the four Revit solid sets on every call, so they reflect the family document
        /// at the moment of the check.
        /// </summary>
        public unsafe bool compareSolids(ref COperationResult results) {            
            m_extrusionSet = getRfaSolidElements(typeof(Extrusion));
            m_blendSet = getRfaSolidElements(typeof(Blend));
            m_revolveSet = getRfaSolidElements(typeof(Revolution));
            m_sweepSet = getRfaSolidElements(typeof(Sweep));

            m_result = results;

            // The QMD solids form a linked sequence that ends at a null pointer. Solid types not
            // listed in the switch are passed over without any message.
            CQmrSolid * qmrSolid = MSC.getFirstSolid(m_qmr);
            string msg = null;            
            while(qmrSolid != null) {
                CQmrSolid.solidTypeId solidType = MSC.getSolidType(qmrSolid);
                switch(solidType) {
                    case CQmrSolid.solidTypeId.extrusion:                        
                        compareExtrusion(qmrSolid);
                        break;
                    case CQmrSolid.solidTypeId.blend:
                        compareBlend(qmrSolid);
                        break;
                    case CQmrSolid.solidTypeId.revolve:
                        compareRevolve(qmrSolid);
                        break;
                    case CQmrSolid.solidTypeId.sweep:
                        compareSweep(qmrSolid);
                        break;
                    // Swept blends are not compared geometrically; each one only produces a
                    // warning that names its id.
                    case CQmrSolid.solidTypeId.sweptBlend:
                        int primId = MSC.getSolidId(qmrSolid);
                        msg = "QMD SweptBlend: " + primId;
                        m_result.addMessage(COperationResultMessage.MessageType.Warning, msg, "Swept blend testing not supported");
                        break;
                }

                qmrSolid = MSC.getNextSolid(qmrSolid);
            }

            // Always returns true; any differences found reach the caller only as messages on
            // m_result.
            return true;
        }

        public unsafe bool compareNestedInstances(ref COperationResult results) {
            m_result = results;

            // Walks the submodel references in QMD order, one comparison per reference.
            CQmrSubmodelRef * qmrSubModelRef = MSC.getFirstSubmodelRef(m_qmr);
            while (qmrSubModelRef != null) {
                compareSubModelReference(qmrSubModelRef);
                qmrSubModelRef = MSC.getNextSubmodelRef(qmrSubModelRef);
            }

            return true;
        }

        public unsafe bool compareArrays(ref COperationResult results) {            
            m_result = results;

            CQmrCopyArray * qmrCopyArray = MSC.getFirstCopyArray(m_qmr);
            while (qmrCopyArray != null) {
                // Only linear and sector arrays are handled; copy arrays of any other type are
                // skipped.
                if(MSC.getArrayType(qmrCopyArray) == CQmrCopyArray.arrayTypeId.linear) {
                    compareDirectCopyArray(qmrCopyArray);
                }
                else if(MSC.getArrayType(qmrCopyArray) == CQmrCopyArray.arrayTypeId.sector) {
                    compareSectorCopyArray(qmrCopyArray);
                }
                qmrCopyArray = MSC.getNextCopyArray(qmrCopyArray);
            }

            return true;
        }

        /// <summary>
        /// Has no results parameter and writes to m_result, so a compare method that stores results
        /// must run first.
        /// </summary>
        public unsafe bool compareConnectors() {            
            m_connectorSet = getRfaConnectorElements();            

            CQmrConnectionPoint * qmrConnectorPoint = MSC.getFirstConnectionPoint(m_qmr);
            while (qmrConnectorPoint != null) {
                // Connection points for which connectorExist is false are skipped. The pointer is
                // advanced before continue because the advance at the bottom of the loop would
                // otherwise be missed.
                if(!CQmdToRfaConnectorManager.connectorExist(m_qmr, qmrConnectorPoint)) {
                    qmrConnectorPoint = MSC.getNextConnectionPoint(qmrConnectorPoint);
                    continue;
                }

                // Pairs the QMD connector with a Revit ConnectorElement by comparing the numeric
                // connector id as a string against the element's stored QmdPrimitiveId.
                ConnectorElement revitConnector = getConnectorElement(MSC.getConnectorId(qmrConnectorPoint).ToString(), m_connectorSet);
                if(revitConnector != null) {
                    compareConnector(qmrConnectorPoint, revitConnector);
                }
                else if(!m_failedQmdPrimitives.ContainsKey(MSC.getConnectorId(qmrConnectorPoint))) {
                    string msg = "QMD Connector: " + MSC.getConnectorId(qmrConnectorPoint);
                    m_lastError = "Qmd connector is not found in Rfa";
                    m_result.addMessage(COperationResultMessage.MessageType.Error, msg, m_lastError);
                    m_failedQmdPrimitives[MSC.getConnectorId(qmrConnectorPoint)] = "Failed";
                } 
                else {
                    m_failedQmdPrimitives[MSC.getConnectorId(qmrConnectorPoint)] = "Failed";
                }

                qmrConnectorPoint = MSC.getNextConnectionPoint(qmrConnectorPoint);
            }
            return true;
        }

        /// <summary>
        /// Returns null when the element finder returns null. Otherwise the list has one entry per
        /// found element, and an element that is not a GenericForm becomes a null entry.
        /// </summary>
        private List<GenericForm> getRfaSolidElements(Type classType) {
            List<GenericForm> solidElements = null;
            List<Element> test1 = null;
            test1 = CElementIter.findElements(m_familyDocument, classType);
            if (test1 != null) {
                solidElements = new List<GenericForm>();
                foreach (Element elem in test1) {
                    solidElements.Add(elem as GenericForm);
                }
                return solidElements;
            }
            return null;
        }

        /// <summary>
        /// Returns the first element in list order whose stored id matches, or null if none
        /// matches.
        /// </summary>
        private GenericForm getSolidElement(string qmdPrimitiveId, List<GenericForm> solidElements) {
            GenericForm retVal = null;
            foreach (GenericForm solid in solidElements) {
                if (hasQmdPrimitiveId(qmdPrimitiveId, solid)) {
                    retVal = solid;
                    break;
                }
            }

            return retVal;
        }

        private FamilyInstance getFamilyInstance(string qmdPrimitiveId) {
            FamilyInstance retVal = null;
            List<Element> test1 = null;
            // Searches instances of the owner family's own category; the first one tagged with the
            // id is returned, cast to FamilyInstance.
            test1 = CElementIter.findElementInstances(m_familyDocument, (BuiltInCategory)m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue);
            foreach (Element elem in test1) {
                if (hasQmdPrimitiveId(qmdPrimitiveId, elem)) {                    
                    retVal = elem as FamilyInstance;
                    break;
                }
            }

            return retVal;
        }

        private LinearArray getLinearArray(string qmdPrimitiveId) {
            // Scans every LinearArray in the family document and returns the first one tagged with
            // the id.
            var test1 = ElementIterGeneric.Elements<LinearArray>(m_familyDocument);
            foreach (LinearArray item in test1) {
                if (hasQmdPrimitiveId(qmdPrimitiveId, item as Element)) {                    
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads "QmdPrimitiveId" through the ElementSettings extensible-storage schema. A null or
        /// empty stored value never matches; otherwise the strings must be exactly equal.
        /// </summary>
        private bool hasQmdPrimitiveId(string qmdPrimitiveId, Element elem) {
            string id = null;
            ElementSettings elemSettings = new ElementSettings(elem, CSchemaFactory.GetSchema(CSchemaFactory.SchemaId_ElementSettings));            
            
            id = elemSettings.GetValue("QmdPrimitiveId");
            if (!String.IsNullOrEmpty(id)) {
                if (qmdPrimitiveId == id) {
                    return true;
                } else {
                    return false;
                }
            } else {
                return false;
            }
        }
        
        /// <summary>
        /// Tests whether one converted QMD curve appears in any loop of a Revit sketch profile. A
        /// full circle is matched by its center and radius against two-arc loops. Any other curve
        /// needs a candidate of the same runtime type whose endpoints and midpoint fall within
        /// 0.003 of its own. The method returns false when nothing matches, including when the
        /// profile is empty.
        /// </summary>
        private bool isQmdCurveInRfaSketch(Curve qmrCurve, CurveArrArray profile) {
            bool retVal = true;
            Arc arc = null;
            Arc revitArc = null;
            bool circle = false;
            arc = qmrCurve as Arc;
            // A full circle is detected from length over radius equal to 2π. For example, radius
            // 0.5 and length π gives π/0.5 = 2π, so the curve is treated as a circle.
            if(arc != null && (Math.Abs(arc.Length / arc.Radius - 2 * Math.PI) < 0.00001)) {
                circle = true;
            }
            int arcs = 0;
            foreach(CurveArray curveArray in profile) {
                foreach(Curve curve in curveArray) {
                    bool x1 = false;
                    bool x2 = false;
                    bool x3 = false;

                    int inHalf;
                    if(!circle) {
                        // Only a Revit curve of the same runtime type can match; for example, a
                        // Line is never compared with an Arc.
                        if(qmrCurve.GetType().Name != curve.GetType().Name)
                            continue;

                        // Each QMD endpoint may match either end of the candidate, so a curve
                        // drawn in the opposite direction still passes the endpoint tests.
                        if(qmrCurve.Evaluate(0, true).DistanceTo(curve.Evaluate(0, true)) < 0.003 || qmrCurve.Evaluate(0, true).DistanceTo(curve.Evaluate(1, true)) < 0.003) {
                            x1 = true;
                        } else {
                            x1 = false;
                        }

                        if(qmrCurve.Evaluate(1, true).DistanceTo(curve.Evaluate(0, true)) < 0.003 || qmrCurve.Evaluate(1, true).DistanceTo(curve.Evaluate(1, true)) < 0.003) {
                            x2 = true;
                        } else {
                            x2 = false;
                        }

                        // Normalized parameter 0.5 is the midpoint. This catches curves that share
                        // endpoints but differ in between, such as two arcs bulging to opposite
                        // sides.
                        if(qmrCurve.Evaluate(0.5, true).DistanceTo(curve.Evaluate(0.5, true)) < 0.003) {
                            inHalf = 1;
                        } else {
                            inHalf = 0;
                        }

                        if(inHalf == 1)
                            x3 = true;
                        else
                            x3 = false;

                        if(x1 == true && x2 == true && x3 == true) {
                            retVal = true;
                            return retVal;
                        }

                    } else {
                        // A circle is only compared with loops of exactly two curves, two arcs
                        // being the form in which the circle is expected to appear in the Revit
                        // sketch.
                        if(circle == true && curveArray.Size == 2) {
                            revitArc = curve as Arc;
                            if(revitArc != null && (arc.Center.DistanceTo(revitArc.Center) < 0.003 && Math.Abs(arc.Radius - revitArc.Radius) < 0.003)) {
                                arcs = arcs + 1;
                                // The arc counter is not reset between loops, so two matching arcs
                                // found in separate two-curve loops also count as a match.
                                if(arcs == 2) {
                                    retVal = true;
                                    return retVal;
                                }
                            }
                        }
                    }
                }
            }
            retVal = false;
            return retVal;
        }

        private List<ConnectorElement> getRfaConnectorElements() {
            List<ConnectorElement> connectorElements = null;
            List<Element> test1 = null;
            test1 = CElementIter.findElements(m_familyDocument, typeof(ConnectorElement));
            if (test1 != null) {
                connectorElements = new List<ConnectorElement>();
                foreach (Element elem in test1) {
                    connectorElements.Add(elem as ConnectorElement);
                }
                return connectorElements;
            }
            return null;
        }

        private ConnectorElement getConnectorElement(string qmdPrimitiveId, List<ConnectorElement> connectorElements) {            
            string id = null;
            ElementSettings elemSettings;

            foreach(ConnectorElement connector in connectorElements) {
                elemSettings = new ElementSettings(connector as Element, CSchemaFactory.GetSchema(CSchemaFactory.SchemaId_ElementSettings));
                id = elemSettings.GetValue("QmdPrimitiveId");
                if (!String.IsNullOrEmpty(id)) {
                    if (qmdPrimitiveId == id) {
                        return connector;
                    }                    
                }
            }

            return null;
        }
        
        /// <summary>
        /// The connector id itself is used as a range code. Ids below 200 or from 900 up are not
        /// checked. Ids 200–699 get position, direction, shape and size checks, and ids 700–899 get
        /// a position check only.
        /// </summary>
        private unsafe bool compareConnector(CQmrConnectionPoint * qmdConnector, ConnectorElement connectorElement) {
            int connectorType = MSC.getConnectorId(qmdConnector);

            if(connectorType < 200) {
                return true;
            } else if(connectorType < 300) {
                comparePosition(qmdConnector, connectorElement);
                compareDirection(qmdConnector, connectorElement);
                compareShapeAndSize(qmdConnector, connectorElement);
            } else if(connectorType < 700) {
                comparePosition(qmdConnector, connectorElement);
                compareDirection(qmdConnector, connectorElement);
                compareShapeAndSize(qmdConnector, connectorElement);
            } else if(connectorType < 800) {
                comparePosition(qmdConnector, connectorElement);
            } else if(connectorType < 900) {
                comparePosition(qmdConnector, connectorElement);
            } else {
                return true;
            }

            return true;
        }

        /// <summary>
        /// Sizes are compared in millimetres: Revit lengths in feet are multiplied by 304.8, and a
        /// difference above 0.8 is reported.
        /// </summary>
        private unsafe bool compareShapeAndSize(CQmrConnectionPoint* qmrConnector, ConnectorElement connectorElement) {
            string msg = null;
            if (MSC.isRoundConnector(qmrConnector)) {
                if (connectorElement.Shape != ConnectorProfileType.Round) {
                    msg = "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + MSC.getConnectorId(qmrConnector);
                    if(!m_failedQmdPrimitives.ContainsKey(MSC.getConnectorId(qmrConnector))) {
                        m_lastError = "Rfa connector shape is different than qmd connector shape";
                        m_result.addMessage(COperationResultMessage.MessageType.Error, msg, m_lastError);
                        m_failedQmdPrimitives[MSC.getConnectorId(qmrConnector)] = "Failed";
                    } else {
                        m_failedQmdPrimitives[MSC.getConnectorId(qmrConnector)] = "Failed";
                    }
                } else if (Math.Abs(MSC.getConnectorDiameter(qmrConnector) - (connectorElement.Radius * 304.8 * 2)) > 0.8) {
                    if(!m_failedQmdPrimitives.ContainsKey(MSC.getConnectorId(qmrConnector))) {
                        msg = "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + MSC.getConnectorId(qmrConnector);
                        m_lastError = "Rfa connector size is different than qmd connector size";
                        m_result.addMessage(COperationResultMessage.MessageType.Error, msg, m_lastError);
                        m_failedQmdPrimitives[MSC.getConnectorId(qmrConnector)] = "Failed";
                    } else {
                        m_failedQmdPrimitives[MSC.getConnectorId(qmrConnector)] = "Failed";
                    }
                }
            } else if (MSC.isRectangularConnector(qmrConnector)) {
                if (connectorElement.Shape != ConnectorProfileType.Rectangular) {
                    msg = "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + MSC.getConnectorId(qmrConnector);                    
                    m_result.addMessage(COperationResultMessage.MessageType.Error, msg, "Rfa connector shape is different than qmd connector shape");
                } else if (Math.Abs(MSC.getConnectorWidth(qmrConnector) - (connectorElement.Width * 304.8)) > 0.8 || Math.Abs(MSC.getConnectorHeight(qmrConnector) - (connectorElement.Height * 304.8)) > 0.8) {
                    if(!m_failedQmdPrimitives.ContainsKey(MSC.getConnectorId(qmrConnector))) {
                        msg = "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + MSC.getConnectorId(qmrConnector);
                        m_lastError = "Rfa connector size is different than qmd connector size";
                        m_result.addMessage(COperationResultMessage.MessageType.Error, msg, m_lastError);
                        m_failedQmdPrimitives[MSC.getConnectorId(qmrConnector)] = "Failed";
                    } else {
                        m_failedQmdPrimitives[MSC.getConnectorId(qmrConnector)] = "Failed";
                    }
                }
            }

            return true;
        }

        private unsafe bool compareExtrusion(CQmrSolid * qmrSolid) {
            GenericForm extrusion = null;
            var qmrExtrusionID = MSC.getSolidId(qmrSolid);
            // Looks the QMD solid up by its id among the Revit extrusions collected by
            // compareSolids.
            extrusion = getSolidElement(qmrExtrusionID.ToString(), m_extrusionSet);

            string msg = null;
            if(extrusion != null) {
                // Length and profile are checked only when a matching Revit element was found;
                // otherwise a missing-element error is reported once per id.
                comapareLength(qmrSolid, extrusion as Extrusion);
                comapareProfile(qmrSolid, extrusion as Extrusion);
            } else if (!m_failedQmdPrimitives.ContainsKey(MSC.getSolidId(qmrSolid))) {
                msg = "QMD Ext: " + MSC.getSolidId(qmrSolid);                
                m_lastError = "Qmd extrusion is not found in Rfa";
                m_result.addMessage(COperationResultMessage.MessageType.Error, msg, m_lastError);
                m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
            } else {
                m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
            }
            return true;
        }

        /// <summary>
        /// The Revit blend length is the absolute difference of its end and start parameters,
        /// converted from feet to millimetres. A difference above 0.8 mm gives a warning rather
        /// than an error.
        /// </summary>
        private unsafe bool comapareLength(CQmrSolid * qmrSolid, Blend blend) {
            string msg = null;
            double qmdLength = m_qmrSolidLen * 304.8;
            double revitLength = Math.Abs(blend.get_Parameter(BuiltInParameter.BLEND_END_PARAM).AsDouble() - blend.get_Parameter(BuiltInParameter.BLEND_START_PARAM).AsDouble()) * 304.8;
            if (Math.Abs(qmdLength - revitLength) > 0.8) {
                if(!m_failedQmdPrimitives.ContainsKey(MSC.getSolidId(qmrSolid))) {
                    msg = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA Blend: " + blend.Id.IntegerValue + ", QMD Blend: " + MSC.getSolidId(qmrSolid);
                    m_lastError = "Rfa blend length is different than qmd blend length";
                    m_result.addMessage(COperationResultMessage.MessageType.Warning, msg, m_lastError);
                    m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
                } else {
                    m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
                }
            }
            return true;
        }

        /// <summary>
        /// Here the QMD length is used as returned by MSC, while the Revit length is converted to
        /// millimetres. For example, end 1.0 and start 0.0 give 304.8; a QMD length of 305.5
        /// differs by 0.7 and is accepted.
        /// </summary>
        private unsafe bool comapareLength(CQmrSolid * qmrSolid, Extrusion extrusion) {
            string msg = null;
            double qmdLength = MSC.getSolidLength(qmrSolid);
            double revitLength = Math.Abs(extrusion.get_Parameter(BuiltInParameter.EXTRUSION_END_PARAM).AsDouble() - extrusion.get_Parameter(BuiltInParameter.EXTRUSION_START_PARAM).AsDouble()) * 304.8;
            if (Math.Abs(qmdLength - revitLength) > 0.8) {
                if(!m_failedQmdPrimitives.ContainsKey(MSC.getSolidId(qmrSolid))) {
                    msg = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA Ext: " + extrusion.Id.IntegerValue + ", QMD Ext: " + MSC.getSolidId(qmrSolid);
                    m_lastError = "Rfa extrusion length is different than qmd extrusion length";
                    m_result.addMessage(COperationResultMessage.MessageType.Warning, msg, m_lastError);
                    m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
                } else {
                    m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
                }
            }
            return true;
        }

        /// <summary>
        /// Converts each QMD profile of the blend with CQmdToRfaProfile and checks that every
        /// converted curve lies in the matching Revit sketch: profile 0 against the bottom profile
        /// and profile 1 against the top profile.
        /// </summary>
        private unsafe bool comapareProfile(CQmrSolid * qmrSolid, Blend blend) {
            CQmrProfileCurve * qmrProfileCurve = null;
            CurveArrArray blendProfile = null;
            XYZ profileOrigin = null;
            XYZ survOrigin = null;
            XYZ profileNormal = null;
            CRfaProfile rfaProfile = null;
            CQmdToRfaProfile profileConverter = null;
            Plane pln = null;
            XYZ rayOrigin = null;
            XYZ modOrig = null;
            XYZ zAxis1 = null;
            Transform trans1 = null;
            for(int i = 0; i < MSC.getCount(MSC.getSolidProfiles(qmrSolid)); i++) {
                qmrProfileCurve = MSC.getProfileCurve(m_qmr, MSC.getProfileIdAt(MSC.getSolidProfiles(qmrSolid), i));
                profileConverter = new CQmdToRfaProfile(m_familyDocument, m_qmr, true);
                rfaProfile = profileConverter.createRfaProfile(MSC.getProfileIdAt(MSC.getSolidProfiles(qmrSolid), i));
                // Profile 0's origin and normal are kept so that the top profile can later be
                // placed relative to the bottom one.
                if(i == 0) {
                    blendProfile = blend.BottomProfile;
                    profileOrigin = rfaProfile.origin;
                    profileNormal = rfaProfile.normal;
                } else if(i == 1) {
                    blendProfile = blend.TopProfile;
                    survOrigin = rfaProfile.origin;
                    modOrig = rfaProfile.normal;
                }

                CurveArrArray modProfileList = new CurveArrArray();
                if(i == 1) {
                    // The top-profile shift runs from the bottom profile origin toward its
                    // projection onto the top profile's plane. The converted top curves are then
                    // moved by the Revit blend length in the opposite direction before they are
                    // matched.
                    double blendLength = Math.Abs(blend.get_Parameter(BuiltInParameter.BLEND_END_PARAM).AsDouble() - blend.get_Parameter(BuiltInParameter.BLEND_START_PARAM).AsDouble());
                    pln = PlaneExtension.Create(modOrig, survOrigin);
                    rayOrigin = CQmdToRfaUtils.projectToPlane(pln, profileOrigin);
                    zAxis1 = rayOrigin.Subtract(profileOrigin).Normalize();
                    trans1 = Transform.CreateTranslation(zAxis1.Multiply(-blendLength));
                    foreach(CurveArray curveArr1 in rfaProfile.profileByList) {
                        CurveArray arrArr = new CurveArray();
                        foreach(Curve curve in curveArr1) {
                            arrArr.Append(curve.CreateTransformed(trans1));
                        }
                        modProfileList.Append(arrArr);
                    }
                } else {
                    modProfileList = rfaProfile.profileByList;
                }

                foreach(CurveArray curveArr in modProfileList) {
                    foreach(Curve item in curveArr) {
                        // For closed or circular QMD profiles, curves that report IsCyclic are not
                        // matched.
                        if (MSC.isProfileClosed(qmrProfileCurve) || MSC.isProfileCircle(qmrProfileCurve)) {
                            if (item.IsCyclic) {
                                continue;
                            }
                        }

                        // A mismatching profile curve is recorded under the profile's parent id,
                        // not the solid id, so it is reported once per parent.
                        if(!isQmdCurveInRfaSketch(item, blendProfile)) {
                            if(!m_failedQmdPrimitives.ContainsKey(MSC.getProfileParentId(qmrProfileCurve))) {
                                string msg = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA Blend: " + blend.Id.IntegerValue + ", QMD Blend: " + MSC.getSolidId(qmrSolid) + ", QMD Profile: " + MSC.getProfileParentId(qmrProfileCurve);
                                m_lastError = "Rfa profile is different than Qmd profile";
                                m_result.addMessage(COperationResultMessage.MessageType.Warning, msg, m_lastError);
                                m_failedQmdPrimitives[MSC.getProfileParentId(qmrProfileCurve)] = "Failed";
                            } else {
                                m_failedQmdPrimitives[MSC.getProfileParentId(qmrProfileCurve)] = "Failed";
                            }
                        }
                    }
                }
            }
            return true;
        }

        private unsafe bool comapareProfile(CQmrSolid * qmrSolid, Extrusion extrusion) {
            CQmrProfileCurve * qmrProfileCurve = null;
            // The extrusion end parameter, in Revit feet, gives the offset applied to the
            // converted QMD profile.
            double extLength = extrusion.get_Parameter(BuiltInParameter.EXTRUSION_END_PARAM).AsDouble();
            string msg = null;
            CurveArrArray test1 = null;
            CurveArrArray extrusionProfile = null;
            msg = m_familyDocument.FamilyManager.CurrentType.Name;
            extrusionProfile = extrusion.Sketch.Profile;
            for(int i = 0; i < MSC.getCount(MSC.getSolidProfiles(qmrSolid)); i++) {                
                qmrProfileCurve = MSC.getProfileCurve(m_qmr, MSC.getProfileIdAt(MSC.getSolidProfiles(qmrSolid), i));
                CQmdToRfaProfile profileConverter = new CQmdToRfaProfile(m_familyDocument, m_qmr, true);
                CRfaProfile rfaProfile = profileConverter.createRfaProfile(MSC.getProfileIdAt(MSC.getSolidProfiles(qmrSolid), i));                
                test1 = new CurveArrArray();
                // When the end parameter is non-zero, the converted curves are moved that distance
                // against the sketch plane normal. For example, an end of 0.5 moves them 0.5 ft
                // along the negated normal. When it is zero, the converted profile is used
                // unchanged.
                if(extLength != 0) {
                    XYZ zAxis = extrusion.Sketch.SketchPlane.GetPlane().Normal.Negate();
                    Transform trans = Transform.CreateTranslation(zAxis.Multiply(extLength));
                    
                    foreach(CurveArray crvArr in rfaProfile.profileByList) {
                        CurveArray arrArr = new CurveArray();
                        foreach(Curve curve in crvArr) {
                            arrArr.Append(curve.CreateTransformed(trans));
                        }

                        test1.Append(arrArr);
                    }
                } else {
                    test1 = rfaProfile.profileByList;
                }

                foreach(CurveArray curveArr in test1) {
                    foreach(Curve item1 in curveArr) {
                        if (MSC.isProfileClosed(qmrProfileCurve) || MSC.isProfileCircle(qmrProfileCurve)) {
                            if (item1.IsCyclic) {
                                continue;
                            }
                        }

                        if(!isQmdCurveInRfaSketch(item1, extrusionProfile)) {
                            if(!m_failedQmdPrimitives.ContainsKey(MSC.getProfileParentId(qmrProfileCurve))) {
                                msg = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA Ext: " + extrusion.Id.IntegerValue + ", QMD Ext: " + MSC.getSolidId(qmrSolid) + ", QMD Profile: " + MSC.getProfileParentId(qmrProfileCurve);
                                m_lastError = "Rfa profile is different than Qmd profile";
                                m_result.addMessage(COperationResultMessage.MessageType.Warning, msg, m_lastError);
                                m_failedQmdPrimitives[MSC.getProfileParentId(qmrProfileCurve)] = "Failed";
                            } else {
                                m_failedQmdPrimitives[MSC.getProfileParentId(qmrProfileCurve)] = "Failed";
                            }
                        }
                    }
                }
            }
            return true;
        }

        private unsafe bool compareBlend(CQmrSolid * qmrSolid) {
            GenericForm blend = null;
            var qmrBlendID = MSC.getSolidId(qmrSolid);

            blend = getSolidElement(qmrBlendID.ToString(), m_blendSet);
            // getBlendData runs before the length and profile checks on the blend.
            getBlendData(qmrSolid);

            string msg = null;
            if(blend != null) {
                comapareLength(qmrSolid, blend as Blend);
                comapareProfile(qmrSolid, blend as Blend);
            } else if (!m_failedQmdPrimitives.ContainsKey(MSC.getSolidId(qmrSolid))) {
                msg = "QMD Blend: " + MSC.getSolidId(qmrSolid);                
                m_lastError = "Qmd blend is not found in Rfa";
                m_result.addMessage(COperationResultMessage.MessageType.Error, msg, m_lastError);
                m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
            } else {
                m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
            }

            return true;
        }

        private unsafe bool compareRevolve(CQmrSolid * qmrSolid) {
            GenericForm revolve = null;
            var qmrRevolveID = MSC.getSolidId(qmrSolid);

            revolve = getSolidElement(qmrRevolveID.ToString(), m_revolveSet);

            string msg = null;
            if(revolve != null) {
                // Revolves are checked for their profile only; no length check is made.
                comapareProfile(qmrSolid, revolve as Revolution);                
            } else if (!m_failedQmdPrimitives.ContainsKey(MSC.getSolidId(qmrSolid))) {
                msg = "QMD Revolve: " + MSC.getSolidId(qmrSolid);                
                m_lastError = "Qmd revolve is not found in Rfa";
                m_result.addMessage(COperationResultMessage.MessageType.Error, msg, m_lastError);
                m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
            } else {
                m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
            }

            return true;
        }

        private unsafe bool compareSweep(CQmrSolid * qmrSolid) {
            GenericForm sweep = null;
            var qmrSweepID = MSC.getSolidId(qmrSolid);

            sweep = getSolidElement(qmrSweepID.ToString(), m_sweepSet);

            string msg = null;
            if(sweep != null) {
                // Sweeps are checked for both profile and path, in that order.
                comapareProfile(qmrSolid, sweep as Sweep);
                comaparePath(qmrSolid, sweep as Sweep);
            } else if (!m_failedQmdPrimitives.ContainsKey(MSC.getSolidId(qmrSolid))) {
                msg = "QMD Sweep: " + MSC.getSolidId(qmrSolid);
                m_lastError = "Qmd sweep is not found in Rfa";
                m_result.addMessage(COperationResultMessage.MessageType.Error, msg, m_lastError);
            } else {
                m_failedQmdPrimitives[MSC.getSolidId(qmrSolid)] = "Failed";
            }

            return true;
        }

        /// <summary>
        /// Sector arrays are never compared; each one produces a warning naming its source id.
        /// </summary>
        private unsafe bool compareSectorCopyArray(CQmrCopyArray * copyArray) {
            string msg = null;
            int primId = MSC.getCopyArraySourceId(copyArray);
            msg = "QMD sector array: " + primId;
            m_lastError = "Validation does not support sector arrays. Please visually comapre QMD to RFA";
            m_result.addMessage(COperationResultMessage.MessageType.Warning, msg, m_lastError);
            return true;
        }

        /// <summary>
        /// Compares the name of the nested instance's host element with the QMD host plane value as
        /// text. A missing host is its own error, and both cases are reported once per
        /// submodel-reference id.
        /// </summary>
        private unsafe bool compareHostPlane(CQmrSubmodelRef * subModelRef, FamilyInstance familyInstance) {
            Element host = null;
            string msg = null;
            host = familyInstance.Host;
            if(host != null) {
                string qmdHp = MSC.getHostPlane(subModelRef).ToString();
                if(string.Compare(host.Name, qmdHp) != 0) {
                    if(!m_failedQmdPrimitives.ContainsKey(MSC.getSubmodelRefId(subModelRef))) {
                        msg = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA nested family instance: " + familyInstance.Id.IntegerValue 
                            + ", QMD : " + MSC.getSubmodelRefId(subModelRef);
                        m_lastError = "RFA nested family instance host plane is different than qmd sub model hostplane";
                        m_result.addMessage(COperationResultMessage.MessageType.Error, msg, m_lastError);
                        m_failedQmdPrimitives[MSC.getSubmodelRefId(subModelRef)] = "Failed";
                    }
                }
            } else if (!m_failedQmdPrimitives.ContainsKey(MSC.getSubmodelRefId(subModelRef))) {
                msg = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA nested family instance: " + familyInstance.Id.IntegerValue +
                            ", QMD : " + MSC.getSubmodelRefId(subModelRef);
                m_lastError = "RFA nested family instance host plane is not found";
                m_result.addMessage(COperationResultMessage.MessageType.Error, msg, m_lastError);
                m_failedQmdPrimitives[MSC.getSubmodelRefId(subModelRef)] = "Failed";
            }

            return true;
        }

        private unsafe bool comaparePath(CQmrSolid * qmrSolid, Sweep sweep) {
            CQmrProfileCurve * qmrProfileCurve = null;
            CurveArrArray sweepPath = null;
            CQmdToRfaProfile pathConverter = null;
            CRfaSweepPath rfaPath = null;
            // The Revit path comes from the sweep's path sketch, and the QMD path is converted
            // with createRfaPath from the solid's sweep path id.
            sweepPath = sweep.PathSketch.Profile;
            int profileIndex = MSC.getSweepPathId(qmrSolid);
            qmrProfileCurve = MSC.getProfileCurve(m_qmr, profileIndex);
            pathConverter = new CQmdToRfaProfile(m_familyDocument, m_qmr, true);
            rfaPath = pathConverter.createRfaPath(profileIndex);

            foreach(Autodesk.Revit.DB.Curve curve in rfaPath.curveArr) {
                if(!isQmdCurveInRfaSketch(curve, sweepPath)) {
                    if(!m_failedQmdPrimitives.ContainsKey(MSC.getProfileParentId(qmrProfileCurve))) {
                        string msg = "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", RFA Sweep: " + sweep.Id.IntegerValue + ", QMD Sweep: " + MSC.getSolidId(qmrSolid) + ", QMD Profile: " + MSC.getProfileParentId(qmrProfileCurve);
                        m_lastError = "Rfa sweep path is different than Qmd profile";
                        m_result.addMessage(COperationResultMessage.MessageType.Warning, msg, m_lastError);
                        m_failedQmdPrimitives[MSC.getProfileParentId(qmrProfileCurve)] = "Failed";
                    } else {
                        m_failedQmdPrimitives[MSC.getProfileParentId(qmrProfileCurve)] = "Failed";
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Finds where a sweep profile meets its path. The first profile loop is extruded by 1
        /// along its plane normal, and its planar face that is parallel to and lying in the profile
        /// plane (the starting cap) is intersected with the curves of the first path loop. The
        /// first curve that hits the face exactly once supplies the location and the face normal.
        /// When nothing is found the method returns false and the ref arguments are left unchanged.
        /// </summary>
        private bool getSweepRfaProfileLocation(CurveArrArray rfaProfile, CurveArrArray rfaPath, ref XYZ profileLocation, ref XYZ profileNormal) {
            List<Curve> test1 = new List<Curve>();
            foreach(CurveArray crvArr in rfaProfile) {
                foreach(Curve item in crvArr) {
                    test1.Add(item);
                }

                break;
            }
            CurveLoop c1 = CurveLoop.Create(test1);
            List<CurveLoop> test = new List<CurveLoop>();
            test.Add(c1);
            Solid so = GeometryCreationUtilities.CreateExtrusionGeometry(test, c1.GetPlane().Normal, 1);
            IntersectionResultArray results = null;
            foreach(Autodesk.Revit.DB.Face f in so.Faces) {
                PlanarFace pf = f as PlanarFace;
                if(pf != null) {
                    // A cross product of near-zero length means the face normal is parallel to the
                    // profile normal; other faces are skipped.
                    if(c1.GetPlane().Normal.CrossProduct(pf.FaceNormal).GetLength() >= 0.00001)
                        continue;

                    // A face parallel to the profile plane but offset from it is the far cap, so
                    // it is skipped.
                    if(Math.Abs(CQmdToRfaUtils.distanceToPlane(c1.GetPlane(), c1.GetPlane().Origin, pf.Origin)) >= 0.000001)
                        continue;

                    foreach(CurveArray crvArr in rfaPath) {
                        foreach(Curve curveItem in crvArr) {
                            pf.Intersect(curveItem, out results);
                            if(results != null && results.Size == 1) {
                                var item = results[0];
                                profileLocation = item.XYZPoint;
                                profileNormal = pf.FaceNormal;
                                return true;
                            }
                        }

                        // Only the first loop of the path is searched.
                        break;
                    }
                }
            }

            return false;
        }

        private bool isSweepPathOpen(Sketch pathSketch) {
            List<Curve> curvesPath = new List<Curve>();
            // Only the first loop of the path sketch is used to decide whether the path is open.
            foreach(CurveArray curArr in pathSketch.Profile) {
                foreach(Curve cur in curArr) {
                    curvesPath.Add(cur);
                }
                break;
            }

            var loop1 = CurveLoop.Create(curvesPath);

            return loop1.IsOpen();
        }

        private bool getLinearArrayData(LinearArray linArray, ref XYZ firstMemberLocation, ref XYZ lastMemberLocation, ref XYZ direction) {
            FamilyInstance firstMember = CLinearArray.getFirstMember(linArray);
            FamilyInstance lastMember = CLinearArray.getLastMember(linArray);
            Autodesk.Revit.DB.Location location1 = firstMember.Location;
            firstMemberLocation = (location1 as LocationPoint).Point;
            Autodesk.Revit.DB.Location location2 = lastMember.Location;
            lastMemberLocation = (location2 as LocationPoint).Point;
            // The direction runs from the first member's location point to the last one's. For
            // example, first (0,0,0) and last (3,0,0) give (1,0,0).
            direction = lastMemberLocation.Subtract(firstMemberLocation).Normalize();
            return true;
        }

        private unsafe bool isUsedByCopyArray(int subModelRefId, CQmrCopyArray * copyArrOut) {
            CQmrCopyArray * qmrCopyArray = MSC.getFirstCopyArray(m_qmr);
            while (qmrCopyArray != null) {
                // Returns the first copy array in QMD order whose source is the given submodel
                // reference, copied into copyArrOut through MSC.assignCopyArray.
                if(MSC.getCopyArraySourceId(qmrCopyArray) == subModelRefId) {
                    MSC.assignCopyArray(copyArrOut, qmrCopyArray);
                    return true;
                }

                qmrCopyArray = MSC.getNextCopyArray(qmrCopyArray);
            }

            return false;
        }

        /// <summary>
        /// Draws a QMD profile and a Revit profile into another open document whose path contains
        /// "ProfleDrawTest", all inside one transaction. It returns false when no such document is
        /// open.
        /// </summary>
        private bool drawQmdRfaProfiles(CurveArray qmdProfile, CurveArrArray rfaProfile) {
            Document rfaDoc = null;            
            Autodesk.Revit.ApplicationServices.Application app = m_familyDocument.Application;
            rfaDoc = null;
            foreach (Document item in app.Documents) {
                if(item.PathName.Contains("ProfleDrawTest")) {
                    rfaDoc = item;
                    break;
                }
            }

            if(rfaDoc == null)
                return false;

            using(Transaction trans = new Transaction(rfaDoc, "tr1")) {
                trans.Start();
                SketchPlane sketchPlane1 = null;
                SketchPlane sketchPlane2 = null;
                // The QMD curves get their own sketch plane, and the Revit curves use the plane
                // built from the first Revit loop.
                sketchPlane1 = CQmdToRfaUtils.createSketchPlane(rfaDoc, qmdProfile);
                foreach(CurveArray item3 in rfaProfile) {
                    sketchPlane2 = CQmdToRfaUtils.createSketchPlane(rfaDoc, item3);
                    break;
                }

                foreach(ModelCurve modelCurve in rfaDoc.FamilyCreate.NewModelCurveArray(qmdProfile, sketchPlane1)) {
                    // QMD curves are turned into reference lines, while Revit curves stay model
                    // curves, so the two sets can be told apart in the drawing.
                    modelCurve.ChangeToReferenceLine();
                }
                
                foreach(CurveArray profileItem in rfaProfile) {
                    foreach(ModelCurve modelCurve in rfaDoc.FamilyCreate.NewModelCurveArray(profileItem, sketchPlane2)) {
                    }
                }

                trans.Commit();
                return true;
            }
        }

        private bool drawQmdRfaProfiles(CurveArrArray qmdProfile, CurveArrArray rfaProfile) {
            Document rfaDoc = null;
            Autodesk.Revit.ApplicationServices.Application app = m_familyDocument.Application;
            rfaDoc = null;
            foreach (Document item in app.Documents) {
                if(item.PathName.Contains("ProfleDrawTest")) {
                    rfaDoc = item;
                    break;
                }
            }

            if(rfaDoc == null)
                return false;

            using(Transaction trans = new Transaction(rfaDoc, "tr1")) {
                trans.Start();
                SketchPlane sketchPlane1 = null;
                SketchPlane sketchPlane2 = null;
                // Each profile's sketch plane is taken from its first loop only, and all of that
                // profile's loops are drawn on that one plane.
                foreach(CurveArray item3 in qmdProfile) {
                    sketchPlane1 = CQmdToRfaUtils.createSketchPlane(rfaDoc, item3);
                    break;
                }

                foreach(CurveArray item in rfaProfile) {
                    sketchPlane2 = CQmdToRfaUtils.createSketchPlane(rfaDoc, item);
                    break;
                }

                foreach(CurveArray profileItem in qmdProfile) {
                    foreach(ModelCurve modelCurve in rfaDoc.FamilyCreate.NewModelCurveArray(profileItem, sketchPlane1)) {
                        modelCurve.ChangeToReferenceLine();
                    }
                }

                foreach(CurveArray profileItem in rfaProfile) {
                    foreach(ModelCurve modelCurve in rfaDoc.FamilyCreate.NewModelCurveArray(profileItem, sketchPlane2)) {
                    }
                }

                trans.Commit();
                return true;
            }
        }
    }
}

/*
 * Checks a Revit family against the product model it was built from. Sub-model references are
 * matched to nested instances, linear copy arrays to Revit linear arrays, and connection points to
 * connector positions and directions. Model profile curves are matched against revolve and sweep
 * sketches. Model values are in millimetres and Revit values in feet, converted by 304.8 before
 * comparing. Every failure goes through reportOnce, keyed by a model id.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils.RFAValidation
{
    public partial class CQmdRfaGeometryComparer
    {
        /// <summary>
        /// Allowed connector offset in millimetres.
        /// </summary>
        private const double k_toleranceMm = 0.8;

        private void reportOnce(int qmdId, COperationResultMessage.MessageType type, string msg, string error)
        {
            // Only the first failure for an id adds a message and sets m_lastError, so two failing
            // checks on connector 5 give one message. Every call still marks the id as failed.
            if (!m_failedQmdPrimitives.ContainsKey(qmdId))
            {
                m_lastError = error;
                m_result.addMessage(type, msg, m_lastError);
            }
            m_failedQmdPrimitives[qmdId] = "Failed";
        }

        /// <summary>
        /// A sub-model reference needs its nested instance, hosted on the reference's plane, unless
        /// a copy array makes its copies.
        /// </summary>
        private unsafe bool compareSubModelReference(CQmrSubmodelRef* subModelRef)
        {
            int id = MSC.getSubmodelRefId(subModelRef);
            // The nested instance is looked up by the reference id as text.
            FamilyInstance instance = getFamilyInstance(id.ToString());
            if (instance != null)
            {
                return compareHostPlane(subModelRef, instance);
            }
            CQmrCopyArray copyArray;
            // A reference that a copy array uses is not reported, since the array makes its
            // copies.
            if (!isUsedByCopyArray(id, &copyArray))
            {
                reportOnce(id, COperationResultMessage.MessageType.Error, "QMD sub model: " + id, "Qmd sub model is not found in Rfa");
            }
            // True whether or not the instance exists; a missing one shows only in the result
            // messages.
            return true;
        }

        /// <summary>
        /// A linear copy array needs its Revit linear array.
        /// </summary>
        private unsafe bool compareDirectCopyArray(CQmrCopyArray* copyArray)
        {
            int sourceId = MSC.getCopyArraySourceId(copyArray);
            if (getLinearArray(sourceId.ToString()) == null)
            {
                reportOnce(sourceId, COperationResultMessage.MessageType.Error, "QMD linear array: " + sourceId, "Qmd linear array is not found in Rfa");
            }
            return true;
        }

        /// <summary>
        /// The connector must sit where the connection point is (within 0.8 mm).
        /// </summary>
        private unsafe bool comparePosition(CQmrConnectionPoint* qmdConnector, ConnectorElement connectorElement)
        {
            XYZ qmdPosition = new XYZ(qmdConnector->ox, qmdConnector->oy, qmdConnector->oz);
            // The connector origin in feet times 304.8 gives millimetres, so an origin x of 1.0 ft
            // compares as 304.8 mm. A gap over 0.8 mm fails.
            if (qmdPosition.DistanceTo(connectorElement.Origin * 304.8) > k_toleranceMm)
            {
                int id = MSC.getConnectorId(qmdConnector);
                reportOnce(id, COperationResultMessage.MessageType.Error,
                    "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + id, "Rfa connector position is different than qmd connector position");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The connector must point where the connection point points.
        /// </summary>
        private unsafe bool compareDirection(CQmrConnectionPoint* qmdConnector, ConnectorElement connectorElement)
        {
            XYZ qmdDirection = new XYZ(qmdConnector->dx, qmdConnector->dy, qmdConnector->dz).Normalize();
            // Both vectors are normalized, so only orientation counts and a reversed direction
            // fails.
            if (!qmdDirection.IsAlmostEqualTo(connectorElement.CoordinateSystem.BasisZ.Normalize()))
            {
                int id = MSC.getConnectorId(qmdConnector);
                reportOnce(id, COperationResultMessage.MessageType.Error,
                    "RFA Connector: " + connectorElement.Id.IntegerValue + ", QMD Connector: " + id, "Rfa connector direction is different than qmd connector direction");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the blend's length (feet) from the model for the length comparison.
        /// </summary>
        private unsafe void getBlendData(CQmrSolid* qmrSolid)
        {
            // Millimetres to feet; for example, 609.6 mm becomes 2.0 ft.
            m_qmrSolidLen = MSC.getSolidLength(qmrSolid) / 304.8;
        }

        /// <summary>
        /// Each curve of the model profiles must be in the revolution's sketch.
        /// </summary>
        private unsafe bool comapareProfile(CQmrSolid* qmrSolid, Revolution revolution)
        {
            return compareSketchProfile(qmrSolid, revolution, revolution.Sketch.Profile, "RFA Revolve: ");
        }

        /// <summary>
        /// Each curve of the model profiles must be in the sweep's profile.
        /// </summary>
        private unsafe bool comapareProfile(CQmrSolid* qmrSolid, Sweep sweep)
        {
            return compareSketchProfile(qmrSolid, sweep, sweep.ProfileSketch.Profile, "RFA Sweep: ");
        }

        private unsafe bool compareSketchProfile(CQmrSolid* qmrSolid, Element form, CurveArrArray rfaProfile, string label)
        {
            for (int i = 0; i < MSC.getCount(MSC.getSolidProfiles(qmrSolid)); i++)
            {
                int profileId = MSC.getProfileIdAt(MSC.getSolidProfiles(qmrSolid), i);
                CQmrProfileCurve* qmrProfileCurve = MSC.getProfileCurve(m_qmr, profileId);
                // The profile is rebuilt in feet like the sketch; a missing or too-short profile
                // curve gives null and is skipped without a message.
                CRfaProfile profile = new CQmdToRfaProfile(m_familyDocument, m_qmr, true).createRfaProfile(profileId);
                if (profile == null)
                {
                    continue;
                }
                foreach (CurveArray curves in profile.profileByList)
                {
                    foreach (Curve curve in curves)
                    {
                        if (!isQmdCurveInRfaSketch(curve, rfaProfile))
                        {
                            // Mismatches are warnings keyed by the profile's parent id, so several
                            // differing curves of one parent give a single message naming the
                            // current family type.
                            reportOnce(MSC.getProfileParentId(qmrProfileCurve), COperationResultMessage.MessageType.Warning,
                                "Type: " + m_familyDocument.FamilyManager.CurrentType.Name + ", " + label + form.Id.IntegerValue + ", QMD: " + MSC.getSolidId(qmrSolid),
                                "Rfa profile is different than Qmd profile");
                        }
                    }
                }
            }
            // Always true: profile differences only add warnings to the result.
            return true;
        }
    }
}

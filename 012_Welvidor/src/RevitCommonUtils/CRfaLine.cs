/*
 * Wraps a bounded Revit line between two profile points as a CRfaCurve and takes its reference id
 * from a dimension reference that both end points share. isEqual matches another line by its end
 * points, in order, within a summed tolerance. getOppositeCurve and getTranslatedCurve build new
 * lines rather than changing this one, and isCyclic is always false.
 */
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    class CRfaLine: CRfaCurve
    {
        public CRfaLine(CRfaProfilePoint startPoint, CRfaProfilePoint endPoint)
        {
            CRfaReference firstRefrence = null;
            CRfaReference secondRefrence = null;

            m_rfaEndPoints = new List<CRfaProfilePoint>();
            m_rfaEndPoints.Add(startPoint);
            m_rfaEndPoints.Add(endPoint);

            m_curve = Line.CreateBound(startPoint.rfaPoint, endPoint.rfaPoint);

            firstRefrence = null;
            secondRefrence = null;
            // Each start reference is checked against the end references. The break leaves only
            // the inner loop, so a later start reference with a match overwrites the id, and if
            // nothing matches the id stays 0. Example: start ids {3,5} and end ids {5,3} set the
            // id to 3, then to 5.
            foreach (CRfaReference firstRef in startPoint.rfaDimensions)
            {
                foreach (CRfaReference secondRef in endPoint.rfaDimensions)
                {
                    if (firstRef.referenceId == secondRef.referenceId)
                    {
                        m_cuveRefId = firstRef.referenceId;
                        break;
                    }
                }
            }
        }

        public override bool isCyclic
        {
			[return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool @bool = false;
                return @bool;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool isEqual(Curve line)
        {
            bool result;
            XYZ p0;
            XYZ p1;
            XYZ p02 = null;
            XYZ p12 = null;
            Line otherLine = line as Line;
            if (otherLine == null)
            {
                result = false;
            }
            else
            {
                p0 = m_rfaEndPoints[0].rfaPoint;
                p1 = m_rfaEndPoints[1].rfaPoint;
                p02 = line.GetEndPoint(0);
                p12 = line.GetEndPoint(1);
                // End 0 is paired with end 0, so the same line stored in reverse does not match.
                // The two distances must sum to less than 1e-6.
                if (p0.DistanceTo(p02) + p1.DistanceTo(p12) < 1E-06)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        public override CRfaCurve getOppositeCurve()
        {
            // Reuses both point objects with start and end swapped, and the new constructor
            // recomputes the reference id from them.
            CRfaCurve oppositeLine = new CRfaLine(m_rfaEndPoints[1], m_rfaEndPoints[0]);
            return oppositeLine;
        }

        /// <summary>
        /// Builds a new line over moved copies of the end points; this line and its neighbours keep
        /// theirs.
        /// </summary>
        public override CRfaCurve getTranslatedCurve(XYZ moveVector)
        {
            CRfaCurve newLine = new CRfaLine(m_rfaEndPoints[0].getTranslatedPoint(moveVector), m_rfaEndPoints[1].getTranslatedPoint(moveVector));
            return newLine;
        }
    }
}

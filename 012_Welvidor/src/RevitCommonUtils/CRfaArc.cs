/*
 * Wraps a Revit arc built through three profile points (start, end and a point on the arc) as a
 * CRfaCurve. The constructor keeps the points and creates the Revit Arc once. isEqual compares
 * that arc with another Revit curve within a summed tolerance, getOppositeCurve rebuilds it
 * reversed, and getTranslatedCurve rebuilds it moved. Both build new instances, so neighbour links
 * set on this arc are not carried over.
 */
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    class CRfaArc: CRfaCurve
    {
        private CRfaProfilePoint m_pointOnArc;

        public CRfaArc(CRfaProfilePoint startPoint, CRfaProfilePoint endPoint, CRfaProfilePoint pointOnArc)
        {
            // Index 0 is the start and index 1 the end, the layout that getEndPoint relies on.
            // Unlike CRfaLine, no reference id is looked up here, so getReferenceId stays 0.
            m_rfaEndPoints = new List<CRfaProfilePoint>();
            m_rfaEndPoints.Add(startPoint);
            m_rfaEndPoints.Add(endPoint);
            m_pointOnArc = pointOnArc;

            // The arc runs from the start point to the end point and passes through pointOnArc.
            m_curve = Arc.Create(startPoint.rfaPoint, endPoint.rfaPoint, pointOnArc.rfaPoint);
        }

        public override bool isCyclic
        {
			[return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isCyclic = true;
                return isCyclic;
            }
        }

        public CRfaProfilePoint pointOnArc { get { return m_pointOnArc; } }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool isEqual(Curve arc)
        {
            IList<XYZ> myArcPoints;
            IList<XYZ> points;
            XYZ p0;
            XYZ p1;
            bool result;
            XYZ p2;
            XYZ p02 = null;
            XYZ p12 = null;
            XYZ p22 = null;
            myArcPoints = null;
            // Any curve that is not a Revit Arc is never equal, including a line with the same
            // ends.
            Arc otherArc = arc as Arc;
            if (otherArc == null)
            {
                result = false;
            }
            else
            {
                p0 = m_rfaEndPoints[0].rfaPoint;
                p1 = m_rfaEndPoints[1].rfaPoint;
                p2 = m_pointOnArc.rfaPoint;
                p02 = null;
                p12 = null;
                p22 = null;
                // Bound arcs are compared by their ends and the parameter midpoints of both
                // arcs, so the stored pointOnArc does not affect the match.
                if (arc.IsBound)
                {
                    // Evaluate with normalized set to true takes the point halfway along the
                    // parameter range, so both arcs are sampled at the same relative spot.
                    p2 = base.m_curve.Evaluate(0.5, true);
                    p02 = arc.GetEndPoint(0);
                    p12 = arc.GetEndPoint(1);
                    p22 = arc.Evaluate(0.5, true);
                }
                else
                {
                    // For an unbound other arc, both curves are tessellated and their first three
                    // samples are compared index by index. The middle sample fills the p2/p22 slot
                    // on both sides, so the pairing stays consistent.
                    points = base.m_curve.Tessellate();
                    p0 = points[0];
                    p2 = points[1];
                    p1 = points[2];
                    myArcPoints = arc.Tessellate();
                    p02 = myArcPoints[0];
                    p22 = myArcPoints[1];
                    p12 = myArcPoints[2];
                }
                // The three distances are summed, so one point off by 1e-6 on its own already
                // fails. Direction matters too, because a reversed arc pairs start with end.
                // Example: both ends off by 4e-7 and an exact midpoint sum to 8e-7, which is a
                // match.
                if (p0.DistanceTo(p02) + p1.DistanceTo(p12) + p2.DistanceTo(p22) < 1E-06)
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
            // The new arc shares the same three point objects with start and end swapped, so its
            // Revit arc runs the other way through the same point.
            CRfaCurve oppositeArc = new CRfaArc(m_rfaEndPoints[1], m_rfaEndPoints[0], m_pointOnArc);
            return oppositeArc;
        }

        /// <summary>
        /// Builds a new arc over moved copies of its points, the same way CRfaLine does.
        /// </summary>
        public override CRfaCurve getTranslatedCurve(XYZ moveVector)
        {
            // pointOnArc moves by the same vector as the ends, so radius and shape stay the same
            // and only the position changes.
            CRfaCurve newArc = new CRfaArc(m_rfaEndPoints[0].getTranslatedPoint(moveVector), m_rfaEndPoints[1].getTranslatedPoint(moveVector), m_pointOnArc.getTranslatedPoint(moveVector));
            return newArc;
        }
    }
}

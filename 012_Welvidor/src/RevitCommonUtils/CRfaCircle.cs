/*
 * Represents a full circle as a Revit Arc spanning 0 to 2π around a center point. It also stores
 * the radius and two values, byDiameter and profType, which it only keeps and hands back. Equality
 * is judged by center and radius alone, the opposite curve is the circle itself, and translation
 * builds a new circle around a moved center. The end-point list is never set, so getEndPoint on a
 * circle returns null.
 */
using System;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Geometry;
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    class CRfaCircle: CRfaCurve
    {
        private CRfaProfilePoint m_centerPoint;
        private Double m_radius;
        private bool m_byDiameter;
        private short m_profileType;

        public CRfaCircle(Autodesk.Revit.DB.Plane plane, CRfaProfilePoint center, Double radius, [MarshalAs(UnmanagedType.U1)] bool byDiameter, short profType)
        {
            m_centerPoint = center;
            m_radius = radius;
            // Only the plane's XVec and YVec orient the circle; the plane's origin is not used,
            // and center.rfaPoint serves as the center instead.
            m_curve = Autodesk.Revit.DB.Arc.Create(center.rfaPoint, m_radius , 0, 2 * Math.PI, plane.XVec, plane.YVec);
            m_byDiameter = byDiameter;
            m_profileType = profType;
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

        public CRfaProfilePoint center { get { return m_centerPoint; } }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool isEqual(Curve arc)
        {
            Arc theArc = arc as Arc;
            XYZ xyz;
            bool result;
            XYZ center2 = null;
            xyz = null;
            theArc = (arc as Arc);
            if (theArc == null)
            {
                result = false;
            }
            else
            {
                theArc = ((Arc)arc);
                center2 = theArc.Center;
                xyz = m_centerPoint.rfaPoint;
                // The plane and normal are not compared, so a circle with the same center and
                // radius in a tilted plane still counts as equal.
                if (center2.DistanceTo(xyz) < 1E-06 && Math.Abs(theArc.Radius - m_radius) < 1E-06)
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

        public Double radius { get { return m_radius; } }

        public override CRfaCurve getOppositeCurve()
        {
            // Returns this very instance, not a copy, so anything set on the result, such as
            // neighbour links, also changes this circle.
            CRfaCurve oppositeCircle = this;
            return oppositeCircle;
        }

        public bool isByDiameter
        {
			[return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = m_byDiameter;
                return result;
            }
        }

        public short profileType { get { return m_profileType; } }

        public override CRfaCurve getTranslatedCurve(XYZ moveVector)
        {
            Arc arc = null;
            // The new circle gets a moved copy of the center; this circle keeps its own.
            CRfaProfilePoint movedCenter = m_centerPoint.getTranslatedPoint(moveVector);
            arc = (m_curve as Arc);
            // The new plane takes this arc's normal and the moved center; the radius and both
            // stored values are copied unchanged.
            CRfaCurve newCircle = new CRfaCircle(Welvidor.RevitAPI.Geometry.PlaneExtension.Create(arc.Normal, movedCenter.rfaPoint), movedCenter, m_radius, m_byDiameter,m_profileType);
            return newCircle;
        }
    }
}

/*
 * Converts a model profile curve, stored as a flat run of x, y, z millimetre coordinates, into
 * Revit lines. The lines come back either as a profile or as a sweep path. The profile carries the
 * loops, a CurveArrArray, a start point, the plane normal and the loop type. Both public methods
 * look the curve up by id through MSC and return null for a missing curve or one with fewer than
 * two points. They share profileLines for the geometry and planeNormal for the orientation.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    partial class CQmdToRfaProfile
    {
        /// <summary>
        /// The profile curve's points (model millimetres) as Revit lines; a closed profile also
        /// gets the line back to its first point.
        /// </summary>
        private unsafe List<CRfaCurve> profileLines(CQmrProfileCurve* profileCurve)
        {
            List<CRfaCurve> lines = new List<CRfaCurve>();
            List<CRfaProfilePoint> points = new List<CRfaProfilePoint>();
            for (int i = 0; i < profileCurve->pointCount; i++)
            {
                // Each point takes three consecutive values, and dividing by 304.8 turns
                // millimetres into Revit's internal feet; for example, x = 609.6 becomes 2.0.
                XYZ xyz = new XYZ(profileCurve->points[3 * i], profileCurve->points[3 * i + 1], profileCurve->points[3 * i + 2]) / 304.8;
                points.Add(new CRfaProfilePoint(new List<CRfaReference>(), xyz, 0));
            }
            // An open curve of n points gives n−1 lines and a closed one gives n. With 4 closed
            // points the lines are 0-1, 1-2, 2-3 and 3-0, the last wrapping through the modulo
            // below.
            int count = profileCurve->closed ? points.Count : points.Count - 1;
            for (int i = 0; i < count; i++)
            {
                lines.Add(new CRfaLine(points[i], points[(i + 1) % points.Count]));
            }
            return lines;
        }

        private unsafe XYZ planeNormal(CQmrProfileCurve* profileCurve)
        {
            CQmrDsgPlane* plane = m_qmdRfaMdl->getDsgPlane(profileCurve->planeId);
            // When the model has no design plane for the curve's planeId, the normal falls back to
            // the Z axis.
            return plane != null ? new XYZ(plane->nx, plane->ny, plane->nz).Normalize() : XYZ.BasisZ;
        }

        /// <summary>
        /// The Revit profile of a model profile curve; null when the model has no such curve.
        /// </summary>
        public unsafe CRfaProfile createRfaProfile(int profileId)
        {
            CQmrProfileCurve* profileCurve = MSC.getProfileCurve(m_qmdRfaMdl, profileId);
            // An open curve with one point would yield no lines, and the start point below is read
            // from the first line.
            if (profileCurve == null || profileCurve->pointCount < 2)
            {
                return null;
            }
            List<List<CRfaCurve>> loops = new List<List<CRfaCurve>> { profileLines(profileCurve) };
            CurveArrArray curves = new CurveArrArray();
            CurveArray loop = new CurveArray();
            foreach (CRfaCurve line in loops[0])
            {
                loop.Append(line.rfaCurve);
            }
            curves.Append(loop);
            // The origin is the first line's start, i.e. the first profile point in feet.
            return new CRfaProfile(loops, curves, loops[0][0].rfaCurve.GetEndPoint(0), planeNormal(profileCurve), profileCurve->planeId,
                profileCurve->closed ? CurveLoopType.Closed : CurveLoopType.Open);
        }

        /// <summary>
        /// The sweep path of a model profile curve; null when the model has no such curve.
        /// </summary>
        public unsafe CRfaSweepPath createRfaPath(int profileId)
        {
            CQmrProfileCurve* profileCurve = MSC.getProfileCurve(m_qmdRfaMdl, profileId);
            if (profileCurve == null || profileCurve->pointCount < 2)
            {
                return null;
            }
            CRfaSweepPath path = new CRfaSweepPath();
            List<CRfaCurve> lines = profileLines(profileCurve);
            foreach (CRfaCurve line in lines)
            {
                path.curveArr.Append(line.rfaCurve);
            }
            path.m_curveLstList.Add(lines);
            path.qmdCurveLoopId = profileCurve->id;
            path.qmdSktPlnId = profileCurve->planeId;
            // As for the profile, the origin is the first point of the path in feet.
            path.origin = lines[0].rfaCurve.GetEndPoint(0);
            path.normal = planeNormal(profileCurve);
            return path;
        }
    }
}

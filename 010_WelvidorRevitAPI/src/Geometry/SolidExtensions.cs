/*
 * Geometric queries on a Solid's faces. `PlanarFaceAt` finds a planar face whose normal matches a
 * given direction and which lies straight along that normal from a point. `Intersection` asks
 * Revit for the parts of a line inside the solid and reports each part's endpoints that lie on a
 * face. When the line has no inside part, it falls back to `IsPointOnSolid` on the line's ends, to
 * catch a line that only touches the surface. `IsPointOnSolid` returns the first face that lies
 * within 1e-06 of the point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvidor.RevitAPI.Common;
using Autodesk.Revit.DB;


namespace Welvidor.RevitAPI.Geometry
{
    /// <summary>
    /// A set of methods for solid analyzing/searching
    /// </summary>
    public static class SolidExtensions
    {
        /// <summary>
        /// Get Face which is below/above
        /// (collinear to the Normal of Face) the point
        /// </summary>
        /// <param name="solid"></param>
        /// <param name="point"></param>
        /// <param name="normal"></param>
        /// <param name="allowFlippedFace"></param>
        /// <returns></returns>
        public static PlanarFace PlanarFaceAt(this Solid solid, XYZ point, XYZ normal, bool allowFlippedFace = true)
        {
            // Faces are tried in the solid's order, and the first one passing all tests is
            // returned.
            foreach (Face face in solid.Faces)
            {
                PlanarFace pface = face as PlanarFace;
                if (pface == null)
                    continue;
                // `Project` can return null when the point has no projection onto the face; such
                // faces are skipped.
                var analysis = pface.Project(point);
                if (analysis is null)
                    continue;
                var within = pface.IsInside(analysis.UVPoint);
                // The point may lie on the face itself or anywhere along the face normal over it.
                var collinear = (point - analysis.XYZPoint).CrossProduct(pface.FaceNormal).GetLength() < 1e-06;
                // Example: for normal (0,0,1), a bottom face with normal (0,0,-1) only matches
                // when `allowFlippedFace` is true.
                var faceNormalEqual= normal.IsAlmostEqualTo(pface.FaceNormal, 1e-06);
                if (allowFlippedFace)
                {
                    faceNormalEqual = faceNormalEqual || normal.Negate().IsAlmostEqualTo(pface.FaceNormal, 1e-06);
                }
                if (within && collinear && faceNormalEqual)
                {
                    return pface;
                }
            }
            // Null when no face passes, including a solid with no planar faces.
            return null;
        }

        /// <summary>
        /// Returns list of intersections with Solid
        /// </summary>
        /// <param name="solid"></param>
        /// <param name="line"></param>
        /// <param name="discardNonPerpendicular">Flag whether the line should only collide in normal (perpendicular) to its face</param>
        /// <param name="faceFilter">Filter which takes Face an returns true if the Face is allowed</param>
        /// <returns>List of points and appropriate faces</returns>
        public static List<SolidCurveIntersectionData> Intersection(this Solid solid, Line line, bool discardNonPerpendicular, Func<Face,bool> faceFilter)
        {
            List<SolidCurveIntersectionData> result = new List<SolidCurveIntersectionData>();
            SolidCurveIntersectionOptions options = new SolidCurveIntersectionOptions();
            // `CurveSegmentsInside` returns only the parts of the line lying inside the solid.
            options.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;
            var intersection =  solid.IntersectWithCurve(line, options);
            // No inside segment, for instance a line touching a face only at an end. The start
            // point is checked first, and its result is returned even when the perpendicular test
            // rejects it, so the end point is checked only if the start is on no face.
            if (intersection.SegmentCount == 0)
            {
                Face face = null;
                UV faceUV = null;
                if (IsPointOnSolid(solid, line.GetEndPoint(0), out face, out faceUV, faceFilter))
                {
                    bool isValid = true;
                    // The face normal at the touching point must be parallel to the line, in
                    // either sense.
                    if (discardNonPerpendicular)
                        isValid = face.ComputeNormal(faceUV).IsParallelTo(line.Direction);
                    if (isValid)
                    {
                        // Start and end are both the single touching point.
                        SolidCurveIntersectionData and = new SolidCurveIntersectionData(line.GetEndPoint(0), line.GetEndPoint(0), face);
                        result.Add(and);
                    }
                    return result;
                }
                if (IsPointOnSolid(solid, line.GetEndPoint(1), out face, out faceUV, faceFilter))
                {
                    bool isValid = true;
                    if (discardNonPerpendicular)
                        isValid = face.ComputeNormal(faceUV).IsParallelTo(line.Direction);
                    if (isValid)
                    {
                        SolidCurveIntersectionData ssi = new SolidCurveIntersectionData(line.GetEndPoint(1), line.GetEndPoint(1), face);
                        result.Add(ssi);
                    }
                    return result;
                }
                return result;
            }
            // The filter is applied once, and the same face list serves every segment.
            List<Face> faces = solid.Faces.Cast<Face>().ToList();
            if (faceFilter != null)
                faces = faces.Where(faceFilter).ToList();
            for (int i = 0; i < intersection.SegmentCount; i++)
            {
                Curve curveSegment = intersection.GetCurveSegment(i);
                // Each endpoint in turn is the point on the face, paired with the segment's other
                // end. Example: a line through a box's top and bottom gives one segment and two
                // entries. An endpoint on an edge gives one entry per face it lies on.
                var points = new XYZ[] { curveSegment.GetEndPoint(0), curveSegment.GetEndPoint(1) };
                for (int j = 0; j < 2; j++)
                {
                    var point1 = points[j];
                    var point2 = points[j == 0 ? 1 : 0];
                    foreach (Face face in faces)
                    {
                        UV uV = null;
                        if (face.IsOnFace(point1, out uV))
                        {
                            if(!discardNonPerpendicular || face.ComputeNormal(uV).IsParallelTo(line.Direction))
                                result.Add(new SolidCurveIntersectionData(point1, point2, face));
                        }
                        
                    }
                }

            }
            // Empty when the line misses the solid or every hit was filtered out.
            return result;
        }


        /// <summary>
        /// Get Face which is inside of the specified point
        /// </summary>
        /// <param name="solid"></param>
        /// <param name="point"></param>
        /// <param name="intersectedFace"></param>
        /// <param name="faceUVPointAtIntersection"></param>
        /// <param name="faceFilter"></param>
        /// <returns></returns>
        public static bool IsPointOnSolid(this Solid solid, XYZ point, out Face intersectedFace, out UV faceUVPointAtIntersection, Func<Face, bool> faceFilter = null)
        {
            // The outputs are reset first, so a false result leaves both null.
            intersectedFace = null;
            faceUVPointAtIntersection = null;
            // A null filter accepts every face.
            var facesByFilter = solid.Faces.Cast<Face>().Where(f => faceFilter?.Invoke(f) ?? true);
            foreach (Face face in facesByFilter)
            {
                IntersectionResult projectionResult = face.Project(point);

                if (projectionResult == null)
                    continue;

                // The first face in order within 1e-06 wins, so a point on an edge reports
                // whichever adjacent face comes first.
                if (projectionResult.XYZPoint.DistanceTo(point) < 1e-06)
                {
                    faceUVPointAtIntersection = projectionResult.UVPoint;
                    intersectedFace = face;
                    return true;
                }
            }
            return false;
        }


    }
}

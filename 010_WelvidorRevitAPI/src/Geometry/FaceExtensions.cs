/*
 * Tests a point against a face: the result is true when the face's projection of the point lies
 * within 1e-6 of it.
 */
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
    public static class FaceExtensions
    {
        public static bool IsOnFace(
            this Face face,
            XYZ point,
            out UV projectedUVPoint)
        {
            projectedUVPoint = null;
            var inter = face.Project(point);

            if (inter == null)
                return false;

            var result = inter.XYZPoint.DistanceTo(point) < 1e-6;
            // The UV is set whenever a projection exists, even when the result is false.
            projectedUVPoint = inter.UVPoint;
            return result;
        }
    }
}

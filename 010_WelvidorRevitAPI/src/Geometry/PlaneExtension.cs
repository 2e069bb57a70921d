using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace Welvidor.RevitAPI.Geometry
{
    /// <summary>
    /// Extension methods for Plane class.
    /// </summary>
    public static class PlaneExtension
    {
        /// <summary>
        /// Create a plane
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="point"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Plane Create(this XYZ normal, XYZ point, Document doc)
        {
            // The document argument plays no part; this overload builds the same plane as the
            // two-argument one.
            var plane = Plane.CreateByNormalAndOrigin(normal, point);
            return plane;
        }

        /// <summary>
        /// Create a plane
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Plane Create(this XYZ normal, XYZ point)
        {
            var plane = Plane.CreateByNormalAndOrigin(normal, point);
            return plane;
        }

        /// <summary>
        /// Get the end point of projection from specified point
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static XYZ ProjectTo(this Plane plane, XYZ point)
        {
            if (plane == null)
            {
                throw new ArgumentNullException("plane");
            }

            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            // get plane coefficients A, B, C, D from the equation Ax + By + Cz + D = 0
            double x0 = point.X;
            double y0 = point.Y;
            double z0 = point.Z;

            // The normal gives A, B, C directly, and D places the plane through its origin: for
            // origin (0,0,5) and normal (0,0,1), D = -5.
            double A = plane.Normal.X;
            double B = plane.Normal.Y;
            double C = plane.Normal.Z;
            double D = -(plane.Origin.X * A + plane.Origin.Y * B + plane.Origin.Z * C);

            // solve a linear system:
            // x = x0 + At, 
            // y = y0 + Bt,
            // z = z0 + Ct,
            // Ax + By + Cz + D = 0
            double numerator = A * x0 + B * y0 + C * z0 + D;
            // The normal's squared length is divided out, so the result holds even when the normal
            // is not unit length.
            double denominator = A * A + B * B + C * C;
            double t = -numerator / denominator;
            // Example: point (1,2,9) on the plane z = 5 gives numerator 4, t = -4, and the result
            // (1,2,5).
            double x = x0 + A * t;
            double y = y0 + B * t;
            double z = z0 + C * t;

            return new XYZ(x, y, z);
        }

        /// <summary>
        /// Calculate the intersection point
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="l"></param>
        /// <returns></returns>
        public static XYZ Intersect(this Plane plane, Line l)
        {
            // Signed distance from the line origin to the plane, measured along the normal.
            double distance = plane.Origin.Subtract(l.Origin).DotProduct(plane.Normal);
            double rayToPlaneNormalAngle = l.Direction.DotProduct(plane.Normal);
            // A direction almost perpendicular to the normal makes the division below blow up, so
            // it is treated as no intersection.
            if (Math.Abs(rayToPlaneNormalAngle) < 1e-06)
            {
                // Ray is parallel to the plane, or completely inside it. Either way, no intersection.
                // if (distance == 0), ray's origin is exactly on the plane - treat it as no intersection.
                return null;
            }
            // Scales the normal distance into a parameter along the line direction; the line is
            // treated as unbounded, so its end points are not checked.
            distance /= rayToPlaneNormalAngle;
            return l.Direction.Multiply(distance).Add(l.Origin);
        }

    }
}

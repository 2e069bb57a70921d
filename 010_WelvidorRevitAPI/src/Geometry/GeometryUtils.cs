/*
 * Collects geometry helpers for Revit types: an approximate bounding box for a curve loop, signed
 * point-to-plane distance, points on a circle in 2D and 3D, a transform set from an origin and two
 * axes, the interior crossing of two lines, and a recursive split of element geometry into curves
 * and solids. PointInCircle3D builds its frame with the SetTransform extension defined here, so
 * that method's parallel-axis check and Y-axis rule apply to it too. The methods share no state.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
    public static class GeometryUtils
    {
        public static BoundingBoxXYZ Get_BoundingBox(CurveLoop curveLoop)
        {
            var boundingBox = new BoundingBoxXYZ();
            // Starting limits are the largest and smallest doubles, so an empty loop yields Min
            // (double.MaxValue on each axis) above Max (double.MinValue on each axis).
            double min_X = double.MaxValue;
            double min_Y = double.MaxValue;
            double min_Z = double.MaxValue;
            double max_X = double.MinValue;
            double max_Y = double.MinValue;
            double max_Z = double.MinValue;

            CurveLoopIterator curveloopIterator = curveLoop.GetCurveLoopIterator();
            while (curveloopIterator.MoveNext())
            {
                Curve curve = curveloopIterator.Current;

                // Each curve contributes only three points, at normalized parameters 0, 0.5 and 1
                // (start, middle, end), so the box holds those samples rather than every point on
                // the curve. For straight lines the two ends already give the full extent.
                if (curve.Evaluate(0.0, true).X < min_X)
                    min_X = curve.Evaluate(0.0, true).X;
                if (curve.Evaluate(0.0, true).Y < min_Y)
                    min_Y = curve.Evaluate(0.0, true).Y;
                if (curve.Evaluate(0.0, true).Z < min_Z)
                    min_Z = curve.Evaluate(0.0, true).Z;
                if (curve.Evaluate(0.0, true).X > max_X)
                    max_X = curve.Evaluate(0.0, true).X;
                if (curve.Evaluate(0.0, true).Y > max_Y)
                    max_Y = curve.Evaluate(0.0, true).Y;
                if (curve.Evaluate(0.0, true).Z > max_Z)
                    max_Z = curve.Evaluate(0.0, true).Z;

                if (curve.Evaluate(1.0, true).X < min_X)
                    min_X = curve.Evaluate(1.0, true).X;
                if (curve.Evaluate(1.0, true).Y < min_Y)
                    min_Y = curve.Evaluate(1.0, true).Y;
                if (curve.Evaluate(1.0, true).Z < min_Z)
                    min_Z = curve.Evaluate(1.0, true).Z;
                if (curve.Evaluate(1.0, true).X > max_X)
                    max_X = curve.Evaluate(1.0, true).X;
                if (curve.Evaluate(1.0, true).Y > max_Y)
                    max_Y = curve.Evaluate(1.0, true).Y;
                if (curve.Evaluate(1.0, true).Z > max_Z)
                    max_Z = curve.Evaluate(1.0, true).Z;

                if (curve.Evaluate(0.5, true).X < min_X)
                    min_X = curve.Evaluate(0.5, true).X;
                if (curve.Evaluate(0.5, true).Y < min_Y)
                    min_Y = curve.Evaluate(0.5, true).Y;
                if (curve.Evaluate(0.5, true).Z < min_Z)
                    min_Z = curve.Evaluate(0.5, true).Z;
                if (curve.Evaluate(0.5, true).X > max_X)
                    max_X = curve.Evaluate(0.5, true).X;
                if (curve.Evaluate(0.5, true).Y > max_Y)
                    max_Y = curve.Evaluate(0.5, true).Y;
                if (curve.Evaluate(0.5, true).Z > max_Z)
                    max_Z = curve.Evaluate(0.5, true).Z;

            }

            boundingBox.Min = new XYZ(min_X, min_Y, min_Z);
            boundingBox.Max = new XYZ(max_X, max_Y, max_Z);
            return boundingBox;
        }

        /// <summary>
        /// Return positive distance to point if plane normal direction
        /// is towards the point or negative distance if normal is opposite.
        /// </summary>
        /// <param name="plane">Plane that expresses the measurement plane.</param>
        /// <param name="point">Point whose distance is required.</param>
        public static double SignedDistanceTo(Autodesk.Revit.DB.Plane plane, XYZ point)
        {
            // Example: origin (0,0,0), normal (0,0,1) and point (3,4,-2) give -2, because the
            // point lies on the side opposite the normal.
            var disp = point - plane.Origin;
            return plane.Normal.DotProduct(disp);
        }

        public static UV PointInCircle(UV cp, double radius, double angleDeg)
        {
            // Angles are in degrees, measured from +U toward +V. Example: centre (1,1), radius 2
            // and 90 degrees give about (1,3).
            double rad = angleDeg / 180 * Math.PI;
            var x = Math.Cos(rad);
            var y = Math.Sin(rad);
            UV pt = new UV(x, y);
            pt = pt.Multiply(radius);
            return cp.Add(pt);
        }

        public static XYZ PointInCircle3D(XYZ cp, XYZ radius, XYZ normal, double angleDeg)
        {
            double rad = angleDeg / 180 * Math.PI;
            var x = Math.Cos(rad);
            var y = Math.Sin(rad);
            XYZ pt = new XYZ(x, y, 0);
            // The radius vector supplies both the length and the local X axis, so angle 0 lands at
            // cp + radius, and normal becomes local Z. Example: cp at the origin, radius (2,0,0),
            // normal (0,0,1) and 90 degrees give local (0,2,0), which maps through BasisY (0,1,0)
            // to (0,2,0).
            pt = pt.Multiply(radius.GetLength());
            Transform tf = Transform.Identity;
            tf.SetTransform(cp, radius.Normalize(), normal);
            return tf.OfPoint(pt);
        }


        public static void SetTransform(this Autodesk.Revit.DB.Transform trf,
            XYZ origin, XYZ basisX, XYZ basisZ)
        {
            if (origin == null || basisX == null || basisZ == null)
            {
                throw new System.ArgumentNullException(
                "Parameter value cannot be null", "origin/basisX/basisZ");
            }

            // The parallel test compares whole vectors with IsAlmostEqualTo against basisZ and its
            // negation.
            if (basisX.IsAlmostEqualTo(basisZ) || basisX.IsAlmostEqualTo(basisZ.Negate()))
            {
                throw new System.ArgumentException(
                    "Given basis vectors cannot be parallel.");
            }

            trf.Origin = origin;
            trf.BasisX = basisX;
            trf.BasisZ = basisZ;
            // BasisY is the normalized negated X×Z, which equals Z×X and completes a right-handed
            // frame. BasisX and BasisZ are stored as given, without normalizing.
            trf.BasisY = basisX.CrossProduct(basisZ).Normalize().Negate();
        }

        public static XYZ GetIntersectionPoint(Line l1, Line l2)
        {
            IntersectionResultArray result;
            SetComparisonResult checkpjt = l1.Intersect(l2, out result);
            // Only the Overlap result is taken as a crossing; any other outcome returns null.
            if (checkpjt == SetComparisonResult.Overlap)
            {
                foreach (IntersectionResult r in result)
                {
                    if (l1.IsBound)
                    {
                        var dist1 = r.XYZPoint.DistanceTo(l1.GetEndPoint(0));
                        var dist2 = r.XYZPoint.DistanceTo(l1.GetEndPoint(1));
                        // For a bound l1, a point is kept when its distance from either end lies
                        // strictly between 0.0001 and the length minus 0.0001. Example: on a line
                        // of length 10, a hit at the start has distances 0 and 10 and is skipped,
                        // while a hit at 4 is returned. The first accepted point wins.
                        if ((dist1 > 0.0001)
                        && (dist1 < (l1.Length - 0.0001))
                        || (dist2 > 0.0001)
                        && dist2 < (l1.Length - 0.0001))
                        {
                            return r.XYZPoint;
                        }
                    }
                    else
                    {
                        return r.XYZPoint;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Adds curves to curves and solids to solids; both collections belong to the caller and
        /// are only appended to. Objects of any other type, such as meshes or points, are dropped.
        /// </summary>
        public static void CurvesAndSolidsFromInstance(GeometryElement geomElement, ref CurveArray curves, ref List<Solid> solids, bool isInstanceGeomtery = true)
        {
            if (isInstanceGeomtery == true)
                geomElement = geomElement.GetTransformed(Transform.Identity);

            foreach (GeometryObject obj in geomElement)
            {
                Curve curve = obj as Curve;
                if (curve != null)
                {
                    curves.Append(curve);
                }
                else
                {
                    Solid solid = obj as Solid;
                    if (solid != null)
                    {
                        solids.Add(solid);
                    }
                    else
                    {
                        GeometryInstance geometryInstance = obj as GeometryInstance;
                        if (geometryInstance != null)
                        {
                            // Each nested instance is expanded with its own transform and recursed
                            // into with the default flag, so GetTransformed runs again at every
                            // level and deeper nesting is flattened the same way.
                            CurvesAndSolidsFromInstance(geometryInstance.GetInstanceGeometry(geometryInstance.Transform), ref curves, ref solids);
                        }
                    }
                }
            }
        }


    }
}

/*
 * Finds where an MEP curve meets a box built around a family instance, and returns the hit point,
 * the face normal there and the curve's end connector involved. The caller sizes the box. It is
 * placed from the instance's location point, shifted back half the box length against the hand
 * orientation, and oriented by the hand and facing directions. One method projects the curve's
 * nearest end connector onto the box; the other intersects the curve's line with the box solid.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Welvidor.RevitAPI.Common;

namespace Welvidor.RevitAPI.Geometry
{
    public class MEPCurveCollision
    {
        /// <summary>
        /// Calculates projection of duct curve connector from given centre point of a box.
        /// Returns the nearest connector.
        /// </summary>
        public static bool GetExtensionToBoxForInstance(
            FamilyInstance instance,
            double boxLength,
            double boxWidth,
            double boxHeight,
            MEPCurve mepCurve,
            out Connector nearestConnector,
            out XYZ intersection,
            out XYZ faceNormal)
        {
            intersection = null;
            nearestConnector = null;
            faceNormal = null;

            instance.HandOrientation.CrossProduct(instance.FacingOrientation);

            // The instance must have a point location. The box's reference point lies boxLength /
            // 2 behind it along the negated hand orientation, so a 2 ft box puts it 1 ft back.
            XYZ pt = ((instance.Location as LocationPoint).Point);
            XYZ backPt = pt.Add(instance.HandOrientation.Negate().Multiply(boxLength / 2));

            Connector curveConnector = null;
            // Keeps the End connector whose origin is nearest the instance point; other connector
            // types are skipped.
            foreach (Connector c in mepCurve.ConnectorManager.Connectors)
            {
                if (c.ConnectorType != ConnectorType.End)
                {
                    continue;
                }

                if (curveConnector == null || c.CoordinateSystem.Origin.DistanceTo(pt) < curveConnector.CoordinateSystem.Origin.DistanceTo(pt))
                {
                    curveConnector = c;
                    
                }
            }

            Box box = new Box(boxLength, boxWidth, boxHeight, backPt, instance.HandOrientation, instance.FacingOrientation);
            XYZ inter = null;
            PlanarFace planeFace = null;

            // The outputs stay null unless the projection succeeds, and the return value reports
            // whether a projected point was produced.
            if (box.ProjectedPoint(curveConnector.CoordinateSystem.Origin, out inter, out planeFace))
            {
                nearestConnector = curveConnector;
                intersection = inter;
                faceNormal = planeFace.FaceNormal;
            }

            return (inter != null);
        }

        public static bool GetIntersectionToBoxForInstance(
            FamilyInstance instance,
            double boxLength,
            double boxWidth,
            double boxHeight,
            MEPCurve mepCurve,
            out Connector boxInsideConnector,
            out XYZ intersection,
            out XYZ faceNormal)
        {
            boxInsideConnector = null;
            intersection = null;
            faceNormal = null;

            instance.HandOrientation.CrossProduct(instance.FacingOrientation);

            XYZ pt = (instance.Location as LocationPoint).Point;
            XYZ backPt = pt.Add(instance.HandOrientation.Negate().Multiply(boxLength / 2));
            Box box = new Box(boxLength, boxWidth, boxHeight, backPt, instance.HandOrientation, instance.FacingOrientation);

            Solid solid = box.CreateSolid();

            // The curve's location must be a straight line for the intersection below.
            Line line = ((mepCurve.Location as LocationCurve).Curve as Line);

            List<SolidCurveIntersectionData> interDatas = solid.Intersection(line, true, null);
            // Zero or several intersection records count as no usable hit, and the method returns
            // false with all outputs null.
            if (interDatas.Count != 1)
            {
                return false;
            }

            intersection = interDatas[0].Point;
            PlanarFace plane = interDatas[0].FaceAtIntersection as PlanarFace;
            faceNormal = plane.FaceNormal;

            //find inside connector by distance
            //if distance between the intersection and the connector's origin is less than 0,000001, it is inside connecor.
            foreach (Connector c in mepCurve.ConnectorManager.Connectors)
            {
                if (c.ConnectorType != ConnectorType.End)
                {
                    continue;
                }

                // An End connector counts as inside the box when its origin lies within 1e-06 of
                // the recess end point. If none matches, boxInsideConnector stays null but the
                // method still returns true.
                if (c.CoordinateSystem.Origin.DistanceTo(interDatas[0].RecessCurveEndPoint) < 1e-06)
                {
                    boxInsideConnector = c; 
                }
            }

            return true;
        }
    }
}

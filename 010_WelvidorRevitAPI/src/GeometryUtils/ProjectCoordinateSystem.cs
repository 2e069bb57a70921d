/*
 * Builds transforms from Revit's internal coordinates into the shared, site or project coordinate
 * system of a document's active project location. The public GetTransform picks a transform by
 * type: the location's own transform for shared, or a translation to the base point element for
 * project and site. It then optionally rotates that transform about Z toward true north. Every
 * failure path, from a missing location to a Revit InvalidOperationException or a non-conformal
 * result, falls back to the identity transform.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace Welvidor.RevitAPI.GeometryUtils
{
    public class ProjectCoordinateSystem
    {
        /// <summary>
        /// Internal has no case in the switch, so it yields the identity, rotated only when
        /// useTrueNorth is set.
        /// </summary>
        public enum Type { Shared, Site, Project, Internal };

        /// <summary>
        /// Returns transformation that converts internal coordinates into given coordinate system.
        /// </summary>
        /// <param name="doc">Document.</param>
        /// <param name="type">Coordinate system type.</param>
        /// <param name="useTrueNorth">If true - orientation is in respect to true north.</param>
        /// <returns>Transformation that converts internal coordinates into given coordinate system.</returns>
        public static Transform GetTransform(Document doc, Type type, bool useTrueNorth) {
          Transform result = Transform.Identity;
          ProjectLocation prjLoc = doc.ActiveProjectLocation;
          if (prjLoc == null || !prjLoc.IsValidObject) {
            return result;
          }

          try {
            switch (type) {
              case Type.Shared:
                result = GetSharedTransform(prjLoc, false);
                break;
              case Type.Project:
                result = GetTransform(
                    doc, 
                    prjLoc,
                    BuiltInCategory.OST_ProjectBasePoint);
                break;
              case Type.Site:
                result = GetTransform(
                    doc, 
                    prjLoc, 
                    BuiltInCategory.OST_SharedBasePoint);
                break;
            }

            // For Shared, the helper has already rotated by +Angle, so this -Angle rotation
            // cancels it and leaves the location's plain transform.
            if (useTrueNorth) {
              ProjectPosition projectPosition = ProjectPosition(prjLoc, XYZ.Zero);
              if (projectPosition != null) {
                result = result.Multiply(
                  Transform.CreateRotation(XYZ.BasisZ, -projectPosition.Angle));
              }
            }
          }
          catch (InvalidOperationException) {
            return Transform.Identity;
          }

          // A null or non-conformal result is replaced by the identity.
          return result != null && result.IsConformal ? result : Transform.Identity;
        }

        /// <summary>
        /// Return location of given <paramref name="point"/> in respect to true north and project base point.
        /// </summary>
        /// <param name="prjLoc">Project location.</param>
        /// <param name="point">Point p.</param>
        /// <returns>Project position.</returns>
        public static ProjectPosition ProjectPosition(ProjectLocation prjLoc, XYZ point) {
          return prjLoc.GetProjectPosition(point);
        }

        /// <inheritdoc cref="ProjectPosition(Autodesk.Revit.DB.ProjectLocation,Autodesk.Revit.DB.XYZ)"/>
        public static ProjectPosition ProjectPosition(Document doc, XYZ point)
        {
            return ProjectPosition(doc.ActiveProjectLocation, point);
        }

        private static Transform GetSharedTransform(
          ProjectLocation prjLoc,
          bool useTrueNorth
        ) {
            
            Transform result = prjLoc.GetTransform();
            if (!useTrueNorth) {
              ProjectPosition projPos = ProjectPosition(prjLoc, XYZ.Zero);
              if (projPos != null) {
                result = result.Multiply(
                  Transform.CreateRotation(XYZ.BasisZ, projPos.Angle));
              }
            }

            return result;
        }

        private static Transform GetTransform(
          Document doc,
          ProjectLocation prjLoc,
          BuiltInCategory basePointCategory) {
          FilteredElementCollector collector =
            new FilteredElementCollector(doc)
            .WherePasses(new ElementCategoryFilter(basePointCategory));
          // Only the first element of the base point category is used; if it is not a BasePoint,
          // no translation is applied.
          BasePoint basePoint = collector.FirstElement() as BasePoint;
          if (basePoint == null) {
            return Transform.Identity;
          }

          // The minimum corner of the base point's model bounding box gives its position. The Z
          // shift subtracts the project position's elevation at the internal origin, so a point at
          // Z 10 with elevation 3 translates by 7.
          BoundingBoxXYZ bbox = basePoint.get_BoundingBox(null);
          XYZ origionalPt = bbox.Min;
          ProjectPosition position = ProjectPosition(prjLoc, XYZ.Zero);
          return Transform.CreateTranslation(
            new XYZ(origionalPt.X, origionalPt.Y, origionalPt.Z - position.Elevation));
        }
    }
}

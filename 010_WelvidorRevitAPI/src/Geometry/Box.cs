/*
 * Represents an oriented rectangular prism by a start point, two unit axes and three sizes, and
 * turns it into a Revit Solid on demand. The cross-section is centred on StartPoint in the
 * width/height plane and extruded along LengthDir, so StartPoint is the centre of one end face and
 * EndPoint of the other. HeightDir is not stored but derived from the two stored axes on each
 * read. ProjectedPoint rebuilds the solid on every call and searches its planar faces for the
 * nearest perpendicular projection of a point.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
   public struct Box
   {
      /// <summary>
      /// Both directions are normalized, so the sizes alone set the extents. WidthDir is expected
      /// to be perpendicular to LengthDir, because HeightDir is their cross product and the profile
      /// assumes a right-angled section.
      /// </summary>
      public Box(double l, double w, double h, XYZ pos, XYZ ldir, XYZ wdir) {
         Length = l;
         Height = h;
         Width = w;
         WidthDir = wdir.Normalize();
         LengthDir = ldir.Normalize();
         StartPoint = pos;
      }

      public XYZ StartPoint { get; private set; }

      public XYZ CenterPoint
      {
         // Math.Abs keeps the centre and end points on the LengthDir side even for a negative
         // Length; e.g. Length -4 gives EndPoint = StartPoint + 4·LengthDir.
         get { return StartPoint.Add(LengthDir.Multiply(Math.Abs(Length/2))); }
      }

      public XYZ EndPoint {
         get {
            return StartPoint.Add(LengthDir.Multiply(Math.Abs(Length)));
         }
      }

      public double Length { get; private set; }

      public double Height { get; private set; }

      public double Width { get; private set; }

      public XYZ LengthDir { get; private set; }

      public XYZ WidthDir { get; private set; }

      public XYZ HeightDir {
         get {
            return LengthDir.CrossProduct(WidthDir).Normalize();
         }
      }

      public Solid CreateSolid() {
         Line l1 = null, l2 = null, l3 = null, l4 = null;
         // pt1 to pt4 walk the corners of a Width×Height rectangle centred on StartPoint. The walk
         // starts at +W/2,+H/2 and steps -W, -H, then +W, so the four lines close into one loop.
         var pt1 = StartPoint
                      .Add(WidthDir.Multiply(Width)
                                   .Divide(2))
                      .Add(HeightDir.Multiply(Height)
                                    .Divide(2));

         var pt2 = pt1.Add(WidthDir.Negate()
                                   .Multiply(Width));

         var pt3 = pt2.Add(HeightDir.Negate()
                                    .Multiply(Height));

         var pt4 = pt3.Add(WidthDir.Multiply(Width));
         // Any Revit argument failure while building the edges makes the method return null
         // instead of throwing.
         try {
            l1 = Line.CreateBound(pt1, pt2);
            l2 = Line.CreateBound(pt2, pt3);
            l3 = Line.CreateBound(pt3, pt4);
            l4 = Line.CreateBound(pt4, pt1);
         }
         catch (Autodesk.Revit.Exceptions.ArgumentException) {
            return null;
         }

         try {
            var cl = CurveLoop.Create(new List<Curve> {l1, l2, l3, l4});
            // Extrudes the end-face profile along LengthDir by the absolute Length to form the solid.
            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> {cl}, LengthDir, Math.Abs(Length));
         }
         catch (Autodesk.Revit.Exceptions.ArgumentException) {
         }
         return null;
      }

      public bool ProjectedPoint(XYZ point, out XYZ projectdPoint, out PlanarFace boxFace) {
         Dictionary<XYZ, PlanarFace> faces = new Dictionary<XYZ, PlanarFace>();
         Solid solid = CreateSolid();
         if (solid == null) { projectdPoint = null; boxFace = null; return false; }
         foreach (Face box in solid.Faces) {
            PlanarFace pf = box as PlanarFace;
            faces.Add(pf.FaceNormal, pf);
         }
         projectdPoint = null;
         boxFace = null;
         foreach (var planarFace in faces.Values) {
            // Project gives the foot of the perpendicular on the face's surface. IsInside then
            // drops feet outside the face bounds, and the closest remaining one is kept.
            var res = planarFace.Project(point);
            if (res != null) {
               var uv = res.UVPoint;
               var xyz = res.XYZPoint;
               if (planarFace.IsInside(uv)) {
                  if (projectdPoint == null || xyz.DistanceTo(point) < projectdPoint.DistanceTo(point)) {
                     projectdPoint = xyz;
                     boxFace = planarFace;
                  }
               }
            }
         }
         return projectdPoint != null;
      }
   }
}

/*
 * Describes a right circular cylinder by start point, unit axis, radius and length, validated as
 * positive on construction, and turns it into Revit geometry in three ways. CreateSolid extrudes a
 * circle on the plane built at StartPoint for the axis. CreateOutline builds that solid and
 * derives an outline from its bounding box. CreateRevolvedSolid sweeps a rectangular section about
 * the axis between two angles, which allows partial cylinders. CreateSolid and CreateOutline
 * return null when Revit rejects the arcs or the loop.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;

namespace Welvidor.RevitAPI.Geometry
{
   public struct Cylinder
   {
      public Cylinder(XYZ startPt, XYZ dir, double radius_ft, double length_ft) {
         if (startPt == null) {
            throw new ArgumentNullException("point");
         }

         if (dir == null) {
            throw new ArgumentNullException("dir");
         }

         // Only the sign is checked, so any positive value passes however small, unlike the 0.3 mm
         // minimum in Cone.
         if (UnitUtils.ConvertFromInternalUnits(radius_ft, UnitTypeId.Millimeters) <= 0) {
            throw new ArgumentException("Radius should be positive.");
         }

         if (UnitUtils.ConvertFromInternalUnits(length_ft, UnitTypeId.Millimeters) <= 0) {
            throw new ArgumentException("Length should be positive.");
         }

         StartPoint = startPt;
         Radius = radius_ft;
         Length = length_ft;
         Direction = dir.Normalize();
      }

      public XYZ StartPoint { get; private set; }

      public XYZ CenterPoint
      {
         get { return StartPoint.Add(Direction.Multiply(Math.Abs(Length/2))); }
      }

      public XYZ EndPoint {
         get { return StartPoint.Add(Direction.Multiply(Math.Abs(Length))); }
      }

      public double Radius { get; private set; }

      public double Length { get; private set; }

      public XYZ Direction { get; private set; }

      public Outline CreateOutline(Document doc) {
         var plnX = Direction.Create(StartPoint, doc);
         //Calculate edge points for Bounding box
         var trf = Transform.Identity;
         trf.Origin = CenterPoint;

         var sld = CreateSolid(doc);
         if (sld == null) {
            return null;
         }

         var fullBox = new BoundingBox(sld.GetBoundingBox());

         var bbox = fullBox.BoundingBoxInCs(trf);
         return new Outline(new XYZ(bbox.MinX, bbox.MinY, bbox.MinZ), new XYZ(bbox.MaxX, bbox.MaxY, bbox.MaxZ));
      }

      public Solid CreateSolid(Document doc) {
         var plane = Direction.Create(StartPoint, doc);
         Arc profileCurve = null, profileCurve1 = null;
         try {
            // The circle is split into two half arcs, 0 to π and π to 2π, which join into one
            // closed loop. Extruding that loop Length along Direction gives the solid, and any
            // Revit argument failure returns null.
            profileCurve = Arc.Create(plane,
                                      Radius, 0, Math.PI);
            profileCurve1 = Arc.Create(plane,
                                       Radius, Math.PI, 2*Math.PI);
         }
         catch (Autodesk.Revit.Exceptions.ArgumentException) {
            return null;
         }
         try {
            var cl = CurveLoop.Create(new List<Curve> {profileCurve, profileCurve1});
            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> {cl}, Direction, Length);
         }
         catch (Autodesk.Revit.Exceptions.ArgumentException) {
         }
         return null;
      }

      public Solid CreateRevolvedSolid(XYZ zeroDir, double startAngle, double stopAngle, SolidOptions solidOptions) {
         // The rectangle profile lies in the plane of zeroDir and Direction. It goes from the axis
         // at StartPoint out by Radius, along by Length, back to the axis, and down to StartPoint,
         // so revolving it fills the cylinder between the two angles.
         var zeroDirPt = StartPoint;
         var zeroDirPt2 = zeroDirPt.Add(zeroDir.Multiply(Radius));
         var topPoin = zeroDirPt2.Add(Direction.Multiply(Length));
         var topAxisPt = topPoin.Add(zeroDir.Negate().Multiply(Radius));
         var profileCurves = CurveLoop.Create(new List<Curve> {
                                                                 Line.CreateBound(StartPoint, zeroDirPt2),
                                                                 Line.CreateBound(zeroDirPt2, topPoin),
                                                                 Line.CreateBound(topPoin, topAxisPt),
                                                                 Line.CreateBound(topAxisPt, StartPoint)
                                                              });

         // zeroDir should be a unit vector perpendicular to Direction. Then (zeroDir, zeroDir ×
         // Direction, -Direction) is a right-handed orthonormal frame, and angles are measured
         // from zeroDir about -Direction.
         var crossDir = zeroDir.CrossProduct(Direction);
         var cls = new List<CurveLoop>();
         cls.Add(profileCurves);

         return GeometryCreationUtilities.CreateRevolvedGeometry(new Frame(StartPoint, zeroDir,
                                                                           crossDir, Direction.Negate()),
                                                                 cls,
                                                                 startAngle, stopAngle, solidOptions);
      }
   }
}

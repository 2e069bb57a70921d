/*
 * Describes a solid cone by its base centre, unit axis, base radius and height, validated on
 * construction. It builds the cone as a Revit solid by revolving a right-triangle profile a full
 * turn about the axis. The profile's radial direction comes from the plane built by
 * Direction.Create at BasePoint, and that plane also supplies the X and Y axes of the revolution
 * frame.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;

namespace Welvidor.RevitAPI.Geometry
{
   public struct Cone
   {
      public Cone(XYZ basePt, XYZ dir, double radius_ft, double length_ft) {
         if (basePt == null) {
            throw new ArgumentNullException("point");
         }

         if (dir == null) {
            throw new ArgumentNullException("dir");
         }

         // Sizes are checked after conversion to millimetres, so a radius or length under 0.3 mm
         // is rejected before any geometry is attempted.
         if (UnitUtils.ConvertFromInternalUnits(radius_ft, UnitTypeId.Millimeters) < 0.3) {
            throw new ArgumentException("Too small radius. Radius should be at least 0.3mm");
         }

         if (UnitUtils.ConvertFromInternalUnits(length_ft, UnitTypeId.Millimeters) < 0.3) {
            throw new ArgumentException("Too small length. Length should be at least 0.3mm");
         }

         BasePoint = basePt;
         Radius = radius_ft;
         Length = length_ft;
         Direction = dir.Normalize();
      }

      public XYZ BasePoint { get; private set; }

      public XYZ EndPoint {
         get { return BasePoint.Add(Direction.Multiply(Math.Abs(Length))); }
      }

      public double Radius { get; private set; }

      public double Length { get; private set; }

      public XYZ Direction { get; private set; }

      public Solid CreateSolid() {
         var plane = Direction.Create(BasePoint);

         var zeroDirPt = BasePoint.Add(plane.XVec.Normalize().Multiply(Radius));
         var topPoin = BasePoint.Add(Direction.Normalize().Multiply(Length));
         // The triangle runs from the base centre to a rim point Radius along the plane's X axis,
         // then to the apex Length along Direction. Revolving it from 0 to 2π around a frame whose
         // Z is Direction sweeps the rim into the base circle.
         var profileCurves = CurveLoop.Create(new List<Curve> {
                                                                 Line.CreateBound(BasePoint, zeroDirPt),
                                                                 Line.CreateBound(zeroDirPt, topPoin),
                                                                 Line.CreateBound(topPoin, BasePoint)
                                                              });
         var cls = new List<CurveLoop>();
         cls.Add(profileCurves);

         return GeometryCreationUtilities.CreateRevolvedGeometry(new Frame(BasePoint, plane.XVec,
                                                                           plane.YVec, Direction),
                                                                 cls,
                                                                 0, 2* Math.PI);
      }
   }
}

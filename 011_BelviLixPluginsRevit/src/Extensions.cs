/*
 * Converts between Revit geometry and spaces and the plugin's own point, vector and space models.
 * Point conversions copy coordinates unchanged, while the feet/millimetre helpers rescale them.
 * Turning a Revit space into a plugin space runs its boundary end points through the millimetre
 * conversion before making Point3D values. The reverse looks the element up again by unique ID.
 * Most conversions catch any exception and return a default, empty or null result instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using BelviLix.Plugins.Models.Spaces;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;
using Autodesk.Revit.UI;

namespace BelviLix.Plugins.Revit
{
    public static class Extensions
    {
        /// <summary>
        /// Copies the coordinates with no unit conversion; a null point throws inside the try and
        /// yields the default Point3D, the origin.
        /// </summary>
        public static Point3D ToPoint3D(this XYZ point)
        {
            try
            {
                return new Point3D
                {
                    X = point.X,
                    Y = point.Y,
                    Z = point.Z
                };
            }
            catch
            {
                return default(Point3D);
            }
        }

        public static XYZ ToXYZ(this Point3D point)
        {
            try
            {
                return new XYZ(point.X, point.Y, point.Z);
            }
            catch
            {
                return new XYZ();
            }
        }

        public static XYZ ToXYZ(this Vector3D vector)
        {
            try
            {
                return new XYZ(vector.X, vector.Y, vector.Z);
            }
            catch
            {
                return new XYZ();
            }
        }
        
	/// <summary>
	/// Design airflows and loads are copied without unit conversion, while Height and every
	/// boundary point are converted to millimetres. If anything throws, a blank Space is returned
	/// and all data already read is dropped.
	/// </summary>
	public static BelviLix.Plugins.Models.Spaces.Space ToPluginSpace(this Autodesk.Revit.DB.Mechanical.Space mechanicalSpace)
        {
            try
            {
                var pluginSpace = new BelviLix.Plugins.Models.Spaces.Space()
                {
                    Id = mechanicalSpace.UniqueId,
                    Name = mechanicalSpace.Name,
                    SupplyAirFlow = mechanicalSpace.DesignSupplyAirflow,
                    ExtractAirflow = mechanicalSpace.DesignExhaustAirflow,
                    CoolingDemand = mechanicalSpace.DesignCoolingLoad,
                    HeatingDemand = mechanicalSpace.DesignHeatingLoad, 
                    Height = UnitUtils.ConvertFromInternalUnits(mechanicalSpace.UnboundedHeight, UnitTypeId.Millimeters),
                    Curves = new List<BelviLix.Plugins.Models.Spaces.SpaceCurve>(),
                    Level = mechanicalSpace.Level

                };
                var boundaryOptions = new SpatialElementBoundaryOptions();
                // Each inner list is one boundary loop; all loops are flattened into one Curves
                // list in the order Revit returns them.
                var segments = mechanicalSpace.GetBoundarySegments(boundaryOptions);
                foreach (var segment in segments)
                {
                    foreach (var boundary in segment)
                    {
                        var curve = boundary.GetCurve();
                        var startPoint = ConvertFeetToMillimeters(curve.GetEndPoint(0));
                        var endPoint = ConvertFeetToMillimeters(curve.GetEndPoint(1));
                        // Only the two end points are kept and Type is always "Line", whatever
                        // kind of curve the segment holds.
                        var pluginCurve = new BelviLix.Plugins.Models.Spaces.SpaceCurve()
                        {
                            StartPoint = startPoint.ToPoint3D(),
                            EndPoint = endPoint.ToPoint3D(),
                            Type = "Line"

                        };
                        pluginSpace.Curves.Add(pluginCurve);
                    }
                }
                return pluginSpace;
            }
            catch
            {
                return new BelviLix.Plugins.Models.Spaces.Space();
            }
        }

        /// <summary>
        /// Matches pluginSpace.Id against UniqueId. Single throws when no element or more than one
        /// matches, and the as cast gives null for a spatial element that is not a mechanical
        /// Space; each case ends in null.
        /// </summary>
        public static Autodesk.Revit.DB.Mechanical.Space ToPluginSpace(this BelviLix.Plugins.Models.Spaces.Space pluginSpace, UIDocument uiDocument)
        {
            try
            {
                Autodesk.Revit.DB.Mechanical.Space space = new FilteredElementCollector(uiDocument.Document)
                    .OfClass(typeof(SpatialElement))
                    .Single(s => s.UniqueId == pluginSpace.Id) as Autodesk.Revit.DB.Mechanical.Space;
                if (space != null)
                    return space;
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }
        
        /// <summary>
        /// Converts each coordinate from Revit internal length to millimetres; with internal feet,
        /// x = 1 becomes 304.8. The result is no longer in internal units, so it needs
        /// ConvertMillimetersToFeet before going back into Revit.
        /// </summary>
        public static XYZ ConvertFeetToMillimeters(this XYZ point)
        {
            var newX = UnitUtils.ConvertFromInternalUnits(point.X, UnitTypeId.Millimeters);
            var newY = UnitUtils.ConvertFromInternalUnits(point.Y, UnitTypeId.Millimeters);
            var newZ = UnitUtils.ConvertFromInternalUnits(point.Z, UnitTypeId.Millimeters);
            return new XYZ(newX, newY, newZ);
        }
        
        /// <summary>
        /// Inverse of ConvertFeetToMillimeters: 304.8 on any axis comes back as 1.
        /// </summary>
        public static XYZ ConvertMillimetersToFeet(this XYZ point)
        {
            var newX = UnitUtils.ConvertToInternalUnits(point.X, UnitTypeId.Millimeters);
            var newY = UnitUtils.ConvertToInternalUnits(point.Y, UnitTypeId.Millimeters);
            var newZ = UnitUtils.ConvertToInternalUnits(point.Z, UnitTypeId.Millimeters);
            return new XYZ(newX, newY, newZ);
        }
    }
}

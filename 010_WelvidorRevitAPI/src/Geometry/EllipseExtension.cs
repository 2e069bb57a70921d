/*
 * Passes its arguments unchanged to Ellipse.CreateCurve and returns the elliptical curve Revit
 * builds from them.
 */
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
    public static class EllipseExtension
    {
        public static Curve Create(XYZ center, double xRadius, double yRadius, XYZ xAxis, XYZ yAxis, double startParameter, double endParameter)
        {
            return Ellipse.CreateCurve(center, xRadius, yRadius, xAxis, yAxis, startParameter, endParameter);
        }
    }
}

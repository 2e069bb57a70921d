using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
    /// <summary>
    /// Curve utility class
    /// </summary>
    public static class CurveUtils
    {
        /// <summary>
        /// Creates a detail curve in the view, via the parametric curve's definition, and the specified line style
        /// </summary>
        /// <param name="view">current view to create the detail curve</param>
        /// <param name="curve">curve to create,  (properties match the curve's definition)</param>
        /// <param name="ls">style to apply to resulting curve</param>
        /// <param name="overrideStyle">flag whether style is overridden (or hard-bound to the detail curve)</param>
        /// <returns>new Revit detail curve</returns>
        public static DetailCurve CreateNewDetailCurve(Autodesk.Revit.DB.View view, Curve curve, LineStyle ls, bool overrideStyle = false)
        {
            // The curve is created first so that the graphics style built next can be assigned to
            // an existing element.
            var geomCurve = view.Document.Create.NewDetailCurve(view, curve);

            // The style is always built under the Lines category, whatever category the view or
            // curve has.
            var graphicsStyle = LineStyleUtils.CreateGraphicsStyle(view.Document,
                BuiltInCategory.OST_Lines,
                ls,
                overrideStyle);

            geomCurve.LineStyle = graphicsStyle;

            return geomCurve;
        }

        /// <summary>
        /// Intersection of two curves on the same plane which is located the nearest to a point.
        /// 2D Intersection of two curves.
        /// </summary>
        /// <param name="curve1">first curve.</param>
        /// <param name="curve2">second curve.</param>
        /// <param name="refPoint">Reference point.</param>
        /// <remarks>
        /// This method may lead to a wrong result.
        /// Revit gives wrong result of intersection:
        /// ^
        /// | Line3D
        /// -----o-------->
        ///       \ |
        ///   Line2D
        /// In this case there is no intersection of curves Line2D and Line3D. but Revit can give wrong the result - point o.
        /// </remarks>
        /// <returns>
        /// If intersection exists then this instance of an XYZ is returned,
        /// otherwise null-reference.
        /// </returns>
        public static XYZ NearestIntersection(Curve curve1, Curve curve2, XYZ refPoint)
        {
            IntersectionResultArray intArray2;
            // Intersect fills the result array only for Overlap; every other comparison result
            // exits before the array is read.
            var setCmpResult = curve1.Intersect(curve2, out intArray2);
            // Start at the largest double so the first intersection point is always closer and
            // gets taken.
            const double FarAway = double.MaxValue;
            var distAux = FarAway;
            XYZ result = null;
            if (setCmpResult != SetComparisonResult.Overlap)
                return null;
            foreach (IntersectionResult tempIntRes in intArray2)
            {
                // Strict less-than keeps the first point found when two points lie at the same
                // distance.
                if (tempIntRes.XYZPoint.DistanceTo(refPoint) < distAux)
                {
                    distAux = tempIntRes.XYZPoint.DistanceTo(refPoint);
                    result = tempIntRes.XYZPoint;
                }
            }
            // Null only when no point came closer than the starting distance, which cannot happen
            // once Overlap holds with at least one point.
            return result;
        }
    }
}

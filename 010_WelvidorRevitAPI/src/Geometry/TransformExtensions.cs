namespace Welvidor.RevitAPI.Geometry
{
    /// <summary>
    /// A set of extension methods for Autodesk::Revit::DB::Transform class
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary>
        /// Create a new CoordinateSystem by the Transform tr
        /// </summary>
        /// <param name="trf"></param>
        /// <returns></returns>
        public static CoordinateSystem CreateSystem(this Autodesk.Revit.DB.Transform trf)
        {
            // Thin wrapper; the transform is passed on as it is.
            return new CoordinateSystem(trf);
        }
    }
}

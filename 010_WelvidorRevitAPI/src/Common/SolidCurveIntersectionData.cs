using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Data object representing an intersection of a curve with a solid.
    /// </summary>
    public class SolidCurveIntersectionData
    {
        /// <summary>
        /// Point of the intersection of a curve with a solid.
        /// </summary>
        public XYZ Point { get; }
        
        /// <summary>
        /// Face on the solid that is first crossed by the curve.
        /// </summary>
        public Face FaceAtIntersection { get; }
        
        /// <summary>
        /// The end point of the curve that is on the inside of the solid.
        /// </summary>
        public XYZ RecessCurveEndPoint { get; }
        
        /// <summary>
        /// Constructor of the data object.
        /// </summary>
        /// <param name="pointIn">Point of the intersection of a curve with a solid.</param>
        /// <param name="recessCurveEndPointIn">The end point of the curve that is on the inside of the solid.</param>
        /// <param name="faceAtIntersectionIn">Face on the solid that is first crossed by the curve.</param>
        public SolidCurveIntersectionData(XYZ pointIn, XYZ recessCurveEndPointIn, Face faceAtIntersectionIn)
        {
            // The values are stored as given, with no null check and no check that they fit
            // together.
            Point = pointIn;
            // This is the curve end lying inside the solid, as distinct from Point, which lies on
            // FaceAtIntersection.
            RecessCurveEndPoint = recessCurveEndPointIn;
            FaceAtIntersection = faceAtIntersectionIn;
        }
    }
}

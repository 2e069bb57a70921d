using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Used for drawing circles in document to mark points.
    /// </summary>
    public class PointMarker
    {
        /// <summary>
        /// Instance of view where marks are drawn.
        /// </summary>
        Autodesk.Revit.DB.View view;
        
        public PointMarker(Autodesk.Revit.DB.View pointView)
        {
            view = pointView;
        }


        /// <summary>
        /// Draws circle in document.
        /// </summary>
        /// <param name="point">Center of circle to draw.</param>
        /// <param name="radius_mm">Radius of circle in milimeters.</param>
        /// <param name="createTransaction">True if circle should be added inside transaction.</param>
        /// <returns>DetailCurve of circle added to the document.</returns>
        public DetailCurve DrawCirle(XYZ point, double radius_mm, bool createTransaction)
        {
            // Marks are only drawn in views that are not 3D, and a 3D view returns null.
            Autodesk.Revit.DB.Document doc = view.Document;
            
            if (view.ViewType == ViewType.ThreeD)
            {
                return null;
            }

            using (Transaction t = new Transaction(doc, "create circle"))
            {
                // When createTransaction is false, the caller must already have an open
                // transaction. The unstarted Transaction is only disposed.
                if (createTransaction)
                {
                    t.Start();
                }

                double rad = Unit.ForgeEmulate.UnitUtils.ConvertToInternalUnits(radius_mm, Unit.ForgeEmulate.UnitTypeId.Millimeters);
                // The circle goes into the view given to the constructor, in the plane of that view.
                Arc arc = Arc.Create(point, rad, 0, 2 * System.Math.PI, view.RightDirection, view.UpDirection);
                DetailCurve detailCurve = doc.Create.NewDetailCurve(view, arc);

                if (createTransaction)
                {
                    t.Commit();                    
                }
                
                return detailCurve;
            }
        }
    }
}

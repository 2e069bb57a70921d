/*
 * Builds a prism with a regular polygonal cross-section in a Revit family document. Callers set
 * the diameter, corner count and height, plus the base point and normal through setters that write
 * inherited fields, and then call Nut. It places the corners on a circle of half the diameter in a
 * plane through the base point, joins them into one closed loop and extrudes that loop by the
 * height. Failures are recorded in the inherited error fields; they are not thrown.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils
{
   /// <summary>
   /// This QMD class is used to create a nut symbol.
   /// </summary>
   public class QMDNut : QMDBase
   {
      /// <summary>
      /// Diameter of the circle that the corners lie on; Nut uses half of it as the radius.
      /// </summary>
      private double m_diameter1;
      /// <summary>
      /// Number of corners, and so of edges, in the profile; fewer than three leave no enclosed
      /// area.
      /// </summary>
      private int m_nmbOfCorners;
      /// <summary>
      /// Extrusion distance, measured from the sketch plane.
      /// </summary>
      private double m_height;

      /// <summary>
      /// Sets the start diameter D1 of the nut.
      /// </summary>
      public double Diameter1 { set { m_diameter1 = value; } }

      /// <summary>
      /// Set the number of corners of the nut.
      /// </summary>
      public int NmbOfCorners { set { m_nmbOfCorners = value; } }

      /// <summary>
      /// Sets the height of the nut.
      /// </summary>
      public double Heigth { set { m_height = value; } }
      
      /// <summary>
      /// Writes the inherited base point that places Nut's sketch plane.
      /// </summary>
      public XYZ BasePoint { set { m_basePoint = value; } }
      
      /// <summary>
      /// Writes the inherited normal of Nut's sketch plane, which is also the extrusion direction.
      /// </summary>
      public XYZ Normal { set { m_normal = value; } }
      
      public void Nut (Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
      {
         try
         {
            // The following lines create an Extrusion
            FamilyItemFactory f_FamilyCreate = m_familyDocument.FamilyCreate;

            // First create the contour:
            Plane m_plane = PlaneExtension.Create( m_normal, m_basePoint, m_familyDocument );
            SketchPlane m_sketchPlane = SketchPlane.Create(m_familyDocument, m_plane);
            
            CurveArrArray m_curveArrArray = new CurveArrArray();

            CurveArray m_curveArray = new CurveArray();
            
            // calculate the conus corner points:
            double m_radius = m_diameter1 / 2;
            
            List<XYZ> m_hexConusCornerPointArr = new List<XYZ>();

            for ( int i = 0; i < m_nmbOfCorners; i++ )
            {
               XYZ m_hexConusCornerPoint = null;
               
               if ( i == 0 )
               {
                  // Corner 0 is built directly along the plane's X direction, because the arc
                  // formula would give it a start and end angle of 0.
                  m_hexConusCornerPoint = m_plane.Origin.Add( m_plane.XVec.Multiply( m_radius ));
               }
               else
               {
                  // For i > 0, the arc starts at angle 2πi/n and only its start point is kept; for
                  // example, n = 6 and diameter 2 put the corners 1 from the origin at 0°, 60°, …,
                  // 300°.
                  Arc m_ark = Arc.Create( m_plane, m_radius, i * 2 * Math.PI / m_nmbOfCorners, i * 3 * Math.PI / m_nmbOfCorners );
                  m_hexConusCornerPoint = m_ark.GetEndPoint(0);
               }
               
               m_hexConusCornerPointArr.Add( m_hexConusCornerPoint );
            }
            
            for ( int i = 0; i < m_hexConusCornerPointArr.Count; i++ )
            {
               Line m_lineHexConusFace = null;

               if ( i < m_hexConusCornerPointArr.Count-1 )
               {
                  m_lineHexConusFace = Line.CreateBound( m_hexConusCornerPointArr[i], m_hexConusCornerPointArr[i+1] );
               }
               else
               {
                  // The last edge runs back to corner 0, which closes the loop.
                  m_lineHexConusFace = Line.CreateBound( m_hexConusCornerPointArr[i], m_hexConusCornerPointArr[0] );
               }
               
               m_curveArray.Append( m_lineHexConusFace );
            }

            m_curveArrArray.Append( m_curveArray );

            // Create the solid:
            Extrusion m_theExtrusion = f_FamilyCreate.NewExtrusion(true, m_curveArrArray, m_sketchPlane, m_height );
         }
         catch (Exception m_ex)
         {
            m_errCount++;
            geomErr = 1;
            // Output the exception message to MagiQ:
            m_errorInfo = m_errorInfo + "QMDNut/Unexpected exceptions occur When Creating Nut : " + m_ex.ToString() + "\r\n";
         }
      }
   }
}

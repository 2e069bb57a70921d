using System;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils
{
   /// <summary>
   /// This QMD class is used to create a ThreePFace symbol.
   /// </summary>
   public class QMDThreePFace : QMDBase
   {
      /// <summary>
      /// first point of the triangle.
      /// </summary>
      private XYZ m_point1;

      /// <summary>
      /// second point of the triangle.
      /// </summary>
      private XYZ m_point2;

      /// <summary>
      /// third point of the triangle.
      /// </summary>
      private XYZ m_point3;
      
      
      /// <summary>
      /// first point of the triangle.
      /// </summary>
      public XYZ Point1 { set { m_point1 = value; } }

      /// <summary>
      /// second point of the triangle.
      /// </summary>
      public XYZ Point2 { set { m_point2 = value; } }

      /// <summary>
      /// third point of the triangle.
      /// </summary>
      public XYZ Point3 { set { m_point3 = value; } }
      
      public void ThreePFace (Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
      {
         try
         {
            // The following lines create a three point face
            FamilyItemFactory m_FamilyCreate = m_familyDocument.FamilyCreate;

            XYZ m_xVec = new XYZ();
            XYZ m_yVec = new XYZ();
            XYZ m_zVec = new XYZ();
            m_zVec = m_point2;
            m_xVec = m_point1.Subtract( m_point2 );
            m_yVec = m_point3.Subtract( m_point2 );
            // The normal follows the order of the points; reversing the winding flips it but not
            // the resulting solid.
            m_normal = m_xVec.CrossProduct( m_yVec );
            m_normal = m_normal.Normalize();
            // Collinear or coincident points give a zero normal and throw here, which lands in the
            // catch.
            Plane m_plane = PlaneExtension.Create( m_normal, m_zVec, m_familyDocument );
            SketchPlane m_sketchPlane = SketchPlane.Create( m_familyDocument, m_plane );
            CurveArrArray m_curveArrArray = new CurveArrArray();
            CurveArray m_curveArray = new CurveArray();
            
            // create the lines:
            Line m_line1 = Line.CreateBound( m_point1, m_point2 );
            Line m_line2 = Line.CreateBound( m_point2, m_point3 );
            Line m_line3 = Line.CreateBound( m_point3, m_point1 );

            // Create the profile:
            m_curveArray.Append( m_line1 );
            m_curveArray.Append( m_line2 );
            m_curveArray.Append( m_line3 );
            m_curveArrArray.Append(m_curveArray);

            // Create the solid:
            Extrusion m_theExtrusion = m_FamilyCreate.NewExtrusion( true, m_curveArrArray, m_sketchPlane, 0.01 );
            // With m_faceThickness zero the start and end coincide, and assigning the offsets is
            // expected to fail.
            m_theExtrusion.StartOffset = -m_faceThickness/2;
            m_theExtrusion.EndOffset = m_faceThickness/2;
         }
         catch ( Exception m_ex )
         {
            m_errCount++;
            geomErr = 1;
            // Output the exception message to MagiQ:
            m_errorInfo = m_errorInfo + "QMDThreePFace/Unexpected exceptions occur When Creating ThreePFace : " + m_ex.ToString() + "\r\n";
         }
      }
   }
}

using System;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils
{
   /// <summary>
   /// This QMD class is used to create a four point face symbol.
   /// </summary>
   public class QMDFourPFace : QMDBase
   {
      /// <summary>
      /// first point of the face.
      /// </summary>
      private XYZ m_point1;

      /// <summary>
      /// second point of the face.
      /// </summary>
      private XYZ m_point2;

      /// <summary>
      /// third point of the face.
      /// </summary>
      private XYZ m_point3;
      
      /// <summary>
      /// fourth point of the face.
      /// </summary>
      private XYZ m_point4;
      
      
      /// <summary>
      /// first point of the face.
      /// </summary>
      public XYZ Point1 { set { m_point1 = value; } }

      /// <summary>
      /// second point of the face.
      /// </summary> 
      public XYZ Point2 { set { m_point2 = value; } }

      /// <summary>
      /// third point of the face.
      /// </summary>
      public XYZ Point3 { set { m_point3 = value; } }
      
      /// <summary>
      /// fourth point of the face.
      /// </summary>
      public XYZ Point4 { set { m_point4 = value; } }
      
      public void FourPFace (Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
      {
         try
         {
            // The following lines create a four p face
            FamilyItemFactory m_FamilyCreate = m_familyDocument.FamilyCreate;

            XYZ m_xVec = new XYZ();
            XYZ m_yVec = new XYZ();
            XYZ m_zVec = new XYZ();
            XYZ m_zVec2 = new XYZ();
            m_zVec = m_point2;
            m_xVec = m_point1.Subtract( m_point2 );
            m_yVec = m_point3.Subtract( m_point2 );
            // The plane comes from points 1, 2 and 3 only; point 4 must lie in the same plane or
            // the profile is not planar and extrusion fails.
            m_normal = m_xVec.CrossProduct( m_yVec );
            m_normal = m_normal.Normalize();
            m_xVec = m_point4.Subtract( m_point2 );
            // m_zVec2 is computed but never read; Normalize returns a new vector, so its result is
            // discarded.
            m_zVec2 = m_xVec.CrossProduct( m_yVec );
            m_zVec2.Normalize();
            Plane m_plane = PlaneExtension.Create( m_normal, m_zVec, m_familyDocument );
            SketchPlane m_sketchPlane = SketchPlane.Create( m_familyDocument, m_plane );
            CurveArrArray m_curveArrArray = new CurveArrArray();
            CurveArray m_curveArray = new CurveArray();
            
            // create the lines:
            Line m_line1 = Line.CreateBound( m_point1, m_point2 );
            Line m_line2 = Line.CreateBound( m_point2, m_point3 );
            Line m_line3 = Line.CreateBound( m_point3, m_point4 );
            // The edges follow point order 1-2-3-4, so the points must go around the quad without
            // crossing for the loop to be valid.
            Line m_line4 = Line.CreateBound( m_point4, m_point1 );

            // Create the profile:
            m_curveArray.Append( m_line1 );
            m_curveArray.Append( m_line2 );
            m_curveArray.Append( m_line3 );
            m_curveArray.Append( m_line4 );
            m_curveArrArray.Append( m_curveArray );

            // Create the solid:
            Extrusion m_theExtrusion = m_FamilyCreate.NewExtrusion( true, m_curveArrArray, m_sketchPlane, 0.01 );
            m_theExtrusion.StartOffset = -m_faceThickness/2;
            m_theExtrusion.EndOffset = m_faceThickness/2;
         }
         catch ( Exception m_ex )
         {
            m_errCount++;
            geomErr = 1;
            // Output the exception message to MagiQ:
            m_errorInfo = m_errorInfo + "QMDFourPFace/Unexpected exceptions occur When Creating FourPFace : " + m_ex.ToString() + "\r\n";
         }
      }
   }
}

/*
 * Builds ball-segment shapes in a Revit family document by sweeping closed profiles a full turn
 * around an axis. Callers set the write-only properties, plus the inherited base point, normal and
 * face thickness, and then call one of the three builders. Ballsegment and Ballsegment2 each
 * revolve an outer solid and a smaller void, then combine the two into one hollow body.
 * Ballsegment3 revolves a single shell profile whose thickness is a local constant. Ballsegment
 * overwrites the inherited m_normal with the reversed direction vector, and Ballsegment2 and
 * Ballsegment3 read m_normal, so the order of calls on one instance matters.
 */
using System;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils
{
   /// <summary>
   /// This QMD class is used to create ballsegment symbols.
   /// </summary>
   public class QMDBallsegment : QMDBase
   {
      /// <summary>
      /// Leading radius: in Ballsegment it sizes the helper arc and, minus m_radius2, the ellipse's
      /// radial radius; in Ballsegment2 and Ballsegment3 it is the profile start's distance from
      /// the axis.
      /// </summary>
      private double m_radius1;
      /// <summary>
      /// Ending radius: Ballsegment offsets the ellipse centre from the axis by it, and
      /// Ballsegment3 sets point2's distance from the axis by it. In Ballsegment2 a value of
      /// exactly 0 drops the end line, because the middle and end points then coincide.
      /// </summary>
      private double m_radius2;
      /// <summary>
      /// Axial length: each builder places the profile's far end this far along the direction
      /// vector, which Ballsegment reverses. Ballsegment2 and Ballsegment3 put the mid-profile
      /// point at half of it.
      /// </summary>
      private double m_segmentLength;
      /// <summary>
      /// Axis direction, used unscaled when points are placed, so a unit vector keeps lengths in
      /// model units. Ballsegment2 draws along it in a plane whose normal is m_normal, so it must
      /// be perpendicular to m_normal.
      /// </summary>
      private XYZ m_dirVector;
      /// <summary>
      /// Radius of the sphere that the curved face follows in Ballsegment2 and Ballsegment3; if it
      /// is too small for the other inputs, the square roots there give NaN.
      /// </summary>
      private double m_ballRadius;
      /// <summary>
      /// Read only by Ballsegment2, where it sets the raised arc point's height together with
      /// m_ballRadius and m_segmentLength.
      /// </summary>
      private double m_fullSegLength;
      
      /// <summary>
      /// Set radius of the leading edge of the segments.
      /// </summary>
      public double Radius1 { set { m_radius1 = value; } }
      
      /// <summary>
      /// Set radius of ending edge of the segments.
      /// </summary>
      public double Radius2 { set { m_radius2 = value; } }

      /// <summary>
      /// Set length of the segments.
      /// </summary>
      public double SegmentLength { set { m_segmentLength = value; } }

      /// <summary>
      /// Set direction vector of the segments.
      /// </summary>
      public XYZ DirVector { set { m_dirVector = value; } }

      /// <summary>
      /// Set radius of the ball.
      /// </summary>
      public double BallRadius { set { m_ballRadius = value; } }
      
      /// <summary>
      /// Set length of the full segments.
      /// </summary>
      public double FullSegLength { set { m_fullSegLength = value; } }

      /// <summary>
      /// Create the ballsegment.
      /// </summary>
      /// <param name="m_revitApp">Revit application object.</param>
      /// <param name="m_familyDocument">Revit family document object.</param>
      public void Ballsegment(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
      {
         // Any exception raised while building is caught below and turned into error state; it is
         // not rethrown, so callers must check the error fields.
         try
         {
            // Create a Revolution:
            FamilyItemFactory f_FamilyCreate = m_familyDocument.FamilyCreate;

            // First create the contour:
            // Create first arc:
            m_normal = m_dirVector;
            // This plane is perpendicular to the direction vector at the base point, and the
            // quarter arc drawn in it serves only to derive two in-plane unit directions.
            Plane m_planeArc1 = PlaneExtension.Create( m_normal, m_basePoint, m_familyDocument );
            SketchPlane m_sketchPlaneArc1 = SketchPlane.Create( m_familyDocument, m_planeArc1 );

            // The arc is centred on the plane's origin, so its point at angle 0 lies m_radius1
            // along the plane's X direction.
            Arc m_arc1 = Arc.Create( m_planeArc1, m_radius1, 0, 0.5 * Math.PI );

            XYZ m_arc1StartPoint = new XYZ();
            // GetEndPoint(0) returns the arc's start, which is the point at angle 0.
            m_arc1StartPoint = m_arc1.GetEndPoint( 0 );

            XYZ m_secondDirVector = new XYZ();
            // Start minus centre, once normalized, is the radial direction perpendicular to the
            // axis; its length m_radius1 drops out.
            m_secondDirVector = m_arc1StartPoint.Subtract( m_arc1.Center );
            m_secondDirVector = m_secondDirVector.Normalize();
            
            XYZ m_thirdDirVector = new XYZ();
            // Normal cross radial gives the third axis of the frame; it becomes the normal of the
            // plane holding the axis and the radial direction, where the profiles are drawn.
            m_thirdDirVector = m_normal.CrossProduct( m_secondDirVector );
            m_thirdDirVector = m_thirdDirVector.Normalize();
            
            // turn m_normal around:
            m_normal = m_normal.Negate();
            
            // Both revolutions use this plane, which contains the axis and m_secondDirVector, so
            // every profile point below lies in it.
            Plane m_planeLine5 = PlaneExtension.Create( m_thirdDirVector, m_basePoint, m_familyDocument );
            SketchPlane m_sketchPlaneLine5 = SketchPlane.Create( m_familyDocument, m_planeLine5 );
            
            XYZ m_arc1StartPointFaceThick = new XYZ();
            m_arc1StartPointFaceThick = m_thirdDirVector.Multiply( m_radius1 );
            
            XYZ m_arc2StartPointFaceThick = new XYZ();
            m_arc2StartPointFaceThick = m_thirdDirVector.Multiply( m_radius1-m_faceThickness );
            
            XYZ m_center = new XYZ();
            // The ellipse centre, and so the profile's corner, sits m_radius2 from the axis along
            // the radial direction.
            m_center = m_basePoint;
            m_center = m_center.Add( m_secondDirVector.Multiply( m_radius2 ));
            
            XYZ m_line6End = new XYZ();
            m_line6End = m_normal.Multiply( m_segmentLength );
            m_line6End = m_line6End.Add( m_center );
            
            XYZ m_line8Start =  new XYZ();
            m_line8Start = m_thirdDirVector.Multiply( m_radius2-m_faceThickness );
            m_line8Start = m_line8Start.Add( m_center );
            
            // m_normal now points against m_dirVector. The outer quarter ellipse about m_center
            // receives m_segmentLength and m_radius1 - m_radius2 as its radii along the reversed
            // axis and the radial direction.
            Curve m_arc2 = EllipseExtension.Create( m_center, m_segmentLength, m_radius1-m_radius2, m_normal, m_secondDirVector, 0, 0.5 * Math.PI );
            // Both void radii are reduced by m_faceThickness to leave the wall; for example,
            // m_segmentLength 3, m_radius1 2, m_radius2 0.5 and thickness 0.1 give radii 3 and 1.5
            // outside and 2.9 and 1.4 inside.
            Curve m_arc2FaceThick = EllipseExtension.Create( m_center, m_segmentLength-m_faceThickness, m_radius1-m_radius2-m_faceThickness, m_normal, m_secondDirVector, 0, 0.5 * Math.PI );
            
            // Each revolution takes its own CurveArrArray, holding exactly one closed loop.
            CurveArrArray m_curveArrArray = new CurveArrArray();
            

            // Create first profile:
            CurveArray m_curveArray = new CurveArray();
            
            CurveArrArray m_curveArrArrayFaceThick = new CurveArrArray();

            CurveArray m_curveArrayFaceThick = new CurveArray();
            
            // Create lines for first profil:
            XYZ m_arc2Start = new XYZ();
            XYZ m_arc2End = new XYZ();
            XYZ m_arc2StartFaceThick = new XYZ();
            XYZ m_arc2EndFaceThick = new XYZ();
            // The two end points of each quarter ellipse are what the straight edges join to close
            // each sector.
            m_arc2Start = m_arc2.GetEndPoint( 0 );
            m_arc2End = m_arc2.GetEndPoint( 1 );
            m_arc2StartFaceThick = m_arc2FaceThick.GetEndPoint( 0 );
            m_arc2EndFaceThick = m_arc2FaceThick.GetEndPoint( 1 );
            // Every straight edge runs from an ellipse end to m_center, so the solid loop and the
            // void loop share the same corner point.
            Line m_line6 = Line.CreateBound( m_arc2Start, m_center );
            Line m_line7 = Line.CreateBound( m_arc2End, m_center );
            Line m_line8 = Line.CreateBound( m_arc2StartFaceThick, m_center );
            Line m_line9 = Line.CreateBound( m_arc2EndFaceThick, m_center );

            // The axis runs from the base point m_segmentLength along the reversed direction,
            // which is the same line the ellipses' first radius follows.
            XYZ m_ballCenter = new XYZ();
            m_ballCenter = m_basePoint;
            m_ballCenter = m_ballCenter.Add( m_normal.Multiply( m_segmentLength ));
            Line m_revolutionAxis = Line.CreateBound( m_basePoint, m_ballCenter );
            
            // Each loop is closed: the arc's two ends connect to m_center through the two lines.
            m_curveArray.Append( m_arc2 );
            m_curveArray.Append( m_line6 );
            m_curveArray.Append( m_line7 );
            m_curveArrayFaceThick.Append( m_arc2FaceThick );
            m_curveArrayFaceThick.Append( m_line8 );
            m_curveArrayFaceThick.Append( m_line9 );

            m_curveArrArray.Append( m_curveArray );
            m_curveArrArrayFaceThick.Append( m_curveArrayFaceThick );

            // Create revolutions:
            Revolution m_theResolution = f_FamilyCreate.NewRevolution( true, m_curveArrArray, m_sketchPlaneLine5, m_revolutionAxis, 0, 2 * Math.PI );
            // The void uses the same sketch plane, axis and full-turn sweep as the solid, so the
            // two shapes stay aligned around the axis.
            Revolution m_theResolution2 = f_FamilyCreate.NewRevolution( false, m_curveArrArrayFaceThick, m_sketchPlaneLine5, m_revolutionAxis, 0, 2 * Math.PI );

            // combine the two elements:
            Element m_e1 = m_familyDocument.GetElement( m_theResolution.Id );
            // The revolutions are fetched as elements and cast to CombinableElement; a failed cast
            // throws and lands in the catch block.
            Element m_e2 = m_familyDocument.GetElement( m_theResolution2.Id );
            
            CombinableElementArray m_elemSet = new CombinableElementArray();
            CombinableElement m_ce = ( CombinableElement ) ( m_e1 );
            CombinableElement m_ce2 = ( CombinableElement ) ( m_e2 );
            m_elemSet.Append( m_ce );
            m_elemSet.Append( m_ce2 );
            // Joins the solid and the void into one combined geometry.
            m_familyDocument.CombineElements( m_elemSet );
         }
         catch ( Exception m_ex )
         {
            // Error state is cumulative: m_errCount grows with each failed call and m_errorInfo
            // keeps every message, while geomErr is only ever set to 1 here.
            m_errCount++;
            geomErr = 1;
            // Output the exception message to MagiQ:
            m_errorInfo = m_errorInfo + "QMDBallsegment/Unexpected exceptions occur When Creating Ballsegment: " + m_ex.ToString() + "\r\n";
         }
      }
      
      /// <summary>
      /// Create the ballsegment.
      /// </summary>
      /// <param name="m_revitApp">Revit application object.</param>
      /// <param name="m_familyDocument">Revit family document object.</param>
      public void Ballsegment2(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
      {
         try
         {
            // Create a Revolution:
            FamilyItemFactory f_FamilyCreate = m_familyDocument.FamilyCreate;

            // create direction vector for structure profil:
            XYZ m_thirdDirVector = new XYZ();
            // This reads the inherited m_normal as the caller left it, possibly reversed by an
            // earlier Ballsegment call; direction cross normal, normalized, gives the radial
            // direction.
            m_thirdDirVector = m_dirVector.CrossProduct( m_normal );
            m_thirdDirVector = m_thirdDirVector.Normalize();

            // First create the contour:
            Plane m_planeArc2 = PlaneExtension.Create( m_normal, m_basePoint, m_familyDocument );
            // The outer revolution and the void's model curves are both drawn on this plane.
            SketchPlane m_sketchPlaneArc2 = SketchPlane.Create( m_familyDocument, m_planeArc2 );

            XYZ m_arc2StartPoint = new XYZ();
            m_arc2StartPoint = m_basePoint;
            // The profile starts m_radius1 from the base point along the radial direction.
            m_arc2StartPoint = m_basePoint.Add( m_thirdDirVector.Multiply( m_radius1 ));

            XYZ m_arc2EndPoint = new XYZ();
            m_arc2EndPoint = m_basePoint;
            // The profile ends on the axis, m_segmentLength along m_dirVector.
            m_arc2EndPoint = m_basePoint.Add( m_dirVector.Multiply( m_segmentLength ));

            XYZ m_arc2MiddlePoint = new XYZ();
            m_arc2MiddlePoint = m_arc2EndPoint;
            // When m_radius2 is 0, the middle point stays equal to the end point, so the outer arc
            // ends on the axis.
            if ( m_radius2 != 0 )
            {
               m_arc2MiddlePoint = m_arc2MiddlePoint.Add( m_thirdDirVector.Multiply( m_radius2 ));
            }
            
            XYZ m_ballCenter = new XYZ();
            // This is the midpoint of the axial segment, from which the arc's interior point is
            // raised.
            m_ballCenter = m_basePoint.Add( m_dirVector.Multiply( m_segmentLength/2 ));

            double m_ballYDirection;
            // The height is sqrt(R² - v²) with v = m_ballRadius - (m_fullSegLength -
            // m_segmentLength/2); for example, R 5, full length 4 and segment 4 give v = 3 and a
            // height of 4, and |v| > R gives NaN.
            double m_valSqrt = m_fullSegLength - m_segmentLength/2;
            m_valSqrt = m_ballRadius - m_valSqrt; 
            m_ballYDirection = Math.Sqrt( m_ballRadius * m_ballRadius - m_valSqrt * m_valSqrt );
            
            XYZ m_arc2MiddlePointWithFaceThick = new XYZ();
            m_arc2MiddlePointWithFaceThick = m_ballCenter;
            // This point only fixes the arc's curvature; it is neither end of the arc.
            m_arc2MiddlePointWithFaceThick = m_arc2MiddlePointWithFaceThick.Add( m_thirdDirVector.Multiply( m_ballYDirection ));

            CurveArrArray m_curveArrArray = new CurveArrArray();

            // Create first profile:
            CurveArray m_curveArray = new CurveArray();

            // Create lines for first profil:
            Line m_line1_arc2 = Line.CreateBound( m_arc2StartPoint, m_basePoint );
            // It stays null when m_radius2 is 0 because its ends would coincide; each later use
            // checks the same condition.
            Line m_line2_arc2 = null;
            
            if ( m_radius2 != 0 )
            {
               m_line2_arc2 = Line.CreateBound( m_arc2MiddlePoint, m_arc2EndPoint );
            }
            
            // This edge lies on the axis from the base to the end; it closes the loop and also
            // serves as the outer revolution's axis.
            Line m_line3_ard2 = Line.CreateBound( m_basePoint, m_arc2EndPoint );
            
            // Arc.Create takes both ends first and a point on the arc third, so the arc runs from
            // the start point to the middle point through the raised point.
            Arc m_arc3_arc2 = Arc.Create( m_arc2StartPoint, m_arc2MiddlePoint, m_arc2MiddlePointWithFaceThick );

            // The loop is the arc, the base-to-start line, the axis line and, only when m_radius2
            // is not 0, the middle-to-end line.
            m_curveArray.Append( m_arc3_arc2 );
            m_curveArray.Append( m_line1_arc2 );
            m_curveArray.Append( m_line3_ard2 );
            if ( m_radius2 != 0 )
            {
               m_curveArray.Append( m_line2_arc2 );
            }

            m_curveArrArray.Append( m_curveArray );

            // Create revolutions:
            Revolution m_theResolution = f_FamilyCreate.NewRevolution( true, m_curveArrArray, m_sketchPlaneArc2, m_line3_ard2, 0, 2 * Math.PI );

            // Create structure:
            // Create a Revolution:
            CurveArrArray m_curveArrArray2 = new CurveArrArray();

            // Create second profile:
            CurveArray m_curveArray2 = new CurveArray();
            
            // The void's circle is concentric with the outer arc and m_faceThickness smaller;
            // crossing it with the profile edges yields the void's corner points.
            Plane m_structurePlane = PlaneExtension.Create( m_arc3_arc2.Normal, m_arc3_arc2.Center, m_familyDocument );
            SketchPlane m_structureSketchPlane = SketchPlane.Create( m_familyDocument, m_structurePlane );
            Arc m_structureArc = Arc.Create( m_structurePlane, m_arc3_arc2.Radius-m_faceThickness, 0, 2 * Math.PI);

            XYZ m_faceThickArc_arc3 = new XYZ();
            XYZ m_faceThickArc_line2 = new XYZ();
            XYZ m_faceThickArc_line3 = new XYZ();
            IntersectionResultArray m_intersectionResultArray = null;
            IntersectionResult m_intersectionResult = null;
            
            // A point is taken only when exactly one intersection is reported; otherwise it keeps
            // its initial value from new XYZ(), the origin.
            m_structureArc.Intersect( m_line1_arc2, out m_intersectionResultArray );
            if ( m_intersectionResultArray.Size == 1 )
            {
               m_intersectionResult = m_intersectionResultArray[0];
               m_faceThickArc_arc3 = m_intersectionResult.XYZPoint;
            }
            
            m_intersectionResultArray.Clear();
            // With m_radius2 not 0, the second corner lies on the middle-to-end line; otherwise it
            // lies on the axis line.
            if ( m_radius2 != 0 )
            {
               m_structureArc.Intersect( m_line2_arc2, out m_intersectionResultArray );
               if ( m_intersectionResultArray.Size == 1 )
               {
                  m_intersectionResult = m_intersectionResultArray[0];
                  m_faceThickArc_line2 = m_intersectionResult.XYZPoint;
               }
            }
            else
            {
               m_structureArc.Intersect( m_line3_ard2, out m_intersectionResultArray );
               if ( m_intersectionResultArray.Size == 1 )
               {
                  m_intersectionResult = m_intersectionResultArray[0];
                  m_faceThickArc_line2 = m_intersectionResult.XYZPoint;
               }
            }
            
            // A line from the base point through the raised point meets the smaller circle at the
            // void arc's interior point.
            Line m_structureLineMiddle = Line.CreateBound( m_basePoint, m_arc2MiddlePointWithFaceThick );
            m_intersectionResultArray.Clear();
            m_structureArc.Intersect( m_structureLineMiddle, out m_intersectionResultArray );
            if ( m_intersectionResultArray.Size == 1 )
            {
               m_intersectionResult = m_intersectionResultArray[0];
               m_faceThickArc_line3 = m_intersectionResult.XYZPoint;
            }

            // The void profile returns from the start-edge corner to the base point along the same
            // edge as the outer profile.
            Line m_structureLine = Line.CreateBound( m_faceThickArc_arc3, m_basePoint );
            Line m_structureLine2 = null;
            Line m_structureLine3 = null;

            // When m_radius2 is 0, the axis edge stops at the void's own corner; in both cases
            // this line lies on the outer axis and serves as the void's revolution axis.
            if ( m_radius2 != 0 )
            {
               m_structureLine2 = Line.CreateBound( m_arc2EndPoint, m_faceThickArc_line2 );
               m_structureLine3 = Line.CreateBound( m_basePoint, m_arc2EndPoint );
            }
            else
            {
               m_structureLine3 = Line.CreateBound( m_basePoint, m_faceThickArc_line2 );
            }
            
            // The void arc runs from the start-edge corner to the second corner, passing through
            // the point found on the line.
            Arc m_structureArc2 = Arc.Create( m_faceThickArc_arc3, m_faceThickArc_line2, m_faceThickArc_line3 );
            
            m_curveArray2.Append( m_structureArc2 );
            m_curveArray2.Append( m_structureLine );
            m_curveArray2.Append( m_structureLine3 );
            if ( m_radius2 != 0 )
            {
               m_curveArray2.Append( m_structureLine2 );
            }

            m_curveArrArray2.Append( m_curveArray2 );
            // The void profile is also drawn as model curves on the outer sketch plane, in
            // addition to being used for the revolution.
            ModelCurveArray m_modelCurveArray = f_FamilyCreate.NewModelCurveArray( m_curveArray2, m_sketchPlaneArc2 ); 
            
            // The void is swept on the outer arc's own plane around an axis collinear with the
            // outer revolution's axis.
            Revolution m_theResolution2 = f_FamilyCreate.NewRevolution( false, m_curveArrArray2, m_structureSketchPlane, m_structureLine3, 0, 2 * Math.PI );

            // combine the two elements:
            Element m_e1 = m_familyDocument.GetElement( m_theResolution.Id );
            Element m_e2 = m_familyDocument.GetElement( m_theResolution2.Id );
            
            CombinableElementArray m_elemSet = new CombinableElementArray();
            CombinableElement m_ce = ( CombinableElement ) ( m_e1 );
            CombinableElement m_ce2 = ( CombinableElement ) ( m_e2 );
            m_elemSet.Append( m_ce );
            m_elemSet.Append( m_ce2 );
            // As in Ballsegment, the solid and the void are combined into one body.
            m_familyDocument.CombineElements( m_elemSet );
         }
         catch ( Exception m_ex )
         {
            m_errCount++;
            geomErr = 1;
            // Output the exception message to MagiQ:
            m_errorInfo = m_errorInfo + "QMDBallsegment/Unexpected exceptions occur When Creating Ballsegment2 : " + m_ex.ToString() + "\r\n";
         }
      }

      /// <summary>
      /// Create the ballsegment.
      /// </summary>
      /// <param name="m_revitApp">Revit application object.</param>
      /// <param name="m_familyDocument">Revit family document object.</param>
      public void Ballsegment3(Autodesk.Revit.ApplicationServices.Application m_revitApp, Autodesk.Revit.DB.Document m_familyDocument)
      {
         // 0.8 mm in feet:
         const double m_shellThickness = 0.0026246719160104987;

         // Unlike the other builders, this one takes the wall thickness from the local constant
         // instead of m_faceThickness and makes only one solid revolution.
         try
         {
            // Create a Revolution:
            FamilyItemFactory f_FamilyCreate = m_familyDocument.FamilyCreate;

            // create direction vector for structure profil:
            XYZ m_thirdDirVector = m_normal.CrossProduct( m_dirVector );
            
            // Create Profile in 0,0,x plane
            Plane m_structurePlane = PlaneExtension.Create( m_thirdDirVector, m_basePoint, m_familyDocument );
            // The plane's normal is m_normal cross m_dirVector, so the plane contains both vectors
            // and every profile point built from them.
            SketchPlane m_structureSketchPlane = SketchPlane.Create( m_familyDocument, m_structurePlane );

            // point1 sits m_radius1 off the axis at the base point, and point2 sits m_radius2 off
            // the axis at the segment end.
            XYZ m_point1 = m_basePoint.Add( m_normal.Multiply( m_radius1 ));
            XYZ m_point2 = m_basePoint.Add( m_dirVector.Multiply( m_segmentLength ));
            m_point2 = m_point2.Add( m_normal.Multiply( m_radius2 ));
            
            // calculate a point:
            double m_z1Length = Math.Sqrt( m_ballRadius*m_ballRadius - m_radius1*m_radius1 ); 
            double m_calc = m_z1Length + m_segmentLength/2;
            // The sphere centre lies z1 = sqrt(R² - m_radius1²) behind the base, so the
            // mid-segment height is sqrt(R² - (z1 + m_segmentLength/2)²); for example, R 10,
            // m_radius1 6 and segment 1 give z1 8 and a height of about 5.27, and negative
            // arguments give NaN.
            double m_z2Length = Math.Sqrt( m_ballRadius*m_ballRadius - m_calc*m_calc );
            XYZ m_point3 = m_basePoint.Add( m_dirVector.Multiply( m_segmentLength/2 ));
            m_point3 = m_point3.Add( m_normal.Multiply( m_z2Length ));

            // add face thick points:
            XYZ m_point1FaceThick = new XYZ( m_point1.X, m_point1.Y, m_point1.Z );
            XYZ m_point2FaceThick = new XYZ( m_point2.X, m_point2.Y, m_point2.Z );
            XYZ m_point3FaceThick = new XYZ( m_point3.X, m_point3.Y, m_point3.Z );
            
            // point on the axis at the ball center:
            XYZ m_point4 = m_basePoint.Add( m_dirVector.Multiply( -m_z1Length ));
            // Each inner point moves m_shellThickness from its outer point toward point4 along the
            // line through point4, so the inner arc stays concentric wherever the outer points lie
            // on the sphere of radius R about point4.
            m_point1FaceThick = m_point1FaceThick.Add( m_point1.Subtract( m_point4 ).Normalize().Multiply( -m_shellThickness ));
            m_point2FaceThick = m_point2FaceThick.Add( m_point2.Subtract( m_point4 ).Normalize().Multiply( -m_shellThickness ));
            m_point3FaceThick = m_point3FaceThick.Add( m_point3.Subtract( m_point4 ).Normalize().Multiply( -m_shellThickness ));

            // The outer arc runs from point1 to point2 through point3, and the inner arc runs back
            // the other way; the two short lines link them into one loop in drawing order.
            Arc m_outerArc = Arc.Create( m_point1, m_point2, m_point3 );
            Line m_endLine = Line.CreateBound( m_point2, m_point2FaceThick );
            Arc m_innerArc = Arc.Create( m_point2FaceThick, m_point1FaceThick, m_point3FaceThick );
            Line m_startLine = Line.CreateBound( m_point1FaceThick, m_point1 );

            // Create structure:
            // Create a Revolution:
            CurveArrArray m_curveArrArray2 = new CurveArrArray();

            // Create second profile:
            CurveArray m_curveArray2 = new CurveArray();
            
            XYZ m_revolutionAxis = new XYZ();
            m_revolutionAxis = m_basePoint;
            m_revolutionAxis = m_revolutionAxis.Add( m_dirVector.Multiply( m_segmentLength ));
            // The axis covers the segment from the base point along m_dirVector, and NewRevolution
            // sweeps the loop a full turn around it.
            Line m_axis = Line.CreateBound( m_basePoint, m_revolutionAxis );
            
            m_curveArray2.Append( m_outerArc );
            m_curveArray2.Append( m_endLine );
            m_curveArray2.Append( m_innerArc );
            m_curveArray2.Append( m_startLine );

            m_curveArrArray2.Append( m_curveArray2 );
            
            Revolution m_theResolution2 = f_FamilyCreate.NewRevolution( true, m_curveArrArray2, m_structureSketchPlane, m_axis, 0, 2 * Math.PI );
         }
         catch ( Exception m_ex )
         {
            m_errCount++;
            geomErr = 1;
            // Output the exception message to MagiQ:
            m_errorInfo = m_errorInfo + "QMDBallsegment/Unexpected exceptions occur When Creating Ballsegment3 : " + m_ex.ToString() + "\r\n";
         }
      }
   }
}

/*
 * Gathers the solids of a Revit family instance and holds geometry helpers for them.
 * GeomObjectFromFamilyInstance reads the instance geometry at fine detail and passes it to
 * PrimtivesFromGeomObject. That method walks the objects and, through GeomObjectFromGeomInstance,
 * recurses into every nested geometry instance, appending each solid it meets to m_allSolids.
 * FacesFromSolid sorts one solid's faces into the planar and curved lists, MidPoint and
 * TriangleOneToFour subdivide a mesh triangle, and ProjectToFace snaps a point onto a face when it
 * lies close enough. The application, instance and list fields are shared state that must be set
 * before these calls, and the lists are only appended to here.
 */
using System;
using System.Drawing;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace Welvidor.RevitCommonUtils
{
    public class CElementToGmModel
    {
        //----------------------------- needed for Revit Applicatin ----------------------------

        private Autodesk.Revit.ApplicationServices.Application m_application;        
        private Autodesk.Revit.DB.Document m_document;

        //convertion factor form Foot to milimetre
        private double m_FT_TO_MM; 

        //----------------------------- Family Instanse for Revit solid conversion ----------------------------
        private FamilyInstance       m_familyInstance;

        //----------------------------- solids and faces ----------------------------
        private	List<Solid> m_allSolids;
        /// <summary>
        /// Filled by FacesFromSolid, which only appends, so calling it for several solids gathers
        /// the faces of all of them in one list.
        /// </summary>
        private List<Face> m_planarFaces;
        /// <summary>
        /// Receives every face that is not a PlanarFace, appended in the same way as m_planarFaces.
        /// </summary>
        private List<Face> m_curverdFaces;

        //----------------------------- Set from GeometryElement of family instance ----------------------------
        private void
        GeomObjectFromFamilyInstance()
        {
            Options geomOptions     = null;
            GeometryElement geomElem= null;

            // A fresh options object is made on each call, so the two settings below apply only to
            // this geometry read.
            geomOptions = m_application.Create.NewGeometryOptions();
            // Fine asks Revit for the most detailed representation the family defines, rather than
            // a coarse or medium simplification.
            geomOptions.DetailLevel = ViewDetailLevel.Fine;
            // With references computed, the returned faces and edges carry References that later
            // code can use for dimensions or face-based hosting.
            geomOptions.ComputeReferences = true;

            // The GeometryElement is enumerable, so it goes straight into the traversal as the top
            // level of the recursion.
            geomElem = m_familyInstance.get_Geometry( geomOptions );
            PrimtivesFromGeomObject( geomElem );
        }// end of a void GeomObjectFromFamilyInstance(...)


        //----------------------------- PrimtivesFromGeomObject traversal GeometryElement -----------------------------
        private void
        PrimtivesFromGeomObject( IEnumerable<GeometryObject>  geomObjects)
        {
            GeometryObject	    geomObject	= null;
            Solid               solid       = null;
            string              strgeomObjecttype;
            GeometryInstance    currgeomObjectInstance = null;

            solid               = null;
            geomObject          = null;

            foreach ( GeometryObject currgeomObject in geomObjects )
            {
                geomObject = currgeomObject;    //as GeometryObject
                // The branch is chosen by the runtime class name, not by a type test.
                strgeomObjecttype = geomObject.GetType().Name;
                // Matches names containing Instance after the first character: GeometryInstance
                // gives index 8 and is walked, while a name beginning with Instance would give 0
                // and be skipped.
                if ( strgeomObjecttype.IndexOf("Instance") > 0 )
                {
                    currgeomObjectInstance = ( GeometryInstance ) geomObject;
                    // Recursion goes through GeomObjectFromGeomInstance and back into this method,
                    // so instances nested at any depth are walked before the loop moves on.
                    GeomObjectFromGeomInstance( geomObject );
                }
                else if ( strgeomObjecttype.IndexOf("Solid") == 0 )
                {
                    solid = null;
                    solid = ( Solid ) geomObject;
                    // Solids are stored in traversal order as found, with no check on faces or
                    // volume.
                    m_allSolids.Add( solid );
                }
            }
        }// end of a void PrimtivesFromGeomObject


        //----------------------------- GeomObjectFromGeomInstance -----------------------------
        private void
        GeomObjectFromGeomInstance(GeometryObject geomObject)
        {
            GeometryElement	    geomElem	    = null;
	        GeometryInstance    geomInstance	= null;

            geomElem        = null;
            geomInstance    = ( GeometryInstance ) geomObject;

            // SymbolGeometry is the symbol's geometry in the symbol's own coordinate system, and
            // this traversal applies no instance transform to it.
            geomElem    = geomInstance.SymbolGeometry;
            PrimtivesFromGeomObject( geomElem );

        }// end of a void GeomObjectFromGeomInstance(...)


                 
        //----------------------------- Planar faces from solid -----------------------------
        private void
	    FacesFromSolid(Solid solid)
        {
            // This shows HOW to access solid faces.
            Face currentFace;
            
            currentFace = null;
            // A face that is not a planar face, for example a cylinder side,
            // counts as curved; every planar face counts as planar.
            for (int i = 0; i < solid.Faces.Size; ++i)
	        {
                // Faces are read by index from 0 to Size - 1, so each face of the solid is visited
                // once.
                currentFace = solid.Faces[i];		
		        if (!(currentFace is PlanarFace))
		        {
			        m_curverdFaces.Add(currentFace);		
		        }
		        else
		        {
			        m_planarFaces.Add(currentFace);		
		        }	
            }
        }// end of a void FacesFromSolid(...)


        //----------------------------- Calculates middle point -----------------------------
        private XYZ
        MidPoint(XYZ pt0, XYZ pt1)
        {
            XYZ vec		= null;
	        XYZ midPoint= null;

            vec	    = new XYZ();
            // Half of the vector from pt0 to pt1 is added back to pt0: for pt0 (0,0,0) and pt1
            // (2,4,6) the half vector is (1,2,3), and so is the midpoint.
            vec     = pt1.Subtract ( pt0 );      
            vec     = vec.Divide ( 2 );    

            midPoint    = new XYZ();
            midPoint    = pt0.Add ( vec );        
            
            return ( midPoint );
        }// end of a XYZ MidPoint()


        //----------------------------- Divide 1 mesh triangle to 4 one ------------------------
        private List<MrvMeshTriangle>
        TriangleOneToFour(MrvMeshTriangle mrvMeshTriangle)
        {
            MrvMeshTriangle meshTriangle  = null;

            List<MrvMeshTriangle> allMeshTriangles  = null;
            allMeshTriangles        = new List<MrvMeshTriangle>();
                        
	        XYZ pt0                 = new XYZ();
            XYZ pt1                 = new XYZ();
            XYZ pt2                 = new XYZ();
            XYZ ptMid0              = new XYZ();
            XYZ ptMid1              = new XYZ();
            XYZ ptMid2              = new XYZ();

            pt0        = mrvMeshTriangle.GetVertex(0);            
            pt1        = mrvMeshTriangle.GetVertex(1);                   
            pt2        = mrvMeshTriangle.GetVertex(2);

            // The three edge midpoints split the triangle into four similar triangles, each with a
            // quarter of the original area.
            ptMid0  = MidPoint(pt0, pt1);
            ptMid1  = MidPoint(pt1, pt2); 
            ptMid2  = MidPoint(pt2, pt0); 

            // Corner triangles come first, one per original vertex in vertex order, and the centre
            // triangle comes last. For pt0 (0,0,0), pt1 (2,0,0) and pt2 (0,2,0) the midpoints are
            // (1,0,0), (1,1,0) and (0,1,0), and every piece keeps the original counter-clockwise
            // winding.
            meshTriangle    = new MrvMeshTriangle();            
            meshTriangle.SetVertex  ( 0, pt0  );
            meshTriangle.SetVertex  ( 1, ptMid0);            
            meshTriangle.SetVertex  ( 2, ptMid2);
            allMeshTriangles.Add    ( meshTriangle );

            meshTriangle    = new MrvMeshTriangle();            
            meshTriangle.SetVertex  ( 0, ptMid0 );
            meshTriangle.SetVertex  ( 1, pt1);            
            meshTriangle.SetVertex  ( 2, ptMid1);
            allMeshTriangles.Add    ( meshTriangle );

            meshTriangle    = new MrvMeshTriangle();            
            meshTriangle.SetVertex  ( 0, ptMid2);
            meshTriangle.SetVertex  ( 1, ptMid1);            
            meshTriangle.SetVertex  ( 2, pt2);
            allMeshTriangles.Add    ( meshTriangle );

            // The centre triangle uses only midpoints, ordered ptMid0, ptMid1, ptMid2, so its
            // winding matches the corner pieces.
            meshTriangle    = new MrvMeshTriangle();            
            meshTriangle.SetVertex  ( 0, ptMid0 );
            meshTriangle.SetVertex  ( 1, ptMid1);            
            meshTriangle.SetVertex  ( 2, ptMid2);
            allMeshTriangles.Add    ( meshTriangle );

            return ( allMeshTriangles );

        }// end of a List<MrvMeshTriangle> TriangleOneTo4()

        //----------------------------- returns 'point' in 'face' coordinates -----------------
        private XYZ 
        ProjectToFace(Face face, XYZ pt)
        {  
	        XYZ nullPt	= null;
	        XYZ projPt	= null;
	        IntersectionResult intersRes = null;

            // A copy of the input is made first, so every fallback path, including the exception
            // path, returns the original coordinates rather than null.
            nullPt  = new XYZ(pt.X, pt.Y, pt.Z);
            try
            {                  
                intersRes   = new IntersectionResult();
                // Project finds the closest point on the face, in model coordinates, together with
                // its distance from pt.
                intersRes   = face.Project(pt);

                if ( intersRes != null )
                {
                    if ( intersRes.XYZPoint != null )
                    {
                        double testDist  = 0.04;     //Revit API 9.1 face.Project
                        // Points farther away than 0.04 in internal length units are not snapped.
                        // For example, a point 0.03 away is replaced by its projection, while one
                        // 0.05 away comes back unchanged.
                        if ( intersRes.Distance < testDist )
                        {
                            projPt = intersRes.XYZPoint;
                            return ( projPt );
                        }
                        else
                        {
                            return ( nullPt );  //sometimes face.Project() can give wrong Z coordinate (API bug)                            
                        }
                    }
                    else
                    {
                        return ( nullPt );
                    }
                }
                else
                {
                    return ( nullPt );
                }
            }
            catch(Exception ex)
            {            
                // The exception goes only to the Revit journal, and the caller gets the unchanged
                // point with no signal that projection failed.
                m_application.WriteJournalComment("CElementToGmModel::ProjectToFace exception:\n" + ex.ToString(), false);
                return ( nullPt );
            }            

        }// End of a XYZ ProjectToFace(...)
    }//End of a class CElementToGmModel
}//end of a namespace Welvidor.RevitCommonUtils

namespace vc.cppcli.attributes.ba
{
    /// <summary>
    /// This attribute can be placed several times on an assembly. The constructor keeps no field,
    /// so no value can be read back from an instance.
    /// </summary>
    [AttributeUsage (AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute (string managedScope)
        {
        }
    }
}

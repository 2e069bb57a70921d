/*
 * QMDBase carries the placement, wall thickness, display settings and error state shared by the
 * geometry classes. These are written mostly through set-only properties and read back through
 * errCount, errInfo and geomErr. Unit converts millimetres to feet and returns pi, and Profile
 * builds circular and arc curves on a plane. QMDCylinder uses them to extrude a cylinder at the
 * base point along the normal, optionally cutting a coaxial void chosen by a type code, and
 * records failures in the error fields instead of throwing. Callers set the properties before
 * calling Cylinder; QMDArcCornerFace only stores a point list.
 */
using System;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitCommonUtils
{
	public partial class QMDBase
	{
		/// <summary>
		/// Raised by one for each Cylinder call that throws, and read through errCount.
		/// </summary>
		protected Int32 m_errCount;
		/// <summary>
		/// Messages are appended with +=, which treats the initial null as empty; each message ends
		/// in CRLF.
		/// </summary>
		protected String m_errorInfo;
		protected XYZ m_basePoint;
		protected XYZ m_normal;
		/// <summary>
		/// Used by Cylinder both to shrink the inner radius and to offset or shorten the void.
		/// </summary>
		protected double m_faceThickness;
		/// <summary>
		/// Set to 1 when Cylinder fails; nothing here sets it back to 0.
		/// </summary>
		private Int32 m_geomErr;
		protected String m_subCategoryName;
		protected Int32 m_red;
		protected Int32 m_green;
		protected Int32 m_blue;

        /// <summary>
        /// Sets the m_basePoint value
        /// </summary>
		public XYZ BasePoint	
        {   
			set { m_basePoint = value; }
		}
      
        /// <summary>
        /// Sets the m_normal value
        /// </summary>
		public XYZ Normal
        {
			set { m_normal = value; }
		}
       
        /// <summary>
        /// Sets the m_faceThickness value
        /// </summary>
		public double FaceThickness
        {
			set { m_faceThickness = value; }
		}

        /// <summary>
        /// Gets(Sets) m_geomErr
        /// </summary>
		public int geomErr
        {
			get { return m_geomErr; }
			set { m_geomErr = value; }
		}

        /// <summary>
        /// Sets the m_subCategoryName value
        /// </summary>
		public string subCategoryName
        {
			set { m_subCategoryName = value;}
		}

        /// <summary>
        /// Sets the m_red value
        /// </summary>
		public int red
        {   
            set { m_red = value; }
		}

        /// <summary>
        /// Sets the m_green value
        /// </summary>
		public int green
        {    
			set { m_green = value; }
		}

        /// <summary>
        /// Sets the m_blue value
        /// </summary>
		public int blue
        {
			set { m_blue = value; }
		}

        /// <summary>
        /// Gets the m_errCount value
        /// </summary>
        public int errCount
        {
            get { return m_errCount; }
        }

        /// <summary>
        /// Gets the m_errorInfo value
        /// </summary>
		public string  errInfo 
        {
            get { return m_errorInfo; }
        }
    }//End of a class QMDBase

    ///<summary>
    ///a short unit class
    ///</summary>
    public class Unit
    {
        /// <summary>
        /// Written only inside the PI getter.
        /// </summary>
        double pi;
        ///<summary>
        ///a function to convert mm to feet
        ///</summary>
        public double mmTofeet(double mm)
        {
            // One millimetre is 1/304.8 ft, so 304.8 mm converts to 1.0 ft.
            return (mm * 0.00328083989501312);                
       }

        public double PI
        {  
            get 
            { 
                // A fixed literal equal to Math.PI rounded to 14 decimals.
                pi = 3.14159265358979; 
                double rt;
                rt = pi;
                return rt; 
            }
        }
    }// End of a class Unit

    ///<summary>
    /// Class for Cylinder profile
    ///</summary>
    public class Profile
    {

        public CurveArray CircularProfile(Autodesk.Revit.ApplicationServices.Application m_revit,                                         
                                          Plane plane, 
                                          Double radius)
        {
	        CurveArray curveArray	= null;
	        
            curveArray  = new CurveArray();
            // One arc from 0 to 2π radians forms a closed circle of the given radius, centred on
            // the plane's origin, as the single loop of the profile.
            curveArray.Append(Arc.Create(plane, radius, 0, Math.PI * 2));
	        return ( curveArray );

        }//end of a CurveArray CircularProfile()

        public Arc ArcProfile(Autodesk.Revit.ApplicationServices.Application m_revit,                                       
                              Plane plane, 
                              double radius,  
                              double srartAngle, 
                              double endAngle)
        {
            Arc arc     = null;
            // Angles are in radians, measured in the plane from its X direction.
            arc         = Arc.Create(plane, radius, srartAngle, endAngle);
            return ( arc );
        }//end of a Arc ArcProfile
    }//End of a class profile

    ///<summary>
    /// Class for Cylinder
    ///</summary>
    public class QMDCylinder: QMDBase
    {
        /// <summary>
        /// Compared with mmTofeet results, so it is taken in feet.
        /// </summary>
        private double m_diameter;
        private double m_height;

        public double Diameter
        {
            set { m_diameter = value; }
        }

        public double Height
        { 
            set { m_height = value; }
        }

        public void Cylinder( Autodesk.Revit.ApplicationServices.Application m_revitApp, Document m_familyDocument, int type )
        {
            Autodesk.Revit.Creation.FamilyItemFactory familyCreate = null;
            Plane plane                         = null;
	        SketchPlane sketchPlane		        = null;        
	        CurveArrArray outerCurveArrArray    = null;        
	        CurveArrArray innerCurveArrArray    = null;        
            Profile profile		                = null;
            Extrusion extrusion                 = null;
            Extrusion voidExtrusion             = null;
            Element extrusionElement            = null;
            Element voidElement                 = null;
            CombinableElementArray combinableElements = null;
            Unit unit                           = null;

            //Create
            try
			{
                familyCreate = m_familyDocument.FamilyCreate;

                double voidStartOffset  = 0.0;
                double voidDepth        = 0.0;
                // Starts at 1, so a void is cut unless a type code below turns it off.
                int hasVoid             = 1;

                switch ( type )
                {
                    // Codes in this group set hasVoid to 0, so a solid cylinder without a void is
                    // built.
                    case 307:
                    case 305:
                    case 306:
                    case 51:
                    case 304:
                    case 49:
                    case 48:
                    case 50:
                        voidStartOffset = this.m_faceThickness;
                        voidDepth       = this.m_height - this.m_faceThickness;
                        hasVoid         = 0;
                        break;

                    // The void runs the full height from the base, giving an open tube; the
                    // default case does the same.
                    case 2:
                    case 1:
                    case 256:
                    case 3:
                    case 258:
                    case 257:
                    case 259:
                    case 0:
                        voidStartOffset = 0.0;
                        voidDepth       = this.m_height;
                        break;

                    // The void starts at the base and stops one thickness short. With height 0.5
                    // and thickness 0.05 it spans 0 to 0.45, leaving a closed far end.
                    case 32:
                    case 34:
                    case 33:
                    case 35:
                    case 290:
                    case 289:
                    case 291:
                    case 288:
                        voidStartOffset = 0.0;
                        voidDepth       = this.m_height - this.m_faceThickness;
                        break;

                    // The void starts one thickness in and runs the full height, so the near end
                    // stays closed. With thickness 0.05 and height 0.5 it spans 0.05 to 0.55.
                    case 16:
                    case 18:
                    case 17:
                    case 272:
                    case 19:
                    case 274:
                    case 273:
                    case 275:
                        voidStartOffset = this.m_faceThickness;
                        voidDepth       = this.m_height;
                        break;

                    default:
                        voidStartOffset = 0.0;
                        voidDepth       = this.m_height;
                        break;
                }

                plane			    = PlaneExtension.Create(m_normal, m_basePoint, m_familyDocument);                
                // Both extrusions share this sketch plane, so they are coaxial and extrude along
                // the normal.
                sketchPlane			= SketchPlane.Create(m_familyDocument, plane);
		
                outerCurveArrArray	= new CurveArrArray();
                innerCurveArrArray	= new CurveArrArray();
                profile				= new Profile();

                // Taken from the diameter before it is clamped: diameter 0.2 and thickness 0.02
                // give 0.08.
                double innerRadius  = m_diameter / 2.0 - m_faceThickness;

                unit                = new Unit();
                // About 0.00328 ft, the 1 mm floor for the sizes below.
                double minLength    = unit.mmTofeet(1.0);

                // Each size is raised to a minimum: diameter and inner radius to 1 mm, height and
                // void depth to 2 mm.
                if ( m_diameter < minLength )
                {
                    m_diameter = minLength;
                }
                if ( innerRadius < minLength )
                {
                    innerRadius = minLength;
                }
                // voidDepth was taken from m_height above, so raising m_height here does not
                // lengthen the void; voidDepth has its own limit below.
                if ( m_height < 2.0 * minLength )
                {
                    m_height = 2.0 * minLength;
                }
                if ( voidDepth < 2.0 * minLength )
                {
                    voidDepth = 2.0 * minLength;
                }

                outerCurveArrArray.Append(profile.CircularProfile(m_revitApp, plane, m_diameter / 2.0));
                if ( hasVoid > 0 )
                {
                    innerCurveArrArray.Append(profile.CircularProfile(m_revitApp, plane, innerRadius));
                }

                // true makes a solid form, extruded from the sketch plane by m_height.
                extrusion = familyCreate.NewExtrusion ( true, outerCurveArrArray, sketchPlane, m_height );

                if ( hasVoid > 0 )
                {
                    // false makes a void form; StartOffset then moves its start along the
                    // extrusion direction.
                    voidExtrusion = familyCreate.NewExtrusion ( false, innerCurveArrArray, sketchPlane, voidDepth );
                    voidExtrusion.StartOffset = voidStartOffset;

                    extrusionElement    = m_familyDocument.GetElement(extrusion.Id);
                    voidElement         = m_familyDocument.GetElement(voidExtrusion.Id);

                    combinableElements  = new CombinableElementArray();
                    combinableElements.Append((CombinableElement)extrusionElement);
                    combinableElements.Append((CombinableElement)voidElement);
                    // The solid and the void are joined into one geometry combination.
                    m_familyDocument.CombineElements(combinableElements);
                }//end of a if ( hasVoid > 0 )
            }
            catch ( System.Exception ex)
            {            
                // Failures are recorded, not rethrown, and anything created before the exception
                // stays in the family document.
                this.m_errCount    +=  1;
                this.geomErr	        =  1;
                this.m_errorInfo   +=  ( "QMDCylinder/Unexpected exceptions occur When Creating Cylinder : " + ex.ToString() + "\r\n" );
            }//End of a try/catch

		}// End of a public void Cylinder()
    }//End of a class QMDCylinder
  
    ///<summary>
    /// Class for Arc
    ///</summary>
    public class QMDArcCornerFace : QMDBase
    {
        /// <summary>
        /// Only stored through PointsArray.
        /// </summary>
        private List<XYZ> m_pointlist;

        /// <summary>
        /// Sets the m_pointlist
        /// </summary>
		public List<XYZ> PointsArray
        {
            set { m_pointlist = value; }
        }   
 
    }//End of a class QMDArcCornerFace
}//End of a namespace Welvidor.RevitCommonUtils

/*
 * Builds a round collar in a family document and joins it with a cylindrical void. The collar is a
 * ring extruded from the duct base point toward the plane base point. Its outer radius is half the
 * diameter and its inner radius is one face thickness smaller, and its depth is the back length. A
 * second, void extrusion is sketched on the plane given by Normal_Plane and BasePoint_Plane. The
 * two elements are then combined. Errors go to the inherited error fields.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitCommonUtils
{
    public class QMDCPCollar : QMDBase
    {
        #region "成员变量"
        double m_diameter;
        double m_backlength;
        XYZ m_basePoint_duct;
        XYZ m_basePoint_plane;
        XYZ m_normal_plane;
        #endregion

        #region "属性"
        public double Diameter
        {
            set { this.m_diameter = value; }
        }
        public double BackLength
        {
            set { this.m_backlength = value; }
        }
        public XYZ BasePoint_Duct
        {
            set { this.m_basePoint_duct = value; }
        }

        public XYZ BasePoint_Plane
        {
            set { this.m_basePoint_plane = value; }
        }

        public XYZ Normal_Plane
        {
            set { this.m_normal_plane = value; }
        }
        #endregion

        /// <summary>
        /// Create the Protect CPCollar
        /// </summary>
        /// <param name="m_revitApp">revit Application</param>
        /// <param name="m_familyDocument">revit Document</param>
        public void CPCollar(Autodesk.Revit.ApplicationServices.Application m_revitApp, Document m_familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory familyCreator = null;

            XYZ normal = null;
            Plane tubeplane = null;
            SketchPlane sp = null;
            CurveArrArray curveArrArray = null;
            CurveArrArray curveArrArray2 = null;
            Plane plane = null;
            SketchPlane sp2 = null;
            Exception myAx = null;
            Unit mm_Unit = null;
            double m_diameter2;
            double m_mm2ft = 0.0;
            CombinableElementArray extrusionSet;
            CombinableElement Cmcollor;
            CombinableElement CmTube;

            Profile myProfile = null;
            Extrusion collarExt = null;
            Extrusion tubeExt = null;
            Element collaelement;
            Element tubeelement;
            try
            {
                familyCreator = m_familyDocument.FamilyCreate;
                normal = new XYZ();
                // The extrusion direction is the unit vector from the duct base point to the plane
                // base point. If the two points coincide, the normalised vector has no usable
                // direction and plane creation can fail.
                normal = m_basePoint_plane.Subtract(m_basePoint_duct);
                normal = normal.Normalize();
                tubeplane = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(normal, m_basePoint_duct, m_familyDocument);
                sp = SketchPlane.Create(m_familyDocument, tubeplane);
                curveArrArray = new CurveArrArray();
                myProfile = new Profile();
                //计算1mm对应的afeet长度
                mm_Unit = new Unit();
                m_mm2ft = mm_Unit.mmTofeet(1.0);

                // The inner radius is taken from m_diameter before the clamp below changes it. For
                // example, a diameter of 0.5 with a thickness of 0.02 gives an inner radius of
                // 0.23.
                m_diameter2 = m_diameter / 2.0 - m_faceThickness;
                if (m_diameter < m_mm2ft)
                {
                    // The clamps write back to the fields, so a later call starts from the clamped
                    // values rather than the ones originally set.
                    this.m_diameter = m_mm2ft;
                }
                if (m_diameter2 < m_mm2ft)
                {
                    m_diameter2 = m_mm2ft;
                }
                if (this.m_backlength < 2.0 * m_mm2ft)
                {
                    this.m_backlength = 2.0 * m_mm2ft;
                }
                // The two concentric loops, outer then inner, make the extrusion a ring rather
                // than a full disk.
                curveArrArray.Append(myProfile.CircularProfile(m_revitApp, tubeplane, m_diameter / 2.0));
                curveArrArray.Append(myProfile.CircularProfile(m_revitApp, tubeplane, m_diameter2));
                collarExt = familyCreator.NewExtrusion(true, curveArrArray, sp, m_backlength);
                plane = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(m_normal_plane, m_basePoint_plane, m_familyDocument);
                sp2 = SketchPlane.Create(m_familyDocument, plane);
                curveArrArray2 = new CurveArrArray();
                myProfile = new Profile();
                // This circle's radius is m_backlength and not the diameter.
                curveArrArray2.Append(myProfile.CircularProfile(m_revitApp, plane, m_backlength));
                // The void extrusion has a depth of back length plus diameter, measured from its
                // own sketch plane.
                tubeExt = familyCreator.NewExtrusion(false, curveArrArray2, sp2, m_backlength + m_diameter);
                collaelement = m_familyDocument.GetElement(collarExt.Id);
                tubeelement = m_familyDocument.GetElement(tubeExt.Id);
                extrusionSet = new CombinableElementArray();
                Cmcollor = (CombinableElement)collaelement;
                CmTube = (CombinableElement)tubeelement;
                extrusionSet.Append(Cmcollor);
                extrusionSet.Append(CmTube);
                // Both extrusions are cast to CombinableElement first; if either cast fails, the
                // exception is caught and nothing is combined.
                m_familyDocument.CombineElements(extrusionSet);
            }
            catch (Exception ax)
            {
                myAx = ax;
                m_errCount++;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDCPCollor" + '/' + "Unexpected exceptions occur When Creating CPCollor : " + myAx.ToString() + "\r\n";
            }
        }
    }
}

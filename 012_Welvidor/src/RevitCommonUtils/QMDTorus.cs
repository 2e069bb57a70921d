/*
 * Builds a solid ring by sweeping a circle of radius Radius2 around a circular path of radius
 * Radius1. The path lies on a plane through the inherited base point, using the inherited normal.
 * The profile circle is drawn about the origin in the XY plane and wrapped into a sweep profile.
 * Both radii are clamped to a minimum size first. Failures are logged in the inherited error
 * fields.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitCommonUtils
{
    public class QMDTorus : QMDBase
    {
        #region "成员变量"
        double m_radius1;
        double m_radius2;
        double m_nonCentralDistance;
        #endregion
       

        #region "属性"
        public double Radius1
        {
            set { this.m_radius1 = value; }
        }

        public double Radius2
        {
            set { this.m_radius2 = value; }
        }

        #endregion

        /// <summary>
        /// 建圆环的模型
        /// </summary>
        /// <param name="m_revitApp">revit Application</param>
        /// <param name="m_familyDocument">revit Document</param>
        public void Trous(Autodesk.Revit.ApplicationServices.Application m_revitApp, Document m_familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory familyCreator = null;
            XYZ normal = null;
            Plane plnOri = null;
            CurveArrArray curveArrArray = null;
            CurveArray curveArray = null;
            CurveArray curveArray2 = null;
            Plane plane1 = null;
            SketchPlane profile = null;
            Arc m_arc3 = null;
            Arc m_arc4 = null;
            Unit mm_Unit = null;
            double mm2ft;
            Exception myAx = null;
            SweepProfile sweepProf = null;
            Sweep mySweep = null;

            Profile myCircularProfile = null;
            try
            {
                familyCreator = m_familyDocument.FamilyCreate;
                normal = new XYZ(0.0,0.0,1.0);
                // This fixed XY plane at the origin holds only the profile sketch; the sweep
                // places the profile onto the path.
                plnOri=Welvidor.RevitAPI.Geometry.PlaneExtension.Create(normal,XYZ.Zero,m_familyDocument);
                //创建平面
                plane1 = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(m_normal, m_basePoint, m_familyDocument);
                profile = Autodesk.Revit.DB.SketchPlane.Create(m_familyDocument, plane1);
                curveArrArray = new CurveArrArray();
                curveArray = new CurveArray();
                curveArray2 = new CurveArray();
                myCircularProfile = new Profile();
                mm_Unit = new Unit();
                mm2ft = mm_Unit.mmTofeet(1.0);
                // Each radius is raised to at least half of the converted 1 mm, and the raised
                // value stays in its field.
                if (m_radius1 < mm2ft / 2.0) m_radius1 = mm2ft / 2.0;
                if (m_radius2 < mm2ft / 2.0) m_radius2 = mm2ft / 2.0;
                // The profile circle is two half arcs joined at 0 and π, which makes one closed
                // loop.
                m_arc3 = Arc.Create(plnOri, m_radius2, 0.0, Math.PI);
                m_arc4 = Arc.Create(plnOri, m_radius2, Math.PI, 2.0 * Math.PI);
                curveArray.Append(m_arc3);
                curveArray.Append(m_arc4);
                curveArrArray.Append(curveArray);

                // The profile is created through the application's Create object and not through
                // the family factory.
                sweepProf = m_revitApp.Create.NewCurveLoopsProfile(curveArrArray);
                curveArray2.Append(Arc.Create(plane1, m_radius1, 0.0, Math.PI));
                curveArray2.Append(Arc.Create(plane1, m_radius1, Math.PI, 2.0 * Math.PI));
                // The path is also two half arcs. Index 0 with ProfilePlaneLocation.Start puts the
                // profile at the start of the first half arc. For example, radii of 2 and 0.25
                // give a ring from 1.75 to 2.25 from the path centre.
                mySweep = familyCreator.NewSweep(true, curveArray2, profile, sweepProf, 0, ProfilePlaneLocation.Start);
                 }
            catch (Exception ax)
            {
                myAx = ax;
                m_errCount++;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDTorus" + '/' + "Unexpected exceptions occur When Creating Torus : " + myAx.ToString() + "\r\n";
            }
        }
    }
}

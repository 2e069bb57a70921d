/*
 * Builds a flat round face, either a full disk or a ring, in a family document. The circles are
 * drawn on a plane through the inherited base point, using the inherited normal. The face is given
 * the inherited face thickness, centred on that plane. Failures are appended to the inherited
 * error fields.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitCommonUtils
{
    public class QMDCircularFace : QMDBase
    {
        #region "成员变量"
        private double m_radius1;
        private double m_radius2;
        #endregion

        #region "属性"
        public double Radius1
        {
            set { m_radius1 = value; }
        }

        public double Radius2
        {
            set { m_radius2 = value; }
        }
        #endregion

        /// <summary>
        /// 建Face圆形实体模型
        /// </summary>
        /// <param name="m_revitApp">revit Application</param>
        /// <param name="m_familyDocument">revit 文档</param>
        public void CircularFace(Autodesk.Revit.ApplicationServices.Application m_revitApp, Document m_familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory familyCreator = null;

            Plane pln = null;

            SketchPlane sp = null;

            CurveArrArray curveArrArray = null;
            Profile myProfile = null;

            double afeet = 0.0;

            Extrusion ext = null;
            Unit mm_Unit = null;
            Exception myAx = null;
            try
            {
                familyCreator = m_familyDocument.FamilyCreate;

                //创建平面
                pln = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(m_normal, m_basePoint, m_familyDocument);
                sp = SketchPlane.Create(m_familyDocument, pln);
                curveArrArray = new CurveArrArray();
                myProfile = new Profile();
                //计算1mm对应的afeet长度
                mm_Unit = new Unit();
                afeet = mm_Unit.mmTofeet(1.0);
                // The outer radius is raised to at least half of the converted 1 mm, so the face
                // is never smaller than about one millimetre across. The raised value stays in the
                // field.
                if (m_radius2 < afeet / 2.0)
                {
                    m_radius2 = afeet / 2.0;
                }
                // A positive m_radius1 adds a first loop that becomes a hole, turning the disk
                // into a ring. A zero or negative value leaves a full disk of radius m_radius2.
                if (m_radius1 > 0.0)
                {
                    curveArrArray.Append(myProfile.CircularProfile(m_revitApp, pln, m_radius1));
                }
                curveArrArray.Append(myProfile.CircularProfile(m_revitApp, pln, m_radius2));
                //拉伸模型的厚度0.01mm,模拟二维视图
                ext = familyCreator.NewExtrusion(true, curveArrArray, sp, 0.01);
                //修改偏移位置
                ext.StartOffset = -m_faceThickness / 2;
                // These offsets override the 0.01 depth passed at creation, so the body runs from
                // -t/2 to +t/2 about the sketch plane.
                ext.EndOffset = m_faceThickness / 2;
            }
            catch (Exception ax)
            {
                // The error is logged and swallowed, and the method returns normally.
                myAx = ax;
                m_errCount++;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDCircularFac" + '/' + "Unexpected exceptions occur When Creating CircularFac: " + myAx.ToString() + "\r\n";
            }
        }
    }
}

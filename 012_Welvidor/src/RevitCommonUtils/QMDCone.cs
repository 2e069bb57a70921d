/*
 * Builds a hollow truncated cone whose top can be shifted sideways. The base circle lies on a
 * plane through the inherited base point, using the inherited normal. The top circle lies on a
 * parallel plane that is one height along the normal and NonCentralDistance along the base plane's
 * X direction. A solid blend between the outer circles and a void blend between the inner circles,
 * which are one face thickness smaller, are then combined. Small sizes are clamped up to fixed
 * minimums first.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitCommonUtils
{
    public class QMDCone : QMDBase
    {
        #region "成员变量"
        private double m_diameter1;
        private double m_diameter2;
        private double m_height;
        private double m_nonCentralDistance;
        #endregion

        #region "属性"
        public double Diameter1
        {
            set { this.m_diameter1 = value; }
        }
        public double Diameter2
        {
            set { this.m_diameter2 = value; }
        }
        public double Height
        {
            set { this.m_height = value; }
        }

        public double NonCentralDistance
        {
            set { this.m_nonCentralDistance = value; }
        }
        #endregion

        /// <summary>
        /// 用于创建偏心圆锥的族实例模型
        /// </summary>
        /// <param name="m_revitApp">revit Application</param>
        /// <param name="m_familyDocument">revit Document</param>
        public void Cone(Autodesk.Revit.ApplicationServices.Application m_revitApp, Document m_familyDocument)
        {
            Autodesk.Revit.Creation.FamilyItemFactory familyCreator = null;
            Plane plane = null;

            XYZ m_Point2 = null;
            Plane plane2 = null;
            Arc arc = null;
            Arc arc2 = null;
            Arc arc3 = null;
            Arc arc4 = null;
            Arc arc5 = null;
            Arc arc6 = null;
            Arc arc7 = null;
            Arc arc8 = null;
            SketchPlane sp2 = null;
            CurveArray curveArray = null;
            CurveArray curveArray2 = null;
            Blend myBlend = null;
            Exception myAx = null;
            Unit mm_Unit = null;
            double m_mm2ft;
            CombinableElementArray blendSet;
            CombinableElement block1;
            CombinableElement block2;
            Element blendelement;
            Element blendelement1;
            try
            {
                familyCreator = m_familyDocument.FamilyCreate;
                plane = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(m_normal, m_basePoint, m_familyDocument);
                m_Point2 = new XYZ();
                m_Point2 = m_basePoint.Add(m_normal.Multiply(m_height));
                // The top centre is base + normal × height + XVec × offset. For example, with base
                // at the origin, normal (0,0,1), height 3 and offset 0.5 along XVec (1,0,0), the
                // top centre is (0.5,0,3). This point is computed before the height clamp below.
                m_Point2 = m_Point2.Add(plane.XVec.Multiply(m_nonCentralDistance));
                plane2 = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(m_normal, m_Point2, m_familyDocument);
                sp2 = SketchPlane.Create(m_familyDocument, plane);
                //计算0.8mm对应的afeet长度
                mm_Unit = new Unit();
                // The minimum diameter uses the converted 0.8 mm, and the minimum height is twice
                // that. Clamped values are written back to the fields.
                m_mm2ft = mm_Unit.mmTofeet(0.8);
                if (m_diameter1 < m_mm2ft)
                {
                    this.m_diameter1 = m_mm2ft;
                }
                if (m_diameter2 < m_mm2ft)
                {
                    this.m_diameter2 = m_mm2ft;
                }
                if (this.m_height < 2.0 * m_mm2ft)
                {
                    this.m_height = 2.0 * m_mm2ft;
                }
                curveArray2 = new CurveArray();
                curveArray = new CurveArray();
                // Each circle is built from two half arcs joined at angles 0 and π, so that
                // together they form one closed loop.
                arc = Arc.Create(plane2, m_diameter2 / 2.0, 0.0, Math.PI);
                arc2 = Arc.Create(plane2, m_diameter2 / 2.0, Math.PI, 2.0 * Math.PI);
                curveArray2.Append(arc);
                curveArray2.Append(arc2);
                arc3 = Arc.Create(plane, m_diameter1 / 2.0, 0.0, Math.PI);
                arc4 = Arc.Create(plane, m_diameter1 / 2.0, Math.PI, 2.0 * Math.PI);
                curveArray.Append(arc3);
                curveArray.Append(arc4);
                // The top profile is the diameter-2 circle on the offset plane, and the base
                // profile is the diameter-1 circle on the base plane.
                myBlend = familyCreator.NewBlend(true, curveArray2, curveArray, sp2);
                // TopOffset is set to +height when the normal has a positive Z. It is set to
                // -height only when the normal points straight down, for example (0,0,-1) with a
                // height of 2 gives -2. Any other normal, such as (1,0,0), leaves the offset as
                // created.
                if (m_normal.Z > 0.0)
                {
                    myBlend.TopOffset = m_height;
                }
                else if (m_normal.Z < 0.0 && m_normal.X == 0.0 && m_normal.Y == 0.0)
                {
                    myBlend.TopOffset = -m_height;
                }
                CurveArray curveArray3 = new CurveArray();
                CurveArray curveArray4 = new CurveArray();
                // The inner radii are the outer radii less the face thickness. For example, a
                // diameter of 1.0 with a thickness of 0.05 gives 0.45, so the wall is 0.05. Each
                // inner radius is floored at the converted 0.8 mm, the same value used for the
                // diameters.
                double m_radius1 = m_diameter1 / 2.0 - m_faceThickness;
                double m_radius2 = m_diameter2 / 2.0 - m_faceThickness;
                if (m_radius1 < m_mm2ft)
                {
                    m_radius1 = m_mm2ft;
                }
                if (m_radius2 < m_mm2ft)
                {
                    m_radius2 = m_mm2ft;
                }
                arc5 = Arc.Create(plane2, m_radius2, 0.0, Math.PI);
                arc6 = Arc.Create(plane2, m_radius2, Math.PI, 2.0 * Math.PI);
                curveArray3.Append(arc5);
                curveArray3.Append(arc6);
                arc7 = Arc.Create(plane, m_radius1, 0.0, Math.PI);
                arc8 = Arc.Create(plane, m_radius1, Math.PI, 2.0 * Math.PI);
                curveArray4.Append(arc7);
                curveArray4.Append(arc8);
                
                // The void blend repeats the solid's top and base layout and its offset rule, so
                // it cuts the inside along the same height.
                Blend myBlend2 = familyCreator.NewBlend(false, curveArray3, curveArray4, sp2);
                if (m_normal.Z > 0.0)
                {
                    myBlend2.TopOffset = m_height;
                }
                else if (m_normal.Z < 0.0 && m_normal.X == 0.0 && m_normal.Y == 0.0)
                {
                    myBlend2.TopOffset = -m_height;
                }
                blendelement = m_familyDocument.GetElement(myBlend.Id);
                blendelement1 = m_familyDocument.GetElement(myBlend2.Id);
                blendSet = new CombinableElementArray();
                block1 = (CombinableElement)blendelement;
                block2 = (CombinableElement)blendelement1;
                blendSet.Append(block1);
                blendSet.Append(block2);
                // Combining the solid and void blends into one element gives the hollow cone. A
                // failed cast or combine is caught below.
                m_familyDocument.CombineElements(blendSet);
            }
            catch (Exception ax)
            {
                myAx = ax;
                m_errCount++;
                geomErr = 1;
                m_errorInfo = m_errorInfo + "QMDCone" + '/' + "Unexpected exceptions occur When Creating  Cone : " + myAx.ToString() + "\r\n";
            }
        }

    }
}

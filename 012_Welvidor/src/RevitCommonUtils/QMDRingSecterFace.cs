/*
 * Holds the settings of a ring sector face: a radius, a width, an angle, and two arcs, inner and
 * outer. Each arc is given by its start point, end point, a point on it and its own normal. Every
 * value is written through a set-only property and has no getter, and the class declares no method
 * that builds geometry.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitCommonUtils
{
    public class QMDRingSecterFace : QMDBase
    {
        #region "成员变量"
        /// <summary>
        /// NormalIn and NormalOut are kept apart from the inherited m_normal, one per arc.
        /// </summary>
        private XYZ m_normalIn;
        private XYZ m_normalOut;
        private double m_radius1;
        private double m_angle;
        private double m_width;
        private XYZ m_startPointIn;
        private XYZ m_endPointIn;
        private XYZ m_pointOnArcIn;
        private XYZ m_startPointOut;
        private XYZ m_endPointOut;
        private XYZ m_pointOnArcOut;
        #endregion

        #region "属性"
        public double Radius1
        {
            set { this.m_radius1 = value; }
        }
        public double Width
        {
            set { this.m_width = value; }
        }

        public double Angle
        {
            set { this.m_angle = value; }
        }

        public XYZ StartPIn
        {
            set { this.m_startPointIn = value; }
        }

        public XYZ EndPIn
        {
            set { this.m_endPointIn = value; }
        }
        public XYZ PointOnArcIn
        {
            set { this.m_pointOnArcIn = value; }
        }

        public XYZ StartPOut
        {
            set { this.m_startPointOut = value; }
        }

        public XYZ EndPOut
        {
            set { this.m_endPointOut = value; }
        }
        public XYZ PointOnArcOut
        {
            set { this.m_pointOnArcOut = value; }
        }

        public XYZ NormalIn
        {
            set { this.m_normalIn = value; }
        }

        public XYZ NormalOut
        {
            set { this.m_normalOut = value; }
        }
        #endregion
    }
}

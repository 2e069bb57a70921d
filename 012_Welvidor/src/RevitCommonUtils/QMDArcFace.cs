/*
 * Holds the settings of an arc face: a radius, a height, an angle, and an arc given by its start
 * point, end point and a point on it. Each value is written through a set-only property and has no
 * getter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitCommonUtils
{
    public class QMDArcFace : QMDBase
    {
        #region "成员变量"
        private double m_radius1;
        private double m_angle;
        private double m_heigth;
        private XYZ m_startPoint;
        private XYZ m_endPoint;
        private XYZ m_pointOnArc;
        #endregion

        #region "属性"
        public double Radius1
        {
            set { this.m_radius1 = value; }
        }
        public double Heigth
        {
            set { this.m_heigth = value; }
        }
        public double Angle
        {
            set { this.m_angle = value; }
        }

        public XYZ StartP
        {
            set { this.m_startPoint = value; }
        }

        public XYZ EndP
        {
            set { this.m_endPoint = value; }
        }
        public XYZ PointOnArc
        {
            set { this.m_pointOnArc = value; }
        }
        #endregion
        #region "构造"
        /// <summary>
        /// The constructor does nothing, so the numbers stay zero and the points stay null until
        /// the setters are called.
        /// </summary>
        public QMDArcFace()
        {

        }
        #endregion
        #region "Method"
        #endregion

    }
}

/*
 * Holds one profile point: its coordinates, the dimension references attached to it, an integer
 * point type and an optional variable name. Curves read rfaPoint to build Revit geometry, and
 * CRfaLine reads rfaDimensions to find a shared reference.
 */
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    class CRfaProfilePoint
    {
        private int m_qmrPointTypeIntValue;
        private XYZ m_xyz;
        private List<CRfaReference> m_rfaReference;
        private string m_pointVariable;

        public CRfaProfilePoint(List<CRfaReference> dimentions, XYZ xyz, int qmrPointTypeIntValue,string pointVariable)
        {
            m_rfaReference = dimentions;
            m_xyz = xyz;
            m_qmrPointTypeIntValue = qmrPointTypeIntValue;
            m_pointVariable = pointVariable;
        }

        /// <summary>
        /// Leaves variableName null.
        /// </summary>
        public CRfaProfilePoint(List<CRfaReference> dimentions, XYZ xyz, int qmrPointTypeIntValue)
        {
            m_rfaReference = dimentions;
            m_xyz = xyz;
            m_qmrPointTypeIntValue = qmrPointTypeIntValue;
        }

        public XYZ rfaPoint { get { return m_xyz; } }

        public List<CRfaReference> rfaDimensions { get { return m_rfaReference; } }

        public string variableName { get { return m_pointVariable; } }

        public int cuveType { get { return m_qmrPointTypeIntValue; } }

        /// <summary>
        /// Returns a moved copy with the same references, type and variable; this point, and every
        /// curve that shares it, stays where it is.
        /// </summary>
        public CRfaProfilePoint getTranslatedPoint(XYZ moveVector)
        {
            // The reference list object itself is passed on, so the moved copy and this point
            // share one list.
            return new CRfaProfilePoint(m_rfaReference, m_xyz.Add(moveVector), m_qmrPointTypeIntValue, m_pointVariable);
        }
    }
}

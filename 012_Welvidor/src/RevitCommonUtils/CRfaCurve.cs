/*
 * Abstract base for profile curves that pairs a Revit Curve with optional end points, a reference
 * id and links to the curves at each end. Subclasses fill m_curve, and where they have ends
 * m_rfaEndPoints, in their constructors. The neighbour links and their indexes are plain storage
 * that callers set and read.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    abstract class CRfaCurve
    {
        /// <summary>
        /// Holds the start at index 0 and the end at index 1 when set; stays null for curves built
        /// without end points.
        /// </summary>
        protected List<CRfaProfilePoint> m_rfaEndPoints;
        protected Curve m_curve;
        /// <summary>
        /// Stays 0 when a subclass never assigns it.
        /// </summary>
        protected Int32 m_cuveRefId;
        protected CRfaCurve m_neighbourP0;
        protected CRfaCurve m_neighbourP1;
        protected int m_neighbourP0Index;
        protected int m_neighbourP1Index;
        protected int m_orderIndex;

        public abstract bool isCyclic
        {
			[return: MarshalAs(UnmanagedType.U1)]
            get;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool isEqual(Curve line);

        public abstract CRfaCurve getOppositeCurve();

        public abstract CRfaCurve getTranslatedCurve(XYZ moveVector);

        public CRfaProfilePoint getEndPoint(int index)
        {
            CRfaProfilePoint point;
            // A null list gives null for any index. Otherwise an index other than 0 or 1 throws
            // from the List indexer.
            if (m_rfaEndPoints != null)
            {
                point = m_rfaEndPoints[index];
            }
            else
            {
                point = null;
            }
            return point;
        }

        public virtual Curve rfaCurve { get { return m_curve; } }

        public virtual int getReferenceId()
        {
            return m_cuveRefId;
        }

        public CRfaCurve neighbourP0
        {
            set { m_neighbourP0 = value; }
            get { return m_neighbourP0; }
        }

        public CRfaCurve neighbourP1
        {
            set { m_neighbourP1 = value; }
            get { return m_neighbourP1; }
        }

        public int neighbourP0Index
        {
            set { m_neighbourP0Index = value; }
            get { return m_neighbourP0Index; }
        }

        public int neighbourP1Index
        {
            set { m_neighbourP1Index = value; }
            get { return m_neighbourP1Index; }
        }
    }
}

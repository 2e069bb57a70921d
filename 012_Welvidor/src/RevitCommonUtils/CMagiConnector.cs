using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
	/// <summary>
	/// Connector data holder: type, a location in spherical form (R, theta, phi), a direction as
	/// two angles, an origin/direction/normal vector form, a type code and up to three dimensions.
	/// </summary>
	public class CMagiConnector
	{
		//+++++++++++ private ++++++++++++
		private short m_conTypeID;
		/// <summary>
		/// Angle and length units are not converted here and are stored as given.
		/// </summary>
		private double m_concLocR;
		private double m_concLocTheta;
		private double m_concLocPhi;
		private double m_concDirTheta;
		private double m_concDirPhi;
		private XYZ m_origin;
		private XYZ m_direction;
		private XYZ m_normal;
		private Int32 m_concTypeCode;
		private double m_dim1;
		private double m_dim2;
		private double m_dim3;

		public short ConTypeID  //Gets(Sets) m_conTypeID
		{ 
            get { return m_conTypeID; }
			set { m_conTypeID = value; }
		}// end of a Get(Set) m_conTypeID

		public double ConLocR //GetSet m_concLocR
		{ 
            get { return m_concLocR; }
			set { m_concLocR = value; }
		}//end of a Get(Set) m_concLocR

		public double ConcLocTheta  //GetSet
		{ 
            get { return m_concLocTheta; }
			set { m_concLocTheta = value; }
		}//end of a Get(Set) m_concLocTheta

		public double ConcLocPhi //GetSet 
		{ 
            get { return m_concLocPhi; }
			set { m_concLocPhi = value; }
		}//end of a Get(Set) m_concLocPhi

		public double ConcDirTheta //GetSet 
		{ 
            get { return m_concDirTheta; }
			set { m_concDirTheta = value; }
		}//end of a Get(Set) m_concDirTheta

		public double ConcDirPhi //GetSet 
		{ 
            get { return m_concDirPhi; }
			set { m_concDirPhi = value; }
		}//end of a Get(Set) m_concDirPhi

		public XYZ Origin//Gets(Sets) Origin
		{ 
            get { return m_origin; }
			set { m_origin = value; }
		}//end of a Gets(Sets) Origin

		public XYZ Direction //Gets(Sets) Direction
		{ 
            get { return m_direction; }
			set { m_direction = value; }
		}//end of a Gets(Sets) Direction

		//----- Gets(Sets) Normal ---
		public XYZ Normal
		{ 
            get { return m_normal; }
			set { m_normal = value; }
		}//end of a Gets(Sets) Normal 

		//----- Gets(Sets) Int32 ConcTypeCode ---
		public Int32 ConcTypeCode
		{ 
            get { return m_concTypeCode; }
			set { m_concTypeCode = value; }
		}//end of a Gets(Sets) Int32 ConcTypeCode

		//----- Gets(Sets) double Dim1 ---
		public double Dim1
		{ 
            get { return m_dim1; }
			set { m_dim1 = value; }
		}//end of a Gets(Sets) double Dim1

		//----- Gets(Sets) double Dim2 ---
		public double Dim2
		{ 
            get { return m_dim2; }
			set { m_dim2 = value; }
		}//end of a Gets(Sets) double Dim2

		//----- Gets(Sets) double Dim3 ---
		public double Dim3
		{ 
            get { return m_dim3; }
			set { m_dim3 = value; }
		}//end of a Gets(Sets) double Dim3

	}// end of a CMagiConnector
}//end of a namespace

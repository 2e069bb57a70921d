/*
 * Holds the family document, a raw pointer into the unmanaged model and a rectangle-center flag,
 * for the profile conversion in the rest of this partial class. The two-argument constructor is
 * the same as passing false for ignoreRectangleCenter.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
	partial class CQmdToRfaProfile
	{
		private Autodesk.Revit.DB.Document m_familyDoc;

		private unsafe CQmodelRfa* m_qmdRfaMdl;

		private bool m_ignoreRectangleCenter;

		public unsafe CQmdToRfaProfile(Autodesk.Revit.DB.Document familyDoc,
																	 CQmodelRfa* qmdRfaMdl,
																	 [MarshalAs(UnmanagedType.U1)] bool ignoreRectangleCenter)
		{
			m_familyDoc = familyDoc;
			m_qmdRfaMdl = qmdRfaMdl;
			m_ignoreRectangleCenter = ignoreRectangleCenter;
		}

		public unsafe CQmdToRfaProfile(Autodesk.Revit.DB.Document familyDoc,
																	 CQmodelRfa* qmdRfaMdl)
		{
			m_familyDoc = familyDoc;
			m_qmdRfaMdl = qmdRfaMdl;
			m_ignoreRectangleCenter = false;
		}
	}
}

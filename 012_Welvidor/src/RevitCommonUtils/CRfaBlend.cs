/*
 * Wraps a blend solid. The base CRfaSolid constructor does the shared setup from the unmanaged
 * solid: material id, view and plane lookups, the constraints manager and the submodel flag. This
 * constructor then keeps the rotating coordinate system id and gives the blend its own profile
 * converter with the rectangle-center flag off. The top and bottom profile sketches are read-only
 * here and stay null until assigned.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Creation;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;

namespace Welvidor.RevitCommonUtils
{
	class CRfaBlend : CRfaSolid
	{
		private CRfaSketch m_topProfile;
		private CRfaSketch m_bottomProfile;
		private int m_rotating_CsId;

		public unsafe CRfaBlend(Autodesk.Revit.DB.Document familyDoc, CQmodelRfa* qmdRfaMdl, CQmrSolid* sd, int rotating_CsId)
			: base(familyDoc, qmdRfaMdl, sd, rotating_CsId)
		{
			m_rotating_CsId = rotating_CsId;
			m_qmdToRfaProfile = new CQmdToRfaProfile(familyDoc, qmdRfaMdl);
		}

		public CRfaSketch topProfile
		{
			get
			{
				CRfaSketch ret = m_topProfile;

				return ret;
			}
		}
		public CRfaSketch bottomProfile
		{
			get
			{
				CRfaSketch ret = m_bottomProfile;

				return ret;
			}
		}
	}
}

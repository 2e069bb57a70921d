/*
 * Wraps a sweep solid on top of CRfaSolid, which does the shared setup from the unmanaged solid.
 * This constructor keeps the rotating coordinate system id and adds a profile converter with the
 * rectangle-center flag off. The path sketch and profile sketch are exposed read-only and are null
 * until assigned.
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
	class CRfaSweep : CRfaSolid
	{
		private CRfaSketch m_profilePath;
		private int m_rotating_CsId;
		private CRfaSketch m_profile;

		public unsafe CRfaSweep(Autodesk.Revit.DB.Document familyDoc, CQmodelRfa* qmdRfaMdl, CQmrSolid* sd, int rotating_CsId)
			: base(familyDoc, qmdRfaMdl, sd, rotating_CsId)
		{
			m_rotating_CsId = rotating_CsId;
			m_qmdToRfaProfile = new CQmdToRfaProfile(familyDoc, qmdRfaMdl);
		}

		public CRfaSketch profilePath
		{
			get
			{
				CRfaSketch ret = m_profilePath;

				return ret;
			}
		}

		public CRfaSketch profile
		{
			get
			{
				CRfaSketch ret = m_profile;

				return ret;
			}
		}
	}
}

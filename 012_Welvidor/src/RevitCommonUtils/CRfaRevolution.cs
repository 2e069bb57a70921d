/*
 * Wraps a revolution solid on top of CRfaSolid, which does the shared setup from the unmanaged
 * solid. This constructor only adds a profile converter with the rectangle-center flag off; unlike
 * the other solid types, it keeps no copy of the rotating coordinate system id. The axis model
 * line and the profile sketch are read-only and stay null until assigned.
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
	class CRfaRevolution : CRfaSolid
	{
		private Autodesk.Revit.DB.ModelLine m_axis;
		private CRfaLine m_axisRfaLine;
		CRfaSketch m_profile;

		public unsafe CRfaRevolution(Autodesk.Revit.DB.Document familyDoc, 
														 CQmodelRfa* qmdRfaMdl, CQmrSolid* sd, int rotating_CsId)
			: base(familyDoc, qmdRfaMdl, sd, rotating_CsId)
		{
			m_qmdToRfaProfile = new CQmdToRfaProfile(familyDoc, qmdRfaMdl);
		}

		public Autodesk.Revit.DB.ModelLine axis
		{
			get
			{
				Autodesk.Revit.DB.ModelLine ret = m_axis;

				return ret;
			}
		}

		public CRfaSketch profile
		{
			get
			{
				CRfaSketch ret = this.m_profile;

				return ret;
			}
		}
	}
}

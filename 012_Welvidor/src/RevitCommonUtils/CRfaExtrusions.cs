/*
 * Wraps an extrusion solid. CRfaSolid's constructor does the shared setup from the unmanaged
 * solid, and this class adds a profile converter with the rectangle-center flag off and keeps the
 * rotating coordinate system id. The height parameter definition and profile sketch are exposed
 * read-only.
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
	class CRfaExtrusions : CRfaSolid
	{
		/// <summary>
		/// Family parameter definition read through height; it is null until assigned.
		/// </summary>
		private CFamilyParamDef m_heightParam;
		private int m_rotating_CsId;
		private CRfaSketch m_profile;

		public unsafe CRfaExtrusions(Autodesk.Revit.DB.Document familyDoc, CQmodelRfa* qmdRfaMdl, 
																 CQmrSolid* sd, int rotating_CsId)
			: base(familyDoc, qmdRfaMdl, sd, rotating_CsId)
		{
			m_qmdToRfaProfile = new CQmdToRfaProfile(familyDoc, qmdRfaMdl);
			m_rotating_CsId = rotating_CsId;
		}

		public CFamilyParamDef height
		{
			get
			{
				CFamilyParamDef ret = m_heightParam;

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

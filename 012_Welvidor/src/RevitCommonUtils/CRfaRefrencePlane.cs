/*
 * Finds reference planes in the family document by name. The constructor scans the OST_CLines
 * category once and caches the planes named for the front/back center, the left/right center and
 * the XY plane. getRefrencePlane repeats the scan for any other name. Lookups fail soft: a missing
 * plane or an exception is logged through StaticUtils.traceError and yields null.
 */
using System;
using System.Collections.Generic;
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
	class CRfaRefrencePlane
	{
		private Autodesk.Revit.DB.ReferencePlane m_LR_refPlane;
		private Autodesk.Revit.DB.ReferencePlane m_FB_refPlane;

		private Autodesk.Revit.DB.ReferencePlane m_XY_refPlane;

		private Autodesk.Revit.DB.Document m_familyDoc;
		private static string frontBackNameString = "Center (Front/Back)";
		private static string leftRightNameString = "Center (Left/Right)";
		/// <summary>
		/// Public, unlike the two center names, so other code can look up the same plane. All three
		/// names are compared exactly, case included, against ReferencePlane.Name.
		/// </summary>
		public static string xyPlaneNameString = "XYPLANE";

		public CRfaRefrencePlane(Autodesk.Revit.DB.Document familyDoc)
		{
			m_familyDoc = familyDoc;

			getRefrencePlanes();
		}

		public Autodesk.Revit.DB.ReferencePlane frontBack
		{
			get
			{
				Autodesk.Revit.DB.ReferencePlane ret = m_FB_refPlane;

				return ret;
			}
		}

		public Autodesk.Revit.DB.ReferencePlane xyPlane
		{
			get
			{
				Autodesk.Revit.DB.ReferencePlane ret = m_XY_refPlane;

				return ret;
			}
		}

		public Autodesk.Revit.DB.ReferencePlane leftRight
		{
			get
			{
				Autodesk.Revit.DB.ReferencePlane ret = m_LR_refPlane;

				return ret;
			}
		}

		/// <summary>
		/// Returns the first plane whose name equals refPlaneName; if names repeat, the first plane
		/// the collector yields wins. Each call scans the document again, so planes created after
		/// construction can be found here. If no plane matches, for example a family with no plane
		/// named XYPLANE, the miss is logged and null is returned.
		/// </summary>
		public Autodesk.Revit.DB.ReferencePlane getRefrencePlane(string refPlaneName)
		{
			Autodesk.Revit.DB.ReferencePlane ret, currRefPlane = null;
			System.Exception e = null;
			List<Autodesk.Revit.DB.Element> planes = null;

			try
			{
				planes = CQmdToRfaUtils.getElements(m_familyDoc, BuiltInCategory.OST_CLines, typeof(Autodesk.Revit.DB.ReferencePlane));
				foreach (Autodesk.Revit.DB.ReferencePlane plane in planes)
				{
					currRefPlane = plane;
					if (currRefPlane.Name == refPlaneName)
					{
						return currRefPlane;
					}
				}
				StaticUtils.traceError(m_familyDoc.Application, "Can't find reference plane: " + refPlaneName);
				ret = null;
			}
			catch (Exception ex)
			{
				e = ex;
				StaticUtils.traceError(m_familyDoc.Application, "CRfaRefrencePlane::getRefrencePlane exception: " + e.Message);
				ret = null;
			}

			return ret;
		}

		/// <summary>
		/// Runs only from the constructor, so the cached fields do not see planes added later. Any
		/// of the three fields stays null when no plane carries its name. With duplicate names the
		/// last match wins, because the loop does not stop early.
		/// </summary>
		private void getRefrencePlanes()
		{
			Autodesk.Revit.DB.ReferencePlane refPlane = null;
			System.Exception e = null;
			List<Autodesk.Revit.DB.Element> refPlaneList = null;

			try
			{
				refPlaneList = CQmdToRfaUtils.getElements(m_familyDoc, BuiltInCategory.OST_CLines, typeof(Autodesk.Revit.DB.ReferencePlane));
				foreach(Autodesk.Revit.DB.ReferencePlane rp in refPlaneList)
				{
					refPlane = rp;
					if (refPlane.Name == frontBackNameString)
					{
						m_FB_refPlane = refPlane;
					}
					else if (refPlane.Name == leftRightNameString)
					{
						m_LR_refPlane = refPlane;
					}
					else if (refPlane.Name == xyPlaneNameString)
					{
						m_XY_refPlane = refPlane;
					}
				}
			}
			catch (Exception ex)
			{
				e = ex;
				// An exception partway through leaves the fields already found set and the rest
				// null.
				StaticUtils.traceError(m_familyDoc.Application, "CRfaRefrencePlane::getRefrencePlanes exception: " + e.Message);
			}
		}
	}
}

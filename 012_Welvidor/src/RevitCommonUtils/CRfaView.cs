/*
 * Maps geometry to the family's views. The constructor calls getViews, and the four properties and
 * the normal-based getView read the plan, front, left and 3D view fields. Other overloads pick a
 * view by sketch plane, by exact name or by a reference plane's orientation. Failures are logged
 * through StaticUtils.traceError and yield null.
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
	partial class CRfaView
	{
		private Autodesk.Revit.DB.View m_refLevlVw;
		private Autodesk.Revit.DB.View m_leftVw;
		private Autodesk.Revit.DB.View m_frontVw;
		private Autodesk.Revit.DB.View m_3dVw;
		private Autodesk.Revit.DB.Document m_familyDoc;

		public CRfaView(Autodesk.Revit.DB.Document familyDoc)
		{
			m_familyDoc = familyDoc;

			getViews();
		}

		public Autodesk.Revit.DB.View frontView
		{
			get
			{
				Autodesk.Revit.DB.View ret = m_frontVw;

				return ret;
			}
		}

		public Autodesk.Revit.DB.View planView
		{
			get
			{
				Autodesk.Revit.DB.View ret = m_refLevlVw;

				return ret;
			}
		}

		public Autodesk.Revit.DB.View leftView
		{
			get
			{
				Autodesk.Revit.DB.View ret = m_leftVw;

				return ret;
			}
		}

		public Autodesk.Revit.DB.View view3D
		{
			get
			{
				Autodesk.Revit.DB.View ret = m_3dVw;

				return ret;
			}
		}

		/// <summary>
		/// Picks the view for the sketch plane's normal, then sets that plane as the view's sketch
		/// plane inside a SubTransaction. The caller must therefore already have a transaction open
		/// on the document. When no view is found, nothing is changed and null is returned.
		/// </summary>
		public Autodesk.Revit.DB.View getView(Autodesk.Revit.DB.SketchPlane sketchPlane)
		{
			Autodesk.Revit.DB.SubTransaction subTrans = null;
			Autodesk.Revit.DB.View ret = null;
			System.Exception e = null;

			try
			{
				using (subTrans = new Autodesk.Revit.DB.SubTransaction(m_familyDoc))
				{
					ret = this.getView(sketchPlane.GetPlane().Normal);
					if (ret != null)
					{
						subTrans.Start();
						ret.SketchPlane = sketchPlane;
						subTrans.Commit();
					}
					else
					{
						ret = null;
					}
				}
			}
			catch (Exception ex)
			{
				e = ex;
				StaticUtils.traceError(m_familyDoc.Application, "CRfaView::getView exception: " + e.Message);
				ret = null;
			}

			return ret;
		}

		public Autodesk.Revit.DB.View getView(Autodesk.Revit.DB.XYZ viewNormal)
		{
			Autodesk.Revit.DB.View ret;
			System.Exception e = null;

			try
			{
				// A normal parallel to an axis has a near-zero cross product with it, whichever
				// way it points. For example, (0,0,-1) × Z has length 0, giving the plan view; a Y
				// normal gives the front view and an X normal the left view. A tilted normal such
				// as (0.707,0.707,0) matches none of the three and gets the 3D view.
				if (viewNormal.CrossProduct(Autodesk.Revit.DB.XYZ.BasisZ).GetLength() < 0.00001)
				{
					ret = m_refLevlVw;
				}
				else if (viewNormal.CrossProduct(Autodesk.Revit.DB.XYZ.BasisY).GetLength() < 0.00001)
				{
					ret = m_frontVw;
				}
				else if (viewNormal.CrossProduct(Autodesk.Revit.DB.XYZ.BasisX).GetLength() < 0.00001)
				{
					ret = m_leftVw;
				}
				else
				{
					ret = m_3dVw;
				}
			}
			catch (Exception ex)
			{
				e = ex;
				StaticUtils.traceError(m_familyDoc.Application, "CRfaView::getView exception: " + e.Message);
				ret = null;
			}

			return ret;
		}

		/// <summary>
		/// Scans every element in the OST_Views category and returns the first whose Name equals
		/// viewName exactly. If none matches, it returns null.
		/// </summary>
		public Autodesk.Revit.DB.View getView(string viewName)
		{
			Autodesk.Revit.DB.View ret = null;
			System.Exception e = null;
			List<Autodesk.Revit.DB.Element> viewArray = null;

			try
			{
				ret = null;
				viewArray = new List<Autodesk.Revit.DB.Element>(CQmdToRfaUtils.getElements(m_familyDoc, BuiltInCategory.OST_Views));
				foreach (Autodesk.Revit.DB.View view in viewArray)
				{
					ret = view;
					if (ret.Name == viewName)
					{
						return ret;
					}
				}
				ret = null;
			}
			catch (Exception ex)
			{
				e = ex;
				StaticUtils.traceError(m_familyDoc.Application, "CRfaView::getView exception: " + e.Message);
				ret = null;
			}

			return ret;
		}

		/// <summary>
		/// Chooses a view from the plane's orientation. A normal with no Z part, meaning a vertical
		/// plane, gets the plan view; otherwise a Direction with no Y part gets the front view, and
		/// anything else gets the left view. For example, Normal (1,0,0) has Z = 0, so that plane
		/// gets the plan view.
		/// </summary>
		public Autodesk.Revit.DB.View getPerpendicularCutPlaneView(Autodesk.Revit.DB.ReferencePlane referencePlane)
		{
			Autodesk.Revit.DB.View ret;

			if (System.Math.Abs(referencePlane.Normal.Z) < 0.000001)
			{
				ret = this.getView(Autodesk.Revit.DB.XYZ.BasisZ);
			}
			else if (System.Math.Abs(referencePlane.Direction.Y) < 0.000001)
			{
				ret = this.getView(Autodesk.Revit.DB.XYZ.BasisY);
			}
			else
			{
				ret = this.getView(Autodesk.Revit.DB.XYZ.BasisX);
			}

			return ret;
		}
	}
}

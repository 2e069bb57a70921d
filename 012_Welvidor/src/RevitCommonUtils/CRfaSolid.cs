/*
 * Base class for the family solid wrappers. The constructor stores the document and the unmanaged
 * model and solid pointers, reads the solid's material id, and builds a view lookup, a reference
 * plane lookup and a constraints manager. It also decides whether the model counts as a submodel
 * and picks subcategories. Derived classes override create, addConstrains and
 * setSubcategoryToElement; the base versions only return false. The visibility methods act on
 * m_solidElement, so they are useful only once that holds the created Revit element.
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
	partial class CRfaSolid
	{
		protected Autodesk.Revit.DB.Document m_familyDoc;
		protected Autodesk.Revit.Creation.FamilyItemFactory m_familyCreator;
		protected unsafe CQmodelRfa* m_qmdRfaMdl;
		protected unsafe CQmrSolid* m_sd;
		protected CQmdToRfaProfile m_qmdToRfaProfile;
		protected CQmdToRfaConstrainsManager m_ConsMgr;
		protected Autodesk.Revit.DB.Element m_solidElement;
		private bool isVoid_field;
		private int qmdId_field;
		private Autodesk.Revit.DB.Category subCategory_field;
		protected string m_visibleParam;
		private int qmdMaterialId_field;
		private bool isSubModel_field;

		/// <summary>
		/// Order matters here. isSubModel must be computed before it is copied into m_ConsMgr. The
		/// CRfaView and CRfaRefrencePlane built here each scan the document once, so they reflect
		/// the family as it stands at this point.
		/// </summary>
		public unsafe CRfaSolid(Autodesk.Revit.DB.Document familyDoc, 
															CQmodelRfa* qmdRfaMdl,
															CQmrSolid* sd, int rotating_CsId)
		{
			CRfaView view = null;
			CRfaRefrencePlane referencePlane = null;

			m_familyDoc = familyDoc;
			m_familyCreator = m_familyDoc.FamilyCreate;
			m_qmdRfaMdl = qmdRfaMdl;
			m_sd = sd;

			qmdMaterialId = Module1.goi(m_sd);

			view = new CRfaView(familyDoc);
			referencePlane = new CRfaRefrencePlane(familyDoc);

			m_ConsMgr = new CQmdToRfaConstrainsManager(familyDoc, view, referencePlane, rotating_CsId);

			// A submodel needs both the local model type and a positive Module1.gpw value. For
			// example, a local model whose gpw value is 0 is not a submodel.
			if (Module1.ggr(qmdRfaMdl) == MODEL_TYPE.EC_MDL_TYPE_LCL && Module1.gpw(qmdRfaMdl) > 0)
			{
				isSubModel = true;
			}
			else
			{
				isSubModel = false;
			}

			m_ConsMgr.isSubModel = this.isSubModel;

			// Only when Module1.gok is true does the solid get a visibility parameter name and a
			// subcategory chosen by that existence parameter. Otherwise m_visibleParam stays null,
			// and mappedVisibleParam later returns false.
			if (Module1.gok(m_sd))
			{
				m_visibleParam = new string(Module1.gol(m_sd));
				getSubcategory(CSubCategoryDefintionMethod.BY_QMD_EXISTENCE_PARAM, new string(Module1.gol(m_sd)));				
			}

			// The LOD subcategory lookup runs for every local model, whether or not it is a
			// submodel.
			if(Module1.ggr(qmdRfaMdl) == MODEL_TYPE.EC_MDL_TYPE_LCL)
			{
				getLODSubcategory();
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool create()
		{
			bool ret = false;

			return ret;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool addConstrains()
		{
			bool ret = false;

			return ret;
		}

		/// <summary>
		/// Writes the element's built-in GEOM_VISIBILITY_PARAM. Returns false when there is no
		/// element yet; otherwise it returns whatever Parameter.Set reports.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool setVisibility(int visibility)
		{
			bool ret;
			Autodesk.Revit.DB.Parameter visibleParam = null;

			if (m_solidElement != null)
			{
				visibleParam = m_solidElement.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.GEOM_VISIBILITY_PARAM);
				ret = visibleParam.Set(visibility);
			}
			else
			{
				ret = false;
			}

			return ret;
		}
		/// <summary>
		/// Associates the element's IS_VISIBLE_PARAM with the family parameter named by
		/// m_visibleParam, so that parameter drives visibility. Returns true only when the name is
		/// set, both parameters exist and the family parameter is Yes/No; any other type leaves
		/// them unlinked. ret starts true and each branch ANDs in its outcome.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool mappedVisibleParam()
		{
			bool ret = true;
			Autodesk.Revit.DB.FamilyParameter visibleParam = null;
			Autodesk.Revit.DB.Parameter solidVisibleParam = null;

			ret = true;
			if (m_visibleParam != null)
			{
				visibleParam = m_familyDoc.FamilyManager.get_Parameter(m_visibleParam);
				solidVisibleParam = m_solidElement.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.IS_VISIBLE_PARAM);
				if (visibleParam != null && solidVisibleParam != null)
				{
					if (visibleParam.Definition.ParameterType == Autodesk.Revit.DB.ParameterType.YesNo)
					{
						m_familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(solidVisibleParam, visibleParam);
						ret = ret && true;
					}
					else
					{
						ret = ret && false;
					}
				}
				else
				{
					ret = ret && false;
				}
			}
			else
			{
				ret = ret && false;
			}
			
			return ret;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual bool setSubcategoryToElement()
		{
			bool ret = false;

			return ret;
		}

		public Autodesk.Revit.DB.Element solidElement
		{
			get
			{
				Autodesk.Revit.DB.Element ret = m_solidElement;

				return ret;
			}
		}

		public bool isVoid
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				bool ret = isVoid_field;

				return ret;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				isVoid_field = value;
			}
		}
		public int qmdId
		{
			get
			{
				int ret = qmdId_field;

				return ret;
			}
			set
			{
				qmdId_field = value;
			}
		}

		public Autodesk.Revit.DB.Category subCategory
		{
			get
			{
				Autodesk.Revit.DB.Category ret = subCategory_field;

				return ret;
			}
			set
			{
				subCategory_field = value;
			}
		}

		public int qmdMaterialId
		{
			get
			{
				int ret = qmdMaterialId_field;

				return ret;
			}
			set
			{
				qmdMaterialId_field = value;
			}
		}

		public bool isSubModel
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				bool ret = isSubModel_field;

				return ret;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				isSubModel_field = value;
			}
		}
	}
}

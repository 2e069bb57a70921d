/*
 * Builds and edits Revit family documents. It nests an operating-area RFA into a host family and
 * gives it generated parameters, adds arrow instances to the front and left views, and places
 * annotation, detail or generic-model symbols into a family document. The constructors store the
 * application, project, template folder and native data pointers in instance fields. Most of the
 * work is done by static helpers that act only on the documents passed in. placeOprTo3DRFA calls
 * changeWorkPlaneParameter, getHostedElement and one of the two parameter-list builders. The
 * pointer overload of placeSymbolTo3DRFA loads or duplicates a symbol family and then delegates to
 * the FamilySymbol overload. Dispose resets the shared ribbon-visibility flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using Transform = Autodesk.Revit.DB.Transform;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitAPI.FamilyDocument;

namespace Welvidor.RevitCommonUtils
{
	public partial class CFamilyCreator : IDisposable
	{
		/// <summary>
		/// Detail-model and data-removal switches; every constructor resets all three to false, so
		/// callers set them after construction.
		/// </summary>
		public bool generateHighDetailModels { get; set; }
		public bool generateLowDetailModels { get; set; }
		public bool removeQpdData { get; set; }
		/// <summary>
		/// Static, so the value is shared by all CFamilyCreator instances, and each constructor
		/// resets it to false for every instance, including ones created earlier.
		/// </summary>
		public static bool isRevitTypeCatalogUsed { get; set; }

		#region constructor

		/// <summary>
		/// Overload without a project: m_project keeps its default null, and m_qb, m_productFamily
		/// and m_productFamilies are set to null explicitly.
		/// </summary>
		public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, string templateFolder)
		{
			m_app = application;

			m_templateFolder	    = templateFolder;

			m_qb					= null;
			m_productFamily			= null;
			m_productFamilies		= null;

			// The window handle is read once, at construction, so it refers to whichever window is
			// active at that moment.
			m_hwnd					= Win32.GetActiveWindow();

			// Default version string; the appVersionNumber property can overwrite it afterwards.
			m_appVersionNumber		= "2022.1";

			generateHighDetailModels= false;
			generateLowDetailModels = false;
			removeQpdData			= false;

			isRevitTypeCatalogUsed = false;
			m_revitTypeCatalogContents = null;

		    // Every constructor sets this static loader flag to false, and Dispose sets it to
		    // false again through restoreRibbonVisibility.
		    FamilyDocumentLoader.IsFamilyEditorUIRibbonsVisibleAtProject = false;
        }
		/// <summary>
		/// Stores the native qb pointer as given; nothing in this class frees it, so the pointed-to
		/// data must stay valid while this object uses it.
		/// </summary>
		public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, Document	project, string templateFolder, CQbase* qb, bool isPartiallyQbData)
		{
			m_app = application;

			m_project		    = project;

			m_templateFolder    = templateFolder;

			m_qb				= qb;
			m_productFamily		= null;

			m_hwnd				= Win32.GetActiveWindow();

			// Only this overload takes the partial-data flag from the caller; the other project
			// overloads set it to false.
			m_isPartiallyQbData	= isPartiallyQbData;
			m_appVersionNumber  = "2022.1";

            generateHighDetailModels= false;
			generateLowDetailModels = false;
			removeQpdData			= false;


			isRevitTypeCatalogUsed = false;
			m_revitTypeCatalogContents = null;

            FamilyDocumentLoader.IsFamilyEditorUIRibbonsVisibleAtProject = false;

        }
		/// <summary>
		/// Project overload without native data: m_qb is not assigned here, so it keeps the field
		/// default of null.
		/// </summary>
		public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, Document	project, string templateFolder)
		{
			m_app = application;

			m_project		    = project;
			m_templateFolder    = templateFolder;
		    
			m_productFamily		= null;

			m_hwnd				= Win32.GetActiveWindow();

			m_isPartiallyQbData	= false;

			m_appVersionNumber	= "2022.1";

            generateHighDetailModels= false;
			generateLowDetailModels = false;
			removeQpdData			= false;

			isRevitTypeCatalogUsed = false;
			m_revitTypeCatalogContents = null;

            FamilyDocumentLoader.IsFamilyEditorUIRibbonsVisibleAtProject = false;

        }

        /// <summary>
        /// Same as the project-only overload, but also stores the native qb pointer, again without
        /// taking ownership of it.
        /// </summary>
        public unsafe CFamilyCreator(Autodesk.Revit.ApplicationServices.Application application, Document project, string templateFolder, CQbase* qb)
		{
			m_app = application;

			m_project		    = project;

			m_templateFolder    = templateFolder;

			m_qb				= qb;
			m_productFamily		= null;

			m_hwnd				= Win32.GetActiveWindow();

			m_isPartiallyQbData	= false;

			m_appVersionNumber	= "2022.1";

            generateHighDetailModels= false;
			generateLowDetailModels = false;
			removeQpdData			= false;

			isRevitTypeCatalogUsed = false;
			m_revitTypeCatalogContents = null;

            FamilyDocumentLoader.IsFamilyEditorUIRibbonsVisibleAtProject = false;


        }
		#endregion

		/// <summary>
		/// Called from Dispose(true); it writes the same false value the constructors write.
		/// </summary>
		private void restoreRibbonVisibility()
		{
			FamilyDocumentLoader.IsFamilyEditorUIRibbonsVisibleAtProject = false;
		}

		/// <summary>
		/// Creates the family rfa-file(s) and loads to host project.
		/// </summary>
		/// <param name="productFamily"></param>
		/// <param name="projDocTr"></param>
		/// <returns></returns>
		public FamilySymbol CreateFamily(CProductFamily productFamily, Transaction projDocTr)
		{
			// The full overload takes the dictionary by ref, so a local is needed; anything the
			// callee writes back into it is discarded.
			System.Collections.IDictionary dummyCollection = null;
			dummyCollection = null;
			return CreateFamily(productFamily, projDocTr, ref dummyCollection);
		}
		/// <summary>
		/// Returns a fixed integer for every caller.
		/// </summary>
		public static int familyConversionFormat()
		{
			return 2;
		}

		/// <summary>
		/// Returns a fixed application code string.
		/// </summary>
		public static string excludeAppCode()
		{
			return "MRV211";
		}
		/// <summary>
		/// Read/write access to the version string that each constructor initialises to "2022.1".
		/// </summary>
		public string appVersionNumber
		{
			get
			{
				return m_appVersionNumber;
			}
			set
			{
				m_appVersionNumber = value;
			}
		}

		/// <summary>
		/// Picks sprinkler operating-area data for OST_Sprinklers and electrical data for any other
		/// category. It loads the matching RFA into the host family, places and wires an instance,
		/// and adds area parameters. It returns familyDocHost unchanged when there is no area data
		/// or no file. It returns null after closing the host without saving when the load throws,
		/// so the caller must not use the document in that case.
		/// </summary>
		public static unsafe Document placeOprTo3DRFA(Document familyDocHost, CProductImportedContentInfoSet importedContentInfoSetIn, string rfaFolderPath, short hostType
												, BuiltInCategory cat)
		{
			COperatingAreaInfo oprContentinfo = null;
			if (cat == BuiltInCategory.OST_Sprinklers)
				oprContentinfo = importedContentInfoSetIn.importedContentInfo(ImportedContentType.SprinklerOperationArea) as COperatingAreaInfo;
			else
				oprContentinfo = importedContentInfoSetIn.importedContentInfo(ImportedContentType.ElectricalOperationArea) as COperatingAreaInfo;


			if (oprContentinfo == null || oprContentinfo.operatingAreaMMDeg == null)
				return familyDocHost;
			// Plain string concatenation, so rfaFolderPath must already end with a path separator;
			// for example, "D:\\rfa\\" + "a.rfa" gives "D:\\rfa\\a.rfa".
			string  rfaFilePath = rfaFolderPath + oprContentinfo.injectedFilename;
			if (System.IO.File.Exists(rfaFilePath) == false)
				return familyDocHost;
			short m_oprType						= oprContentinfo.operatingAreaMMDeg.shapeType;
			CFloatArray* m_oprRadius			= oprContentinfo.operatingAreaMMDeg.oprRadius_mm;
			CFloatArray* m_oprAngle				= oprContentinfo.operatingAreaMMDeg.oprAngle_deg;
			List<CFamilyParamDef>	familyParamDefs = null;

			// Load, placement and parameter creation all happen in this single transaction; it is
			// rolled back only when loading the family throws.
			using (Transaction	familyDocTr = new Transaction(familyDocHost, "nestRFAs"))
			{
				familyDocTr.Start();
				Autodesk.Revit.DB.XYZ placementPoint = new Autodesk.Revit.DB.XYZ(0.0, 0.0, 0.006561679790026247);
				Autodesk.Revit.DB.Family family_3D = null;

				try
				{
					// The load options object is disposed only on the success path, right after
					// LoadFamily returns.
					AutomaticFamilyLoadOptions loadOptions = new AutomaticFamilyLoadOptions();
					familyDocHost.LoadFamily(rfaFilePath, loadOptions, out family_3D);
					IDisposable disposableOpts = loadOptions as IDisposable;
					if (disposableOpts != null)
						disposableOpts.Dispose();
				}
				catch (Exception ex)
				{
					// Roll back before closing: the host document is then closed without saving,
					// and null tells the caller it is gone.
					familyDocTr.RollBack();
					familyDocHost.Application.WriteJournalComment("CFamilyCreator/Load generic to family doc\n" + ex.ToString(), false);
					familyDocHost.Close(false);
					return null;
				}
				if (family_3D != null)
				{
					Autodesk.Revit.DB.FamilySymbol symbol = null;
					// Each non-null type overwrites the previous one, so with several types the
					// last one enumerated is used; with none, symbol stays null.
					foreach (Autodesk.Revit.DB.FamilySymbol fSymbol in FamilyExtension.Symbols(family_3D))
					{
						if (fSymbol != null)
							symbol = fSymbol;
					}
					FamilyInstance family3DInstance = null;

					// Any hostType other than 200 is placed freely at placementPoint; 200 takes
					// the work-plane path below.
					if (hostType != 200)
						family3DInstance = familyDocHost.NewFamilyInstance(placementPoint, symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
					else
					{
						// The nested family is switched to work-plane based and
						// not-always-vertical first. It is then hosted on the sketch plane
						// recorded in the host's SketchPlaneIDs parameter, which is kept because
						// isDelete is false.
						changeWorkPlaneParameter(ref family_3D);
						Element ownerSketchPlane = CFamilyCreator.getHostedElement(familyDocHost, false);
	                    family3DInstance = familyDocHost.NewFamilyInstance(placementPoint, symbol, ownerSketchPlane, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
	                    // Vertical axis through the origin (0,0,0)→(0,0,2); the instance is turned
	                    // by π/2, i.e. 90° about Z.
	                    Autodesk.Revit.DB.Line axis = Autodesk.Revit.DB.Line.CreateBound(XYZ.Zero, XYZ.Zero.Add(XYZ.BasisZ.Multiply(2.0)));
						ElementTransformUtils.RotateElement(familyDocHost, family3DInstance.Id, axis, Math.PI / 2.0);
					}

					if (family3DInstance != null)
					{
					    Autodesk.Revit.DB.FamilyParameter operationParameter;
	                    // A shared family parameter is added to the host, and the nested
	                    // instance's visibility is bound to it, so one host parameter toggles the
	                    // operating area on and off.
	                    CSharedParamId oprParamId = CSharedParamId.ShowUnboundedOperationArea;
						using (CParameterManager pmgr = new CParameterManager(familyDocHost))
						{
							// The host family's own category is passed as the binding category for
							// the shared parameter.
							BuiltInCategory categId = (BuiltInCategory)familyDocHost.OwnerFamily.FamilyCategory.Id.IntegerValue;
							operationParameter = pmgr.addSharedFamilyParameter(oprParamId, categId, -1);
							Parameter rfaVisible_Parameter = family3DInstance.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM);
							familyDocHost.FamilyManager.AssociateElementParameterToFamilyParameter(rfaVisible_Parameter, operationParameter);
						}
					
					}

				    familyParamDefs = new List<CFamilyParamDef>();
	                List<CSharedParamDef> sharedParamDefs = new List<CSharedParamDef>();
	                // Sprinklers get shape-specific family and shared parameters; other categories
	                // get the full type/instance/formula set from addOPRParams.
	                if (cat == BuiltInCategory.OST_Sprinklers)
	                    addSprinklerOPRParams(m_oprType, m_oprRadius, m_oprAngle, cat, familyDocHost.Application, ref familyParamDefs, ref sharedParamDefs);
	                else
	                    addOPRParams(m_oprType, m_oprRadius, m_oprAngle, cat, ref familyParamDefs);

	               
	                // Parameters are added only when a nested type was found; otherwise the
	                // transaction still commits with just the placement changes.
	                if (symbol != null)
	                {
	                    using (CParameterManager pmgr = new CParameterManager(familyDocHost))
	                    {
	                        foreach (CFamilyParamDef fpDef in familyParamDefs)
	                            pmgr.addFamilyParameter(fpDef, symbol);
	                        if (sharedParamDefs.Count > 0)
	                        {
	                            pmgr.addSharedFamilyParameters(sharedParamDefs, true);
	                            foreach (CSharedParamDef pDef in sharedParamDefs)
	                            {
	                                // Each shared parameter is looked up by GUID after creation,
	                                // receives its category default, and is linked to the nested
	                                // type's parameter named in associateParm, e.g. "Width" or
	                                // "Height" from addSprinklerOPRParams.
	                                Guid guid = pDef.guid;
	                                Autodesk.Revit.DB.FamilyParameter fParameter = familyDocHost.FamilyManager.get_Parameter(guid);
	                                if (fParameter != null)
	                                    familyDocHost.FamilyManager.Set(fParameter, pDef.categoryBinding(cat).defaultValueDouble);
	                                if(fParameter != null && pDef.associateParm != null)
	                                {
	                                    Autodesk.Revit.DB.Parameter p1 = symbol.LookupParameter(pDef.associateParm.name);

	                                    if (p1 != null && fParameter != null)
	                                        familyDocHost.FamilyManager.AssociateElementParameterToFamilyParameter(p1, fParameter);
	                                }
	                            }
	                        }

	                    }
	                }
	            }

				// Reached both when the family loaded and when LoadFamily returned no family; in
				// both cases the host is returned open.
				familyDocTr.Commit();
				return familyDocHost;
			}
		}

		/// <summary>
		/// Convenience overload that forwards null as the second argument.
		/// </summary>
		public bool setSymbolParameters(Autodesk.Revit.DB.FamilySymbol symbol)
		{
			return setSymbolParameters(symbol, null);
		}
		/// <summary>
		/// Sets FAMILY_WORK_PLANE_BASED to 1 and FAMILY_ALWAYS_VERTICAL to 0 on the family element.
		/// It returns true if at least one of them exists and was set. Both changes are document
		/// edits, so the caller must have a transaction open.
		/// </summary>
		public static bool changeWorkPlaneParameter(ref Autodesk.Revit.DB.Family family)
		{
			bool changed = false;
			Autodesk.Revit.DB.Parameter hostedWPUsageParameter  = null;
			Autodesk.Revit.DB.Parameter layoutRuleParameter		= null;

			if (family.FamilyCategory.Name != null)
			{
                hostedWPUsageParameter = family.get_Parameter(BuiltInParameter.FAMILY_WORK_PLANE_BASED);
				
				if (hostedWPUsageParameter != null)
				{
					hostedWPUsageParameter.Set(1);
					changed = true;
				}
                layoutRuleParameter = family.get_Parameter(BuiltInParameter.FAMILY_ALWAYS_VERTICAL);
				if(layoutRuleParameter != null)
				{
					layoutRuleParameter.Set(0);
					changed = true;
				}

			}

			
			return changed;
		}
		/// <summary>
		/// Finds the sketch plane whose Id string and UniqueId both match the "SketchPlaneIDs" text
		/// parameter of the current family type. For example, a value "345;U7" matches the plane
		/// with Id "345" and UniqueId "U7". It returns null when nothing matches.
		/// </summary>
		public static Element getHostedElement(Document _familyDoc, bool isDelete)
		{
			Element retval = null;

			ElementClassFilter filter = new ElementClassFilter(typeof(SketchPlane));
			FilteredElementCollector collector = new FilteredElementCollector(_familyDoc);
			collector.WherePasses(filter);
			IList<Element> planes = collector.ToElements();

			string idString = "";
			string uniqueIdString = "";

			Autodesk.Revit.DB.FamilyParameter fp = _familyDoc.FamilyManager.get_Parameter("SketchPlaneIDs");

			if (fp != null)
			{
				// The value is split on ';', and only the first two parts are used: element id,
				// then unique id.
				string idRef = _familyDoc.FamilyManager.CurrentType.AsString(fp);
                char[] delimiters = {';'};
				string[] parts = idRef.Split(delimiters);
			
				idString = parts[0];
				uniqueIdString = parts[1];

				// After removal, later calls on this document can no longer resolve the plane, so
				// delete only on the last lookup.
				if (isDelete)
					_familyDoc.FamilyManager.RemoveParameter(fp);
			}
			
			foreach (Element e in planes)
			{
				string eIdString = e.Id.ToString();
			    string euniqueIdString = e.UniqueId;
				// Both identifiers must match; the first plane that matches ends the search.
				if (eIdString == idString && euniqueIdString == uniqueIdString)
				{
					retval = e;
					break;
				}
			}

			return retval;
		}

		/// <summary>
		/// Places twoDFamilySymbol in the front and left views of familyDocument and sets its
		/// graphics, offset and angle. It links dX to "H_ARR_Ins" and visibility to "AirArrow_C".
		/// It starts no transaction of its own, so the caller must have one open. It returns false
		/// for null inputs or a missing view, and true otherwise, even if an instance could not be
		/// created.
		/// </summary>
		public static bool addCenterArrowsFor3rdPartyRFA(Document familyDocument, Autodesk.Revit.DB.FamilySymbol twoDFamilySymbol)
		{
			if (twoDFamilySymbol == null || familyDocument == null)
				return false;

			Autodesk.Revit.DB.FamilyInstance arrowInstance = null;
			List<Element> viewElements = ElementIter.Elements(familyDocument, BuiltInCategory.OST_Views);
			CRfaView rfaView = new CRfaView(familyDocument);
			List<Autodesk.Revit.DB.View> views = new List<Autodesk.Revit.DB.View>();
			if (rfaView.frontView == null || rfaView.leftView == null)
				return false;

			views.Add(rfaView.frontView);
			views.Add(rfaView.leftView);

			Autodesk.Revit.DB.XYZ insertionPoint = new Autodesk.Revit.DB.XYZ(0.0, 0.0, 0.0);
			Autodesk.Revit.DB.Parameter visibilityGraphicsParameter = null;
			Autodesk.Revit.DB.Parameter dXParameter = null;
			Autodesk.Revit.DB.Parameter visibleParameter = null;
			Autodesk.Revit.DB.FamilyParameter arrowInsertParameter = familyDocument.FamilyManager.get_Parameter("H_ARR_Ins");
			Autodesk.Revit.DB.FamilyParameter arrowVisibleParameter = familyDocument.FamilyManager.get_Parameter("AirArrow_C");

			// Exactly two passes: views[0] is the front view and views[1] is the left view.
			for (int i = 0; i < 2; i++)
			{
				if (views[i].SketchPlane == null)
				{
					Autodesk.Revit.DB.XYZ planeNormal = null;
					// A near-zero cross product means the view direction is parallel to that axis.
					// For example, a direction of (0,-1,0) crossed with BasisY is zero, so the
					// normal is BasisY.
					if (views[i].ViewDirection.CrossProduct(XYZ.BasisX).GetLength() < 0.00001)
						planeNormal = XYZ.BasisX;
					else if (views[i].ViewDirection.CrossProduct(XYZ.BasisY).GetLength() < 0.00001)
						planeNormal = XYZ.BasisY;

					Autodesk.Revit.DB.Plane viewPlane = Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(planeNormal, views[i].Origin);
					SketchPlane viewSketchPlane = SketchPlane.Create(familyDocument, viewPlane);
					// The sketch plane created here is assigned to the view, so later calls reuse
					// it instead of creating another.
					views[i].SketchPlane = viewSketchPlane;
				}

				// Every instance is placed at the origin on the view's sketch plane; a null result
				// skips the settings for that view only.
				arrowInstance = familyDocument.NewFamilyInstance(insertionPoint, twoDFamilySymbol, views[i].SketchPlane, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
				if (arrowInstance == null)
					continue;

				visibilityGraphicsParameter = arrowInstance.get_Parameter(BuiltInParameter.GEOM_VISIBILITY_PARAM);
				// Writes a fixed integer code to the instance's visibility-graphics parameter.
				if (visibilityGraphicsParameter != null)
					visibilityGraphicsParameter.Set(24638);

				dXParameter = arrowInstance.LookupParameter("dX");
				using (CElementParameters elementParams = new CElementParameters(arrowInstance))
				{
					Autodesk.Revit.DB.XYZ offsetPoint = new Autodesk.Revit.DB.XYZ(0.0, 0.0, 0.01);
					// Distance from the origin to (0,0,0.01) is 0.01, which is above the lower
					// bound below, so the clamp keeps 0.01 for this input.
					double offset = XYZ.Zero.DistanceTo(offsetPoint);
					if (offset < 0.006561679790026247)
						offset = 0.006561679790026247;
					elementParams.setValue<double>("dX", offset);
					// Regeneration comes before reading HandOrientation, so the angle below is
					// measured on the updated instance.
					familyDocument.Regenerate();

					// AngleTo gives an unsigned angle in [0, π]; values under the threshold get π
					// added, so a hand orientation along X (π/2) becomes 3π/2.
					double angle2D = XYZ.BasisZ.Negate().AngleTo(arrowInstance.HandOrientation);
					if (angle2D < 3.1101767270538954)
						angle2D = angle2D + Math.PI;
					elementParams.setValue<double>("ang2D", angle2D);

					// Links are made only when the host family already defines the target
					// parameters; otherwise the instance keeps its own values.
					if (dXParameter != null && arrowInsertParameter != null)
						familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(dXParameter, arrowInsertParameter);

					visibleParameter = arrowInstance.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM);
					if (visibleParameter != null && arrowVisibleParameter != null)
						familyDocument.FamilyManager.AssociateElementParameterToFamilyParameter(visibleParameter, arrowVisibleParameter);
				}
			}

			return true;
		}

        #region RFA creation and placement helpers
		/// <summary>
		/// Places familySymbol into rfa3DDoc in its own transaction, so no other transaction may be
		/// open on that document. Annotation and detail symbols must also pass
		/// StaticUtils.isValidViewForInstance for the view. The instance is returned through
		/// symbolInstance and may be rotated toward symbolDirection.
		/// </summary>
		public static bool placeSymbolTo3DRFA(ref Autodesk.Revit.DB.Document rfa3DDoc, Autodesk.Revit.DB.FamilySymbol familySymbol, Autodesk.Revit.DB.XYZ symbolOrigin, Autodesk.Revit.DB.XYZ symbolDirection, ref Autodesk.Revit.DB.FamilyInstance symbolInstance, Autodesk.Revit.DB.View view)
		{
			
			if (view == null || view.SketchPlane == null)
				return false;

			if ((familySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericAnnotation || familySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DetailComponents) && view != null)
			{
				if (StaticUtils.isValidViewForInstance(view, (BuiltInCategory)familySymbol.Category.Id.IntegerValue) == false)
					return false;

				
			}

			using (Transaction rfaPlaceTr = new Transaction(rfa3DDoc, "place2DInstance"))
			{
				rfaPlaceTr.Start();

				AnnotationSymbolType annotationType = null;
				// Detail components go on the view's sketch plane, generic annotations into the
				// view itself, and generic models at a free point; any other category returns
				// false, and the uncommitted transaction is rolled back when the using block
				// disposes it.
				switch (familySymbol.Category.Id.IntegerValue)
				{
					case (int)BuiltInCategory.OST_DetailComponents:
						symbolInstance = rfa3DDoc.NewFamilyInstance(symbolOrigin, familySymbol, view.SketchPlane, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
						break;
					case (int)BuiltInCategory.OST_GenericAnnotation:
						annotationType = (AnnotationSymbolType)familySymbol;
						symbolInstance = rfa3DDoc.NewFamilyInstance(symbolOrigin, annotationType, view);

						break;
					case (int)BuiltInCategory.OST_GenericModel:

						symbolInstance = rfa3DDoc.NewFamilyInstance(symbolOrigin, familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);

						break;
					default:
						return false;
					
				}
				// If the sketch-plane normal is parallel to Z, the instance is rotated about a
				// vertical line through symbolOrigin by the unsigned angle from X to
				// symbolDirection; for example, a direction of (0,1,0) gives π/2.
				if (view.SketchPlane.GetPlane().Normal.CrossProduct(XYZ.BasisZ).GetLength() < 0.00001)
				{
					double angle = XYZ.BasisX.AngleTo(symbolDirection);

					if (angle != 0)
						ElementTransformUtils.RotateElement(rfa3DDoc, symbolInstance.Id, Autodesk.Revit.DB.Line.CreateBound(symbolOrigin, symbolOrigin.Add(XYZ.BasisZ.Multiply(1.0))), angle);


				}
				else if (view.SketchPlane.GetPlane().Normal.CrossProduct(XYZ.BasisY).GetLength() < 0.00001)
				{
					double angle = XYZ.BasisX.AngleTo(symbolDirection);

					if (angle != 0)
						ElementTransformUtils.RotateElement(rfa3DDoc, symbolInstance.Id, Autodesk.Revit.DB.Line.CreateBound(symbolOrigin, symbolOrigin.Add(XYZ.BasisY.Multiply(1.0))), angle);

				}



				rfaPlaceTr.Commit();
				return true;
			}
		}


		/// <summary>
		/// Only the managed path does work, and it only resets the ribbon-visibility flag; there
		/// are no unmanaged resources released here.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				restoreRibbonVisibility();
			}
		}


		/// <summary>
		/// Resolves the native symbol to a family in rfa3DDoc. If no family carries the symbol id,
		/// it creates one with CSymbolParser and loads it. If one exists, it duplicates that
		/// family's type with "_2nd" appended. The resulting type is then placed through the
		/// FamilySymbol overload. It returns false with a message box when loading fails or the
		/// family does not have exactly one type.
		/// </summary>
		public static unsafe bool placeSymbolTo3DRFA(ref Autodesk.Revit.DB.Document rfa3DDoc, CMcSymbolModel* mcsSymbol, string mrvContentFolder, Autodesk.Revit.DB.XYZ symbolOrigin, Autodesk.Revit.DB.XYZ symbolDirection, ref Autodesk.Revit.DB.FamilyInstance symbolInstance, Autodesk.Revit.DB.View view)			
		{
			string familyContentFolder = mrvContentFolder;
			// For example, "C:\\Content" becomes "C:\\Content\\FamilyTemplates", while any path
			// already containing "FamilyTemplates" is used as given.
			if (mrvContentFolder.IndexOf("FamilyTemplates") < 0)
				familyContentFolder += "\\FamilyTemplates";

			Welvidor.SymbolUtils.CSymbolParser symbolParser = new Welvidor.SymbolUtils.CSymbolParser(rfa3DDoc.Application, Welvidor.SymbolUtils.symbolTemplateType.Annotation, 50, familyContentFolder);

			Autodesk.Revit.DB.Family symbolFamily = null;
			bool is2ndInstance = false;
			// The symbol id read from the native model is both the lookup key and the name given
			// to the family and its first type.
			string symbolID = new string(CNativeUtils.symbolId(mcsSymbol));

			symbolFamily = CElementIter.findFamily(rfa3DDoc, symbolID);
			Document symbolInstanceCreatorFamilyDocument = null;
			if (symbolFamily == null)
			{
				// We are first going to create an instance of this symbol family into rfa3DDoc
				// because this family symbol does not exist in rfa.
				symbolInstanceCreatorFamilyDocument = symbolParser.createSymbol(mcsSymbol);
			}
			else
				is2ndInstance = true;
			// The transaction is committed straight after starting, so LoadFamily runs with no
			// transaction open on rfa3DDoc. It is then restarted for the rename.
			AutomaticFamilyLoadOptions opts = new AutomaticFamilyLoadOptions();
			using (Transaction rfaInjectTr = new Transaction(rfa3DDoc, "place2D"))
			{
				rfaInjectTr.Start();

				try
				{
					rfaInjectTr.Commit();

					// INSERT THE FAMILY TO RFA
					if (symbolFamily == null)
					{
						symbolFamily = symbolInstanceCreatorFamilyDocument.LoadFamily(rfa3DDoc, opts);
						// The temporary symbol document is closed without saving once its family
						// has been loaded into rfa3DDoc.
						symbolInstanceCreatorFamilyDocument.Close(false);
					}
					rfaInjectTr.Start();
					symbolFamily.Name = symbolID;

					IDisposable disposableObj = opts as IDisposable;
					if (disposableObj != null)
						disposableObj.Dispose();
				}
				catch (Exception ex)
				{
					// On failure the options are disposed, the error is traced and shown, and the
					// transaction is rolled back only if it was restarted before the exception.
					IDisposable disposableObj = opts as IDisposable;
					if (disposableObj != null)
						disposableObj.Dispose();

					StaticUtils.traceError(rfa3DDoc.Application, "CFamilyCreator/Load 2D family: " + '\n' + ex.ToString());
					MessageBox.Show("Error: loading 2D file.", "BelviLix Notice:", MessageBoxButtons.OK);
					if (rfaInjectTr.GetStatus() == TransactionStatus.Started)
						rfaInjectTr.RollBack();
					return false;
				}

				FamilySymbol familySymbol = null;
				List<FamilySymbol> symbols = new List<FamilySymbol>(Welvidor.RevitAPI.Element.FamilyExtension.Symbols(symbolFamily));
				// Exactly one type is required; with zero or several, the method reports it and
				// returns false.
				if (symbols.Count == 0 || symbols.Count > 1)
				{
					MessageBox.Show("Error: Too few or too many family symbols (2D).", "BelviLix Notice:", MessageBoxButtons.OK);
					return false;
				}

				familySymbol = Welvidor.RevitAPI.Element.FamilyExtension.LookupSymbol(symbolFamily);
				if (!is2ndInstance)
					familySymbol.Name = symbolID; // IMPORTANT! family symbol name must be set for finding of a type that is not open when placing to rfa
				else
				{
					// For a repeat placement, a new type is made from the existing one; for
					// example, "S12" becomes "S12_2nd".
					familySymbol = familySymbol.Duplicate(familySymbol.Name + "_2nd") as FamilySymbol;
				}
				// Committed before delegating, because the FamilySymbol overload opens its own
				// transaction on the same document.
				rfaInjectTr.Commit();
				return placeSymbolTo3DRFA(ref rfa3DDoc, familySymbol, symbolOrigin, symbolDirection, ref symbolInstance, view);
			}
		}
		#endregion // RFA creation and placement helpers

		#region protected routines

		/// <summary>
		/// instance="True", "Type", formula (1Circ_2Sect_3Diam_Tp = Set 1Circ_2Sect_3Diam)
		/// shape type (1/2/3, Set 1Circ_2Sect_3Diam)
		/// radius (Op_area_r1_Tp = Set Op_area_r[0], Op_area_r2_Tp = Set Op_area_r[1], Op_area_r3_Tp = Set Op_area_r[2])
		/// ang * PI/180 (Op_area_ang_Tp = Set Op_area_ang[0], Op_area_dir_Tp=Set Op_area_ang[1])
		/// </summary>
		/// <param name="m_oprType"></param>
		/// <param name="oprRadius_mm"></param>
		/// <param name="oprAngle_deg"></param>
		/// <param name="cat"></param>
		/// <param name="familyParamDefs"></param>
		private static unsafe void addOPRParams(short m_oprType, CFloatArray* oprRadius_mm, CFloatArray* oprAngle_deg, BuiltInCategory cat, ref List<CFamilyParamDef> familyParamDefs)
		{
			CFamilyParamDef paramDef			= null;
			CCategoryBinding binding			= null;


			paramDef			= new CFamilyParamDef("byInstance", ParameterType.YesNo, BuiltInParameterGroup.PG_GENERAL);
			paramDef.categoryBindings.Add(new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "0", ""));
			familyParamDefs.Add(paramDef);

			// The shape type is stored as both a type and an instance parameter, and both start at
			// m_oprType.
			paramDef			= new CFamilyParamDef("1Circ_2Sect_3Diam_Tp", ParameterType.Integer, BuiltInParameterGroup.PG_GENERAL);
			binding				= new CCategoryBinding(cat, false /*type*/, false /*not allowDupl*/, "", "");
			binding.defaultValueInt = m_oprType;
			paramDef.categoryBindings.Add(binding);
			familyParamDefs.Add(paramDef);

			paramDef			= new CFamilyParamDef("1Circ_2Sect_3Diam", ParameterType.Integer, BuiltInParameterGroup.PG_GENERAL);
			binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
			binding.defaultValueInt = m_oprType;
			paramDef.categoryBindings.Add(binding);
			familyParamDefs.Add(paramDef);

			paramDef			= new CFamilyParamDef("1Circ_2Sect_3Diam_", ParameterType.Integer, BuiltInParameterGroup.PG_GENERAL);
			binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
			binding.formula		= "if(byInstance, 1Circ_2Sect_3Diam, 1Circ_2Sect_3Diam_Tp)";
			paramDef.categoryBindings.Add(binding);
			paramDef.associatedFamilyParam = new CFamilyParamDef("1C_2S_3D", ParameterType.Integer, BuiltInParameterGroup.PG_GENERAL);		// ad-hoc parameter. no type+instance split necessary because inside if-formula type has legacy value 0
			familyParamDefs.Add(paramDef);

			{
				paramDef			= new CFamilyParamDef("Op_area_r1_Tp", ParameterType.Length);
				binding				= new CCategoryBinding(cat, false /*type*/, false /*not allowDupl*/, "", "");
				// Millimetres are divided by 304.8 to give feet, Revit's internal length unit; for
				// example, 1524 mm becomes 5.0.
				binding.defaultValueDouble	= CNativeUtils.floatArrayItem(oprRadius_mm, 0) / 304.8;
				paramDef.categoryBindings.Add(binding);
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_r1", ParameterType.Length);
				binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
				binding.defaultValueDouble	= CNativeUtils.floatArrayItem(oprRadius_mm, 0) / 304.8;
				paramDef.categoryBindings.Add(binding);
				familyParamDefs.Add(paramDef);


				paramDef			= new CFamilyParamDef("Op_area_r1_", ParameterType.Length);
				binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
				binding.formula		= "if(byInstance, Op_area_r1, Op_area_r1_Tp)";
				paramDef.categoryBindings.Add(binding);
				paramDef.associatedFamilyParam = new CFamilyParamDef("r1", ParameterType.Length);		// instance doesn't need suffix because type never exists
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_r2_Tp", ParameterType.Length);
				binding				= new CCategoryBinding(cat, false /*type*/, false /*not allowDupl*/, "", "");
				binding.defaultValueDouble	= CNativeUtils.floatArrayItem(oprRadius_mm, 1)/304.8;
				paramDef.categoryBindings.Add(binding);
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_r2", ParameterType.Length);
				binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
				binding.defaultValueDouble	= CNativeUtils.floatArrayItem(oprRadius_mm, 1) / 304.8;
				paramDef.categoryBindings.Add(binding);
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_r2_", ParameterType.Length);
				binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
				binding.formula		= "if(byInstance, Op_area_r2, Op_area_r2_Tp)";
				paramDef.categoryBindings.Add(binding);
				paramDef.associatedFamilyParam = new CFamilyParamDef("r2", ParameterType.Length);		// instance doesn't need suffix because type never exists
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_r3_Tp", ParameterType.Length);
				binding				= new CCategoryBinding(cat, false /*type*/, false /*not allowDupl*/, "", "");
				binding.defaultValueDouble	= CNativeUtils.floatArrayItem(oprRadius_mm, 2) / 304.8;
				paramDef.categoryBindings.Add(binding);
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_r3", ParameterType.Length);
				binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
				binding.defaultValueDouble	= CNativeUtils.floatArrayItem(oprRadius_mm, 2) / 304.8;
				paramDef.categoryBindings.Add(binding);
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_r3_", ParameterType.Length);
				binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
				binding.formula		= "if(byInstance, Op_area_r3, Op_area_r3_Tp)";
				paramDef.categoryBindings.Add(binding);
				paramDef.associatedFamilyParam = new CFamilyParamDef("r3", ParameterType.Length);		// instance doesn't need suffix because type never exists
				familyParamDefs.Add(paramDef);
			}

			{
				paramDef			= new CFamilyParamDef("Op_area_ang_Tp", ParameterType.Angle);		// NOTE! 3RD PARTY CONTENT DIRECTION IS IN RADIANS
				binding				= new CCategoryBinding(cat, false /*type*/, false /*not allowDupl*/, "", "");
				// Degrees are converted to radians; for example, 90 becomes about 1.5708.
				binding.defaultValueDouble	= CNativeUtils.floatArrayItem(oprAngle_deg, 0) * Math.PI / 180.0;
				paramDef.categoryBindings.Add(binding);
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_ang", ParameterType.Angle);
				binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
				binding.defaultValueDouble	= CNativeUtils.floatArrayItem(oprAngle_deg, 0) * Math.PI / 180.0;
				paramDef.categoryBindings.Add(binding);
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_ang_", ParameterType.Angle);
				binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
				binding.formula		= "if(byInstance, Op_area_ang, Op_area_ang_Tp)";
				paramDef.categoryBindings.Add(binding);
				paramDef.associatedFamilyParam = new CFamilyParamDef("angle", ParameterType.Angle);
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_dir_Tp", ParameterType.Angle);
				binding				= new CCategoryBinding(cat, false /*type*/, false /*not allowDupl*/, "", "");
				// The direction uses the second angle item, while the opening angle uses the
				// first.
				binding.defaultValueDouble	= CNativeUtils.floatArrayItem(oprAngle_deg, 1) * Math.PI / 180.0;
				paramDef.categoryBindings.Add(binding);
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_dir", ParameterType.Angle);
				binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
				binding.defaultValueDouble	= CNativeUtils.floatArrayItem(oprAngle_deg, 1) * Math.PI / 180.0;
				paramDef.categoryBindings.Add(binding);
				familyParamDefs.Add(paramDef);

				paramDef			= new CFamilyParamDef("Op_area_dir_", ParameterType.Angle);
				binding				= new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
				binding.formula		= "if(byInstance, Op_area_dir, Op_area_dir_Tp)";
				paramDef.categoryBindings.Add(binding);
				paramDef.associatedFamilyParam = new CFamilyParamDef("direction", ParameterType.Angle);
				familyParamDefs.Add(paramDef);
			}
		
		}



		/// <summary>
		/// Builds sprinkler parameters by shape type. 1 adds a coverage-area parameter. 2 adds an
		/// angle parameter plus the same coverage parameter. 4 adds two shared parameters for width
		/// and height. Any other value adds nothing, so placeOprTo3DRFA then adds no operating-area
		/// parameters.
		/// </summary>
		private static unsafe void addSprinklerOPRParams(short m_oprType, CFloatArray* oprRadius_mm, CFloatArray* oprAngle_deg, BuiltInCategory cat, Autodesk.Revit.ApplicationServices.Application application, ref List<CFamilyParamDef> familyParamDefs, ref List<CSharedParamDef> sharedParamDefs)
		{
			CFamilyParamDef paramDef = null;
			CCategoryBinding binding = null;

			CSharedParamDef sharedParamDef = null;
			CSharedParamDef sharedParamTwoDef = null;

			switch (m_oprType)
			{
				case 1:
					paramDef = new CFamilyParamDef("CoverageAreaForRadius", ParameterType.Area);
					binding = new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
					binding.defaultValueDouble = 100.0;
					paramDef.categoryBindings.Add(binding);
					paramDef.associatedFamilyParam = new CFamilyParamDef("CoverageArea", ParameterType.Length);
				    familyParamDefs.Add(paramDef);
                    break;
				case 2:
					paramDef = new CFamilyParamDef("Operation Area Angle", ParameterType.Angle);
					binding = new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
					// The first angle item is converted from degrees to radians; for example, 45
					// becomes about 0.7854.
					binding.defaultValueDouble = CNativeUtils.floatArrayItem(oprAngle_deg, 0) * Math.PI/180.0;		// NOTE! 3RD PARTY CONTENT DIRECTION IS IN RADIANS
					paramDef.categoryBindings.Add(binding);
					paramDef.associatedFamilyParam = new CFamilyParamDef("Angle", ParameterType.Angle);
					familyParamDefs.Add(paramDef);

					paramDef = new CFamilyParamDef("CoverageAreaForRadius", ParameterType.Area);
					binding = new CCategoryBinding(cat, true /*inst*/, false /*not allowDupl*/, "", "");
					binding.defaultValueDouble = 100.0;
					paramDef.categoryBindings.Add(binding);
					paramDef.associatedFamilyParam = new CFamilyParamDef("CoverageArea", ParameterType.Length);
					familyParamDefs.Add(paramDef);
					break;

				case 4:
					// The category binding's default is written onto the definition returned by
					// CParamDefs. placeOprTo3DRFA later reads it back through
					// categoryBinding(cat).defaultValueDouble.
					sharedParamDef = CParamDefs.instance(application).definition(CSharedParamId.RectangularOperationAreaWidth);
					CCategoryBinding categoryWidth = sharedParamDef.categoryBinding(cat);
					// Radius item 0 is the width and item 1 the height, both converted from
					// millimetres to feet; for example, 609.6 mm becomes 2.0.
					categoryWidth.defaultValueDouble = CNativeUtils.floatArrayItem(oprRadius_mm, 0) / 304.8;
					CAssociatedParam wParam = new CAssociatedParam();
					// This name must match a parameter on the nested type, because placeOprTo3DRFA
					// resolves it with LookupParameter before linking.
					wParam.name = "Width";

					sharedParamDef.associateParm = wParam;

					sharedParamDefs.Add(sharedParamDef);

					sharedParamTwoDef = CParamDefs.instance(application).definition(CSharedParamId.RectangularOperationAreaHeight);
					CCategoryBinding categoryHeight = sharedParamTwoDef.categoryBinding(cat);
					categoryHeight.defaultValueDouble = CNativeUtils.floatArrayItem(oprRadius_mm, 1) / 304.8;
					CAssociatedParam hParam = new CAssociatedParam();
					hParam.name = "Height";
					sharedParamTwoDef.associateParm = hParam;

					sharedParamDefs.Add(sharedParamTwoDef);
					break;
			}
		}

		#endregion // protected routines

		#region private variables
		Autodesk.Revit.ApplicationServices.Application m_app;

		/// <summary>
		/// Set by the project overloads; the application-only constructor leaves it null.
		/// </summary>
		Document		m_project;
		string			m_templateFolder;

		/// <summary>
		/// Native pointer held as passed in and never freed by this class.
		/// </summary>
		unsafe CQbase* m_qb;
		CProductFamily	m_productFamily;
		List<CProductFamily>	m_productFamilies;

		/// <summary>
		/// Handle to active window.
		/// </summary>
		unsafe HWND__*	m_hwnd;
		/// <summary>
		/// True only when the five-argument constructor is given true; the other project overloads
		/// set it to false.
		/// </summary>
		bool			m_isPartiallyQbData;


		string m_appVersionNumber;

		/// <summary>
		/// Set to null by every constructor.
		/// </summary>
		string m_revitTypeCatalogContents;

		#endregion //private variables

		/// <summary>
		/// Returns true if saveAs was successful
		/// </summary>
		/// <param name="familyDocument"></param>
		/// <param name="saveAsOpts"></param>
		/// <param name="filePath"></param>
		/// <returns></returns>
		static bool saveAndClose(Document familyDocument, SaveAsOptions saveAsOpts, string filePath)
		{
			if (familyDocument == null) 
				return false;
			bool success = true;
			try
			{
				familyDocument.SaveAs(filePath, saveAsOpts);
			}
			catch (Exception)
			{
				success = false;
			}
			finally
			{
				familyDocument.Close(false);
			}

			return success;
		}

        /// <summary>
        /// Runs the managed dispose path to reset the ribbon flag and tells the garbage collector
        /// that no finalizer call is needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

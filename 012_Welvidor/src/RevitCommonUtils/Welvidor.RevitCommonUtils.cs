/*
 * Holds the data for building a family document from a product record: native model pointers,
 * connector lists, parameter definitions and electrical values, plus subclasses for groups of
 * devices. The short createProductFamily overloads supply defaults and forward to the full
 * eight-argument overload. Flag properties are derived from the stored geometry type, host type
 * and part class id. Virtual hooks for parameters, connectors and post-creation work default to
 * doing nothing or returning true, so each subclass overrides only what it needs. Each derived
 * Dispose releases its own resources first and then calls the base in a finally block, so the base
 * cleanup runs even if the derived step throws.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using Welvidor.SymbolUtils;
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Windows.Forms;
using Autodesk.Revit.UI.Events;

namespace Welvidor.RevitCommonUtils
{
	public partial class CProductFamily : IDisposable
	{
		/// <summary>
		/// Forwards to the full overload with width and length set to 0. The 2D symbol name is
		/// passed through unchanged.
		/// </summary>
		public static unsafe CProductFamily createProductFamily(CQbase * qb, int partClassId, string productId, string familyName, string symbolName, string twoDSymbolName)
		{
			CProductFamily craw = createProductFamily(qb, partClassId, productId, 0, 0, familyName, symbolName, twoDSymbolName);
			return craw;
		}

		/// <summary>
		/// Forwards with width and length set to 0 and an empty 2D symbol name. For example, a call
		/// with only the family and symbol names ends up with (…, 0, 0, familyName, symbolName,
		/// "").
		/// </summary>
		public static unsafe CProductFamily createProductFamily(CQbase * qb, int partClassId, string productId, string familyName, string symbolName)
		{
			CProductFamily craw = createProductFamily(qb, partClassId, productId, 0, 0, familyName, symbolName, "");
			return craw;
		}

		/// <summary>
		/// Keeps the given width and length but passes an empty 2D symbol name. The short width and
		/// length parameters are what separate this overload from the string-only one.
		/// </summary>
		public static unsafe CProductFamily createProductFamily(CQbase * qb, int partClassId, string productId, short width, short length, string familyName, string symbolName)
		{
			CProductFamily craw = createProductFamily(qb, partClassId, productId, width, length, familyName, symbolName, "");
			return craw;
		}

		/// <summary>
		/// Returns true only for the part class ids listed in the switch, and false for any other
		/// value, including 0 and negative ids. hasFaceBasedSupport calls this with the instance's
		/// partClassId. U1 marshals the bool as a single byte.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool isFaceBasedRfaSupported(int partClassId)
		{
			bool cexp;

			switch (partClassId)
			{
				case 301:
				case 302:
				case 501:
				case 502:
				case 503:
				case 504:
				case 505:
				case 506:
				case 507:
				case 509:
				case 510:
				case 601:
				case 602:
				case 603:
				case 604:
				case 605:
				case 606:
				case 607:
				case 608:
				case 609:
				case 650:
				case 651:
				case 652:
				case 653:
				case 654:
				{
					cexp = true;
					break;
				}

				default:
				{
					cexp = false;
					break;
				}
			}

			return cexp;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool isLevelBasedRfaSupported(int partClassId)
		{
			bool cexp;

			if (partClassId != 510)
			{
				cexp = true;
			}
			else
			{
				cexp = false;
			}

			return cexp;
		}

		#region member variable

		protected bool m_initOk;
		protected int m_partClassId;
		protected int m_rfaCategory;
		protected string m_productId;
		protected string m_rfaParams;
		protected string m_familyName;
		protected string m_symbolName;
		protected string m_twoDFilename;
		protected string m_additionalTwoDFilename;
		protected string m_attachmentsXML;
		/// <summary>
		/// Native pointers are exposed through properties exactly as stored, so callers work on the
		/// same native objects this instance holds.
		/// </summary>
		protected unsafe CMcSymbolModel * m_mcs2Dsymbol;
		protected unsafe CMcSymbolModel * m_mcsAdditional2Dsymbol;
		protected unsafe CGmModel * m_gmModel;
		/// <summary>
		/// All three connector lists are returned by reference, so adding to or removing from a
		/// list through a property changes this object's state.
		/// </summary>
		protected List<CRevFamilyConnector> m_rfaConnectors;
		protected List<CRevFamilyConnector> m_rfaNonElectricalConnectors;
		protected List<CRevFamilyConnector> m_rfaElectricalConnectors;
		protected string m_familyId;
		protected List<CParamDef> m_builtInFamilyParams;
		protected List<CFamilyParamDef> m_familyParams;
		/// <summary>
		/// Stored as a short, but the sizingMode property widens it to int.
		/// </summary>
		protected short m_sizingMode;
		protected short m_hostType;
		/// <summary>
		/// Read by isStatic (1), isParametric (2) and isParametric2018 (3). Any other value, such
		/// as 0, makes all three false.
		/// </summary>
		protected int m_familyGeometryType;
		protected bool m_forceCATConversion;
		protected string m_qbVersionId;
		protected string m_deviceType;
		protected QmodelGeometryBuildFalg m_qmodelGeometryFlag;
		protected List<CSharedParamDef> m_userSharedParameterSet;
		protected Dictionary<CSharedParamId, string> m_ifcSharedParameterSet;
		protected symbolTemplateType m_twoDtemplateType;
		protected CConnectorInfoArray m_connectorInfoArray;
		protected double m_qpdActivePower_W;
		protected double m_qpdCosPhi;
		protected double m_qpdVoltage_V;
		protected short m_qpdNumberOfPoles;
		protected double m_qpdCurrent_A;
		private bool m_hasQpdMaterialOverriding;
		private int m_additionalElectricalPowerConnectorCount;
		private CProductImportedContentInfoSet m_importedContentInfoSet;
		/// <summary>
		/// A sorted dictionary, so enumeration follows the key order of the default string comparer
		/// rather than insertion order.
		/// </summary>
		private SortedDictionary<string, CFamilyParamDef> m_typeCatalogDataSet;
		public CFamilyCreateOptions options;
		public string familyTypeId;
		/// <summary>
		/// Static fields, so every instance of every subclass shares these two template names.
		/// </summary>
		protected static string genericNestedFamilyTemplateName = "NestedFamilyTemplate_GEN.rft";
		protected static string genericRadialArrayFamilyTemplateName = "RadialArray.rft";
		#endregion

		#region members
		public unsafe bool isStatic
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool cexp;

				// Only a stored value of 1 counts as static. The geometry type can be changed at
				// any time through the familyGeometryType setter.
				if (m_familyGeometryType == 1)
				{
					cexp = true;
				}
				else
				{
					cexp = false;
				}

				return cexp;
			}
		}

		public unsafe bool isParametric
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool cexp;

				if (m_familyGeometryType == 2)
				{
					cexp = true;
				}
				else
				{
					cexp = false;
				}

				return cexp;
			}
		}

		public unsafe bool isParametric2018
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool cexp;

				if (m_familyGeometryType == 3)
				{
					cexp = true;
				}
				else
				{
					cexp = false;
				}

				return cexp;
			}
		}

		public int partClassId
		{
			get
			{
				return m_partClassId;
			}
		}

		public int rfaCategory
		{
			get
			{
				return m_rfaCategory;
			}
		}

		public string productId
		{
			get
			{
				return m_productId;
			}
		}

		public string rfaParams
		{
			get
			{
				return m_rfaParams;
			}
		}

		public string familyName
		{
			get
			{
				return m_familyName;
			}
            set
            {
                // Plain assignment with no validation, so null or empty names are stored as given.
                m_familyName = value;
            }
		}

		public string familyId
		{
			get
			{
				return m_familyId;
			}
			set
			{
				m_familyId = value;
			}
		}

		public string symbolName
		{
			get
			{
				return m_symbolName;
			}
			set
			{
				m_symbolName = value;
			}
		}

		public string twoDFilename
		{
			get
			{
				return m_twoDFilename;
			}
		}

		public string additionalTwoDFilename
		{
			get
			{
				return m_additionalTwoDFilename;
			}
		}

		public string attachmentsXML
		{
			get
			{
				return m_attachmentsXML;
			}
			set
			{
				m_attachmentsXML = value;
			}
		}

		public List<CParamDef> builtInFamilyParams
		{
			get
			{
				return m_builtInFamilyParams;
			}
		}

		public List<CFamilyParamDef> familyParams
		{
			get
			{
				return m_familyParams;
			}
		}

		public int sizingMode
		{
			get
			{
				return m_sizingMode;
			}
		}

		public int familyGeometryType
		{
			get
			{
				return m_familyGeometryType;
			}
			set
			{
				m_familyGeometryType = value;
			}
		}

		public bool forcedCATConversion
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool cexp = m_forceCATConversion;
				return cexp;
			}
			[param:MarshalAs(UnmanagedType.U1)]
			set
			{
				m_forceCATConversion = value;
			}
		}

		public string qbVersionId
		{
			get
			{
				return m_qbVersionId;
			}
		}

		/// <summary>
		/// The base class has no template and returns null, so callers must handle null for any
		/// type that does not override this.
		/// </summary>
		public virtual string familyTemplate
		{
			get
			{
				string cexp = null;
				return cexp;
			}
		}

		public virtual string nestedFamilyTemplateName
		{
			get
			{
				string cexp = null;
				return cexp;
			}
		}

		public virtual string radialArrayFamilyTemplateName
		{
			get
			{
				string cexp = null;
				return cexp;
			}
		}

		/// <summary>
		/// Defaults to true. CAirTerminalFamily and CPipeDeviceFamily override it to false, and
		/// CCoolingBeamFamily inherits false from CPipeDeviceFamily.
		/// </summary>
		public virtual bool hexDataForAllSizes
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool cexp = true;
				return cexp;
			}
		}

		public virtual string deviceType
		{
			get
			{
				return m_deviceType;
			}
		}

		/// <summary>
		/// Defaults to false. A subclass must override it to report in-line connectors.
		/// </summary>
		public virtual bool connectorsInLine
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool cexp = false;
				return cexp;
			}
		}

		public unsafe CGmModel * gmModel
		{
			get
			{
				return m_gmModel;
			}
		}

		public unsafe CMcSymbolModel * mcs2Dsymbol
		{
			get
			{
				return m_mcs2Dsymbol;
			}
		}

		public unsafe CMcSymbolModel * mcsAdditional2Dsymbol
		{
			get
			{
				return m_mcsAdditional2Dsymbol;
			}
		}

		public short hostType
		{
			get
			{
				return m_hostType;
			}
			set
			{
				m_hostType = value;
			}
		}

		public bool isFacebased
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool cexp;

				// Checks the current host type, which the hostType setter can change.
				// hasFaceBasedSupport instead checks whether the part class allows face-based
				// hosting at all, so the two can disagree.
				if (m_hostType == 200)
				{
					cexp = true;
				}
				else
				{
					cexp = false;
				}

				return cexp;
			}
		}

		public bool hasFaceBasedSupport
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Reads the partClassId property, so the answer is fixed for the lifetime of the
				// instance.
				return isFaceBasedRfaSupported(partClassId);
			}
		}

		public bool hasLevelBasedSupport
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return isLevelBasedRfaSupported(partClassId);
			}
		}

		public List<CRevFamilyConnector> rfaConnectors 
		{
			get
			{
				return m_rfaConnectors;
			} 
		}

		public List<CRevFamilyConnector> rfaNonElectricalConnectors
		{
			get
			{
				return m_rfaNonElectricalConnectors;
			}
		}

		public List<CRevFamilyConnector> rfaElectricalConnectors
		{
			get
			{
				return m_rfaElectricalConnectors;
			}
		}

		public List<CSharedParamDef> userSharedParameterSet
		{
			get
			{
				return m_userSharedParameterSet;
			}
            // Replaces the stored reference without copying the list, so later changes the caller
            // makes to that list show up here.
            set
            {
				m_userSharedParameterSet = value; ;
            }
		}

		public Dictionary<CSharedParamId, string> ifcSharedParameterSet
		{
			get
			{
				return m_ifcSharedParameterSet;
			}
			// Assigns the caller's dictionary directly, so the caller and this object share one
			// instance.
			set
			{
				m_ifcSharedParameterSet = value; ;
			}
		}

		public symbolTemplateType twoDtemplateType
		{
			get
			{
				return m_twoDtemplateType;
			}
            set
            {
				m_twoDtemplateType = value;
            }
		}

		public CConnectorInfoArray connectorInfoArray
		{
			get
			{
				return m_connectorInfoArray;
			}
		}

		public bool hasQpdMaterialOverriding
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_hasQpdMaterialOverriding; }
			[param:MarshalAs(UnmanagedType.U1)]set { m_hasQpdMaterialOverriding = value; }
		}

		public double qpdActivePower_W
		{
			get
			{
				return m_qpdActivePower_W;
			}
		}

		public double qpdCosPhi
		{
			get
			{
				return m_qpdCosPhi;
			}
		}

		public double qpdVoltage_V
		{
			get
			{
				return m_qpdVoltage_V;
			}
		}

		public short qpdNumberOfPoles
		{
			get { return m_qpdNumberOfPoles; }
		}

		public double qpdCurrent_A
		{
			get { return m_qpdCurrent_A; }
		}

		public int additionalElectricalPowerConnectorCount
		{
			get { return m_additionalElectricalPowerConnectorCount; }
			set { m_additionalElectricalPowerConnectorCount = value; }
		}

		public CProductImportedContentInfoSet importedContentInfoSet
		{
			get { return m_importedContentInfoSet; }
			set { m_importedContentInfoSet = value; }
		}

		public SortedDictionary<string, CFamilyParamDef> typeCatalogDataSet
		{
			get { return m_typeCatalogDataSet; }
			set { m_typeCatalogDataSet = value; }
		}
		#endregion

		#region function members
		/// <summary>
		/// The base does nothing, so connector parameters are set only by subclasses that override
		/// this hook.
		/// </summary>
		public virtual void setConnectorParams(Document doc)
		{
		}

		public virtual void setConduitConnectorParams(Document doc)
		{
		}

		/// <summary>
		/// The base keeps every connector type id by returning false. An override returns true for
		/// the ids that should be left out.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool skipConnector(int qmdConnectorTypeId)
		{
			bool cexp = false;
			return cexp;
		}

		/// <summary>
		/// The base reports success without touching the symbol.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool setSymbolParameters(FamilySymbol symbol) 
		{
			bool cexp = true;
			return cexp;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool linkConnectors()
		{
			bool cexp = true;
			return cexp;
		}

		/// <summary>
		/// The document is passed by ref, so an override can replace the reference the caller
		/// holds. The base leaves it as is and reports success.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool runPostRFACreationOperations(ref Document familyDocument, CQmodel * updatedQmodel)
		{
			bool cexp = true;
			return cexp;
		}

		/// <summary>
		/// The three init hooks are no-ops in the base, so a plain CProductFamily adds no family,
		/// built-in or RFA parameters.
		/// </summary>
		protected virtual unsafe void initFamilyParams(CQbase * qb, Autodesk.Revit.ApplicationServices.Application app)
		{
			return;
		}

		protected virtual void initBuiltInFamilyParams()
		{
			return;
		}

		protected virtual unsafe void initRfaParams(CQbase * qb)
		{
			return;
		}
		#endregion

		#region Dispose / Clean-up code
		/// <summary>
		/// This attribute lets the method observe corrupted-state exceptions, such as access
		/// violations from native code, which the runtime would otherwise not deliver to managed
		/// handlers.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// The standard dispose pattern. true comes from Dispose() and selects
			// disposeResources. false selects finalizeResources, for the finalizer path, where
			// other managed objects may already have been collected.
			if (disposing)
			{
				disposeResources();
			}
			else
			{
				finalizeResources();
			}
		}

		public void Dispose()
		{
			// GC.SuppressFinalize runs after the cleanup, so finalizeResources is not reached a
			// second time through the finalizer once Dispose has run.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}

	public partial class CFanFamily : CProductFamily
	{
		private unsafe CQpdDuctSize * m_ductSize;

		public unsafe CQpdDuctSize * ductSize
		{
			get { return m_ductSize; }
		}
		#region Dispose / Clean-up code
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					disposeResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					finalizeResources();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
		#endregion
	}

	public partial class CStdAhuFamily : CProductFamily
	{
		private unsafe CQpdDuctSize * m_ductSize;

		public unsafe CQpdDuctSize * ductSize
		{
			get { return m_ductSize; }
		}
		#region Dispose / Clean-up code
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					disposeResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					finalizeResources();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
		#endregion
	}

	public partial class CAirTerminalFamily : CProductFamily
	{
		private int m_airConnectorCount;
		private unsafe CQpdDuctSize * m_ductSize;
		private unsafe CMcSymbolModel * m_airArrowSymbol;

		public unsafe CQpdDuctSize * ductSize
		{
			get { return m_ductSize; }
		}

		/// <summary>
		/// Overrides the base default of true, so air terminals do not use the same hex data for
		/// every size.
		/// </summary>
		public override bool hexDataForAllSizes
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool cexp = false;
				return cexp;
			}
		}

		public unsafe CMcSymbolModel * airArrowSymbol
		{
			get { return m_airArrowSymbol; }
		}

		/// <summary>
		/// A public setter, so whatever builds the family can set the number of air connectors
		/// directly.
		/// </summary>
		public int airConnectorCount
		{
			get { return m_airConnectorCount; }
			set { m_airConnectorCount = value; }
		}
		#region Dispose / Clean-up code
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					disposeResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					finalizeResources();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
		#endregion
	}

	public partial class CDuctComponentFamily : CProductFamily
	{
		protected unsafe CQpdDuctSize * m_ductSize;
		protected unsafe CQpdSize * m_dimensions;
		private double m_bendSilencerB1;
		private double m_bendSilencerB2;

		public unsafe CQpdDuctSize * ductSize
		{
			get { return m_ductSize; }
		}

		public unsafe CQpdSize * dimensions
		{
			get { return m_dimensions; }
		}
		#region Dispose / Clean-up code
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					disposeResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					finalizeResources();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
		#endregion
	}

	public partial class CRadiatorFamily : CProductFamily
	{
		protected double m_pipeSize;
		protected short m_length;
		protected short m_height;
		protected short m_width;
		protected string m_productCode;

		public double pipeSize
		{
			get
			{
				return m_pipeSize;
			}
		}

		public short length
		{
			set
			{
				m_length = value;
			}
			get
			{
				return m_length;
			}
		}

		public short height
		{
			set
			{
				m_height = value;
			}
			get
			{
				return m_height;
			}
		}

		public string productCode
		{
			get
			{
				return m_productCode;
			}
		}
		#region Dispose / Clean-up code
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					disposeResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
		#endregion
	}

	public partial class CPipeDeviceFamily : CProductFamily
	{
		protected double m_heatingPipeSize;
		protected double m_coolingPipeSize;

		public double heatingPipeSize
		{
			get
			{
				return m_heatingPipeSize;
			}
		}

		public double coolingPipeSize
		{
			get
			{
				return m_coolingPipeSize;
			}
		}

		/// <summary>
		/// Also inherited by CCoolingBeamFamily, which does not override it.
		/// </summary>
		public override bool hexDataForAllSizes
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool cexp = false;
				return cexp;
			}
		}
		#region Dispose / Clean-up code
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					disposeResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
		#endregion
	}

	public partial class CCoolingBeamFamily : CPipeDeviceFamily
	{
		private int m_airConnectorCount;
		private unsafe CQpdDuctSize * m_ductSize;
		private unsafe CMcSymbolModel * m_airArrowSymbol;

		public unsafe CQpdDuctSize * ductSize
		{
			get { return m_ductSize; }
		}

		public unsafe CMcSymbolModel * airArrowSymbol
		{
			get { return m_airArrowSymbol; }
		}

		public int airConnectorCount
		{
			get { return m_airConnectorCount; }
			set { m_airConnectorCount = value; }
		}
		#region Dispose / Clean-up code
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					disposeResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					finalizeResources();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
		#endregion
	}

	public partial class CPipeComponentFamily : CProductFamily
	{
		protected double m_pipeSize;
		protected unsafe CQpdSize * m_dimensions;

		public double pipeSize
		{
			get { return m_pipeSize; }
		}

		public unsafe CQpdSize * dimensions
		{
			get { return m_dimensions; }
		}

		/// <summary>
		/// Returns true, the same result as the base. Subclasses of this class inherit this version
		/// rather than the one in CProductFamily.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool linkConnectors()
		{
			bool cexp = true;
			return cexp;
		}

		#region Dispose / Clean-up code
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					disposeResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					finalizeResources();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
		#endregion
	}

	public class CSewerComponentFamily : CPipeComponentFamily
	{
		#region Rfa parameter initialisation
		/// <summary>
		/// Returns without calling the base, so no inherited family-parameter setup runs for this
		/// type.
		/// </summary>
		protected override unsafe void initFamilyParams(CQbase * qb, Autodesk.Revit.ApplicationServices.Application app)
		{
			return;
		}

		/// <summary>
		/// Returns without calling the base, so no built-in parameters are added for this type.
		/// </summary>
		protected override void initBuiltInFamilyParams()
		{
			return;
		}
		#endregion
	}

	public class CManifoldFamily : CPipeComponentFamily
	{
		#region
		private short m_subTypeCode;
		private short m_supplyMainConnections;
		private short m_returnMainConnections;
		#endregion

		#region Rfa parameter initialisation
		/// <summary>
		/// Returns without calling base.initFamilyParams, so the qb and app arguments go unused for
		/// this type.
		/// </summary>
		protected override unsafe void initFamilyParams(CQbase * qb ,Autodesk.Revit.ApplicationServices.Application app)
		{
			return;
		}

		/// <summary>
		/// Returns without calling the base, so the built-in parameter list is not filled for this
		/// type.
		/// </summary>
		protected override void initBuiltInFamilyParams()
		{
			return;
		}
		#endregion
	}
}

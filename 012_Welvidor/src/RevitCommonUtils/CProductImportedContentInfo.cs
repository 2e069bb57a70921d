/*
 * Models a product's imported content: a content type, a native 2D symbol pointer with a scale
 * factor, an injected file name and a product category. The disposable base class pairs with a
 * subclass that exposes a COperatingArea, and with a disposable set class that keys infos by int.
 * Explicit disposal of the base runs DisposeInternal, while the non-disposing path runs
 * finalizeNative.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace Welvidor.RevitCommonUtils
{
	public partial class CProductImportedContentInfo : IDisposable
	{
		public ImportedContentType importedContentTypeId { get; set; }

		public unsafe CMcSymbolModel* mcs2Dsymbol { get { return m_mcs2Dsymbol; } }
		public double mcsScaleFactor { get; set; }

		public string injectedFilename { get { return m_injectedFilename; } set { m_injectedFilename = value; } }

		/// <summary>
		/// Virtual so subclasses can replace it; the base version always returns false.
		/// </summary>
		protected virtual bool getImportedContentFilename()
		{
			bool result = false;
			return result;
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				unsafe
				{
					DisposeInternal();
				}
			}
			else
			{
				unsafe
				{
					finalizeNative();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#region private members
		protected unsafe CMcSymbolModel* m_mcs2Dsymbol;
		protected string m_injectedFilename;
		protected BuiltInCategory m_productCategory;
		#endregion
	};

	public class COperatingAreaInfo : CProductImportedContentInfo
	{
		public COperatingAreaInfo(BuiltInCategory productCategoryIn) : base(productCategoryIn)
		{

		}

		public COperatingArea operatingAreaMMDeg { get { return m_operatingAreaMMDeg; } }

		#region private variables
		protected COperatingArea m_operatingAreaMMDeg;
		#endregion
	};

	public partial class CProductImportedContentInfoSet : IDisposable
	{
		protected virtual void Dispose(bool disposing)
		{
			// A false disposing flag does nothing here, so only an explicit Dispose call reaches
			// DisposeInternal.
			if (disposing)
			{
				unsafe
				{
					DisposeInternal();
				}

			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#region private variables
		private Dictionary<int, CProductImportedContentInfo> m_importedContentInfoSet;
		#endregion
	};
}

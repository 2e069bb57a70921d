/*
 * Carries the inputs for generating one product: a QB stream, product, variant and product codes,
 * an RFA name and size values. GetProductDimensions fills Height and Width from the
 * semicolon-separated VariantID, so VariantID must be set before it is called. Disposing only
 * clears the SourceQb reference.
 */
using System;
using System.IO;


namespace Welvidor.RevitCommonUtils
{
	/// <summary>
	/// Product data settings for a product to be generated (QB, ProductID, ProductCode, VariantID)
	/// </summary>
	public class CProductDataSettings: IDisposable
	{
		
	#region Members
		private MemoryStream m_sourceQb;
		private string m_productID;
		private string m_variantID;
		
		private short m_width;
		private short m_height;
		private short m_sizingMode;

		private string m_productCode;
		private string m_rfaName;

	#endregion Members
		

	#region Constructor
		#region Instance methods		
		/// <summary>
		/// RfaName stays null and Width, Height and SizingMode stay zero; only the three identifier
		/// strings are set to empty.
		/// </summary>
		public CProductDataSettings()
		{
			SourceQb = null;
			ProductID = "";
			VariantID = "";
			ProductCode = "";
		}

		#endregion Instance methods
	#endregion Constructor

		

	#region Destructor
		#region Instance methods
		private void releaseSourceQb()
		{
			if (SourceQb != null) {
				SourceQb = null;
			}
		}
		#endregion Instance methods

	#endregion Destructor
		
	#region Instance methods
		/// <summary>
		/// Field 1 of VariantID becomes Height and field 2 becomes Width; field 0 and any fields
		/// after 2 are ignored. Example: "X;120;80" gives Height 120 and Width 80. A field that
		/// does not parse as an int gives 0, because TryParse sets its out value to 0 on failure,
		/// and the int is then cast to short.
		/// </summary>
		public void GetProductDimensions()
		{
			// A null, empty or whitespace VariantID leaves Height and Width unchanged, as does a
			// VariantID with too few fields to reach one of them.
			if (!string.IsNullOrWhiteSpace(VariantID)) {
                string[] array = VariantID.Split(new char[] { ';' });
                for (int i = 0; i < array.Length; i++) {
                    if (i == 1) {
                        int result;
                        int.TryParse(array[i], out result);
                        Height = (short)result;
                    }
                    else if (i == 2) {
                        int result;
                        int.TryParse(array[i], out result);
                        Width = (short)result;
                    }
                }
            }
		}
        #endregion Instance methods        

	#region Properties
		public MemoryStream SourceQb
		{
			get
			{
				MemoryStream val;
				val = m_sourceQb;
				return val;
			}
			set
			{
				m_sourceQb = value;
			}
		}

		public string ProductID
		{
			get
			{
				string val;
				val = m_productID;
				return val;
			}
			set
			{
				m_productID = value;
			}
		}

		public string VariantID
		{
			get
			{
				string val;
				val = m_variantID;
				return val;
			}
			set
			{
				m_variantID = value;
			}
		}

		public short Width
		{
			get
			{
				short val;
				val = m_width;
				return val;
			}
			set
			{
				m_width = value;
			}
		}

		public short Height
		{
			get
			{
				short val;
				val = m_height;
				return val;
			}
			set
			{
				m_height = value;
			}
		}

		public short SizingMode
		{
			get
			{
				short val;
				val = m_sizingMode;
				return val;
			}
			set
			{
				m_sizingMode = value;
			}
		}

		public string ProductCode
		{
			get
			{
				string val;
				val = m_productCode;
				return val;
			}
			set
			{
				m_productCode = value;
			}
		}

		public string RfaName
		{
			get
			{
				string val;
				val = m_rfaName;
				return val;
			}

			set
			{
				m_rfaName = value;
			}
		}

	#endregion Properties
		


	#region Implementation of IDisposable
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// free managed resources
				releaseSourceQb();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	#endregion  Implementation of IDisposable
	}
} // namespace Welvidor.RevitCommonUtils
// End of file

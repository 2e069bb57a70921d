/*
 * Maps parameter names between the Qmodel side and Revit family parameters, in both directions.
 * Each CRenamedParameter is an immutable triple of Qmodel name, family name and part class id,
 * where -1 acts as a wildcard matching any class. CRenamedParameterCollector builds a fixed table
 * of these in init, which its constructor calls. Its two lookups scan the table in insertion order
 * and return the first entry whose name matches and whose class id equals the requested one or is
 * -1. An unmatched name comes back unchanged, so callers can pass every name through without
 * checking first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Welvidor;

namespace Welvidor.RevitCommonUtils
{
	/// <summary>
	/// All three values are set once in the constructor and exposed read-only, so an entry cannot
	/// change after the table is built.
	/// </summary>
	public class CRenamedParameter : IDisposable
	{
		private string m_qmodelParamName;
		private string m_familyParamterName;
		/// <summary>
		/// A value of -1 marks an entry that applies to every part class; any other value limits
		/// the entry to that one class.
		/// </summary>
		private int m_qpdPartClassId;

		//-----------------------------------------------------------
		// Constructor
		//-----------------------------------------------------------
		public CRenamedParameter (string qmodelParamNameIn, string familyParamterNameIn, int pcId)
		{
			m_qmodelParamName    = qmodelParamNameIn;
			m_familyParamterName = familyParamterNameIn;
			m_qpdPartClassId	 = pcId;
		}

		//-----------------------------------------------------------
		// Destructor
		//-----------------------------------------------------------
		private void dtorCRenamedParameter ()
		{
		}

		//-----------------------------------------------------------
		// Getter and setter functions
		//-----------------------------------------------------------
		public string qmodelParamName
		{
			get
			{
				string qmodelParamName = m_qmodelParamName;
				return qmodelParamName;
			}
		}

		public string familyParamterName
		{
			get
			{
				string familyParamterName = m_familyParamterName;
				return familyParamterName;
			}
		}

		public int qpdPartClassId
		{
			get
			{
				int qpdPartClassId = m_qpdPartClassId;
				return qpdPartClassId;
			}
		}

		/// <summary>
		/// Dispose(false) does nothing; Dispose(true) only runs the empty cleanup hook.
		/// </summary>
		protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				// called by destructor
				dtorCRenamedParameter ();
			}
		}

		public void Dispose ()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	//----------------------------------------------------------------
	// A list of all parameter names
	//----------------------------------------------------------------
	public class CRenamedParameterCollector : IDisposable
	{
		/// <summary>
		/// Both lookups scan this list front to back, so list order decides which entry wins when
		/// several match.
		/// </summary>
		private List<CRenamedParameter> m_renamedParameterNames;

		//-----------------------------------------------------------
		// Constructor
		//-----------------------------------------------------------
		public CRenamedParameterCollector ()
		{
			init ();
		}

		//----------------------------------------------------------------------
		// Destructor
		//----------------------------------------------------------------------
		private void dtorCRenamedParameterCollector ()
		{
		}

		//----------------------------------------------------------------------
		// Gets the Qmodel parameter Name that corresponds to
		// the Family parameter Name.
		//----------------------------------------------------------------------
		public string getQmodelParameterName (string familyParameterName, int pcId)
		{
			string qmodelParam = null;

			// Enumerate all family parameter names
		    foreach (CRenamedParameter param in m_renamedParameterNames)
			{
				// Each entry is tested first for the exact class id and then for the -1 wildcard,
				// so the first matching entry in the list wins. In this table no name has both
				// kinds of row, so that order does not change any result. Example:
				// ("Collar_Length", 202) hits the second entry and returns "CL". ("Clearance Zone
				// Front Depth", 351) hits the wildcard row and returns "CZONF".
				if ((param.familyParamterName == familyParameterName) && (param.qpdPartClassId == pcId))
				{
					// return the corresponding qmodel parameter name
					qmodelParam = param.qmodelParamName;
					return qmodelParam;
				}
				else if ((param.familyParamterName == familyParameterName) && (param.qpdPartClassId == -1))
				{
					qmodelParam = param.qmodelParamName;
					return qmodelParam;
				}
			}

			// No corresponding parameter name found. Return the same value as passed
			// into this function.
			qmodelParam = familyParameterName;
			// Names are compared with ==, so the match is ordinal and case-sensitive. For example,
			// "collar_length" is not found and is returned as is, indistinguishable from a real
			// mapping to itself.
			return qmodelParam;
		}

		//----------------------------------------------------------------------
		// Gets the Family parameter Name that corresponds for the
		// Qmodel parameter Name
		//----------------------------------------------------------------------
		public string getFamilyParameterName (string qmodelParameterName, int pcId)
		{
			string familyParameterName = null;

			// Enumerate all family parameter names
			foreach (CRenamedParameter param in m_renamedParameterNames)
			{
				// "CL" and "CA" map to different family names depending on the class id, so pcId
				// picks the result. ("CL", 504) gives "MC Suspension Length", ("CA", 351) gives
				// "Grille_Rotation" and ("CA", 201) gives "Diffuser_Rotation".
				if ((param.qmodelParamName == qmodelParameterName) && (param.qpdPartClassId == pcId))
				{
					// return the family parameter name
					familyParameterName = param.familyParamterName;
					return familyParameterName;
				}
				else if ((param.qmodelParamName == qmodelParameterName) && (param.qpdPartClassId == -1))
				{
					familyParameterName = param.familyParamterName;
					return familyParameterName;
				}
			}

			// No corresponding parameter name found. Return the same value as passed
			// as the parameter to this function.
			familyParameterName = qmodelParameterName;
			// ("CL", 999) matches nothing because every CL row names a specific class, so "CL"
			// itself comes back.
			return familyParameterName;
		}

		//----------------------------------------------------------------------
		// Initialize all parameter names
		// This function is called by the constructor to
		// fill up the collection.
		//----------------------------------------------------------------------
		public void init ()
		{
            // A new list is created on each call, so calling init again rebuilds the table instead
            // of appending duplicate rows.
            m_renamedParameterNames = new List<CRenamedParameter>();

            // Fire Hood attributes										qpdPThe KlassenID für FireHood
			// connection					for Revit							FireHoodKlassenID (201: left, 202 right, 207 left selfclosing, 208 right selfclosing)
			m_renamedParameterNames.Add (new CRenamedParameter ("CL"   , "Collar_Length"		  , 201));
			// Each class id needs its own row; a class missing here gets no rename for CL or CA.
			m_renamedParameterNames.Add (new CRenamedParameter ("CL"   , "Collar_Length"		  , 202));
			m_renamedParameterNames.Add (new CRenamedParameter ("CL"   , "Collar_Length"		  , 207));
			m_renamedParameterNames.Add (new CRenamedParameter ("CL"   , "Collar_Length"		  , 208));
			m_renamedParameterNames.Add (new CRenamedParameter ("CA"   , "Diffuser_Rotation"	  , 201));
			m_renamedParameterNames.Add (new CRenamedParameter ("CA"   , "Diffuser_Rotation"	  , 202));
			m_renamedParameterNames.Add (new CRenamedParameter ("CA"   , "Diffuser_Rotation"	  , 207));
			m_renamedParameterNames.Add (new CRenamedParameter ("CA"   , "Diffuser_Rotation"	  , 208));
			// Grilles attributes										QpD KlassenID für Grilles
			// connection					for Revit						Grilles KlassenID (351: outlet, 353: inlet)
			m_renamedParameterNames.Add (new CRenamedParameter ("CL"   , "Collar_Length"		  , 351));
			m_renamedParameterNames.Add (new CRenamedParameter ("CL"   , "Collar_Length"		  , 353));
			m_renamedParameterNames.Add (new CRenamedParameter ("CA"   , "Grille_Rotation"		  , 351));
			m_renamedParameterNames.Add (new CRenamedParameter ("CA"   , "Grille_Rotation"		  , 353));

			// Services Zone Parameters
			// connection					for Revit
			m_renamedParameterNames.Add (new CRenamedParameter ("CZONC", "Clearance Zone Circular Radius"		  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("CZONF", "Clearance Zone Front Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("CZONB", "Clearance Zone Back Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("CZONL", "Clearance Zone Left Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("CZONR", "Clearance Zone Right Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("CZONH", "Clearance Zone Height Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("CZONU", "Clearance Zone Under Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("CZON1", "Clearance Zone Visibility"			  , -1));

			// Maintenance Zone Parameter
	        // connection					for Revit
			m_renamedParameterNames.Add (new CRenamedParameter ("MZONF", "Maintenance Zone Front Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZONB", "Maintenance Zone Back Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZONL", "Maintenance Zone Left Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZONR", "Maintenance Zone Right Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZONO", "Maintenance Zone Over Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZONU", "Maintenance Zone Under Depth"			  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZON1", "Maintenance Zone Front Visibility"		  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZON2", "Maintenance Zone Back Visibility"		  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZON3", "Maintenance Zone Left Visibility"		  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZON4", "Maintenance Zone Right Visibility"		  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZON5", "Maintenance Zone Top Visibility"		  , -1));
			m_renamedParameterNames.Add (new CRenamedParameter ("MZON6", "Maintenance Zone Bottom Visibility"		  , -1));

			// Steel cable
			m_renamedParameterNames.Add (new CRenamedParameter ("CL"   , "MC Suspension Length"					  , 504));
		}

		/// <summary>
		/// As in CRenamedParameter, only the true path does anything, and the hook it runs is
		/// empty.
		/// </summary>
		protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				// called by destructor
				dtorCRenamedParameterCollector ();
			}
		}

		public void Dispose ()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

/*
 * Holds a family parameter's definition on top of the inherited CParamDef fields. The constructors
 * fill the inherited name, parameter type and group. The class adds a link to an existing family
 * parameter that it overrides, and unit and spec ForgeTypeIds for analytical use. These values are
 * only stored and returned; nothing here validates or converts them. Disposal runs an empty
 * cleanup hook and then passes on to the base Dispose on both the true and the false path.
 */
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitCommonUtils
{
	public class CFamilyParamDef : CParamDef
	{
		// der UnitType für die analytischen Eigenschaften
		private ForgeTypeId m_unitTypeId = null;
		/// <summary>
		/// Both ForgeTypeIds stay null until their setters are called; no constructor assigns them.
		/// </summary>
		private ForgeTypeId m_specTypeId = null;
		// existierender Parameter, wenn überschrieben
		protected CFamilyParamDef m_associatedFamilyParam;

		public CFamilyParamDef (string name,
					ParameterType paramType,
					BuiltInParameterGroup group)
		{
			m_name               = name;
			m_parameterType      = paramType;
			m_group              = group;
			// No overridden parameter is linked until associatedFamilyParam is set.
			m_associatedFamilyParam = null;
		}

		//-----------------------------------------------------------
		// Default constructor
		//-----------------------------------------------------------
		public CFamilyParamDef (string name, ParameterType paramType)
			: this(name, paramType, BuiltInParameterGroup.INVALID)
		{
		}

		/// <summary>
		/// Only the link is cleared here; name, type and group keep whatever the base class gives
		/// them.
		/// </summary>
		public CFamilyParamDef()
		{
			m_associatedFamilyParam = null;
		}

		//-----------------------------------------------------------
		// Destructor
		//-----------------------------------------------------------
        private void dtorCFamilyParamDef ()
	    {
	    }

	    //-----------------------------------------------------------
	    // Getter and setter functions
	    //-----------------------------------------------------------

	    //----------------------------------------------------------------------
	    // MagiKolibri associated parameter
	    //----------------------------------------------------------------------
	    public CFamilyParamDef associatedFamilyParam
	    {
		    get
		    {
			   CFamilyParamDef param = m_associatedFamilyParam;
			   return param;
		    }

		    // Stores the reference as given, so null unlinks the overridden parameter again.
		    set { m_associatedFamilyParam = value; }
	    }

		/// <summary>
		///  analytisches Attribut: Einheit des Wertes
		/// </summary>
		public ForgeTypeId unitTypeId
		{
			get { return this.m_unitTypeId; }
			set { m_unitTypeId = value; }
		}

		/// <summary>
		///  analytisches Attribut: Spezifikation des Parameters
		/// </summary>
		public ForgeTypeId specTypeId
		{
			get
			{
				return this.m_specTypeId;
			}
			set { this.m_specTypeId = value; }
		}

		//----------------------------------------------------------------------
		// Destructor
		//----------------------------------------------------------------------
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				// The finally block makes sure the base class is disposed even if the cleanup hook
				// throws.
				try
				{
				this.dtorCFamilyParamDef();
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
	}
}

/*
 * Small data holders for the parameter utilities, and an exception for parameter handling.
 * CSharedParamGroup and CMagiParamEnum each pair an integer id with a name, and CAssociatedParam
 * pairs a name with a parameterType. All their fields are freely settable and unchecked.
 * EParamHandlingException carries a ParamHandlingStatus code and its own message, which the
 * overridden Message returns.
 */
using System;

namespace Welvidor.RevitCommonUtils
{
	//----------------------------------------------------------------
	// Definition of a shared parameter group
	//----------------------------------------------------------------
	public class CSharedParamGroup
	{
		// integer ID of the group defined in the management database
		private int m_id;
		// name of the shared parameter group
		private string m_name;

		//-----------------------------------------------------------
		// Getter methods 
		//-----------------------------------------------------------
		public string name
		{
			get
			{
				string name = m_name;
				return name;
			}
			set { m_name = value; }
		}

		public int id
		{
			get
			{
				int id = m_id;
				return id;
			}
			set	{m_id = value; }
		}
	}

	//----------------------------------------------------------------
	// Definition of a MagiKolibri Enumerationattribute
	//----------------------------------------------------------------
	public class CMagiParamEnum
	{
		//integer id in magi db
		private int m_id;
		// name of the attribute
		private string m_name;

		//-----------------------------------------------------------
		// Getter methods 
		//-----------------------------------------------------------
		public string name
		{
			get
			{
				string name = m_name;
				return name;
			}
			set { m_name = value; }
		}

		public int id
		{
			get
			{
				int id = m_id;
				return id;
			}
			set	{m_id = value; }
		}
	}

	public class CAssociatedParam
	{
		private parameterType m_type;
		private string m_name;

		//-----------------------------------------------------------
		// Getter methods 
		//-----------------------------------------------------------
		public string name
		{
			get
			{
				string name = m_name;
				return name;
			}
			set { m_name = value; }
		}

		public parameterType type
		{
			get
			{
				parameterType type = m_type;
				return type;
			}
			set	{m_type = value; }
		}
	}

	//---------------------------------------------------------------------
	// Exception for error handling
	//---------------------------------------------------------------------
	public class EParamHandlingException : Exception
	{
		/// <summary>
		/// Read-only once constructed; there is no setter.
		/// </summary>
		private ParamHandlingStatus m_errorCode;
		private string m_message;

		//------------------------------------------------------------------
		// Constructor
		//------------------------------------------------------------------
		public EParamHandlingException (ParamHandlingStatus errorCode, string message)
		{
			m_errorCode = errorCode;
			// string.Clone returns the same instance, so this keeps the caller's reference; a null
			// message throws NullReferenceException here.
			m_message   = (string) message.Clone ();
		}

		//------------------------------------------------------------------
		// Error code
		//------------------------------------------------------------------
		public ParamHandlingStatus errorCode
		{
			get
			{
				return m_errorCode;
			}
		}

		/// <summary>
		/// Overridden because the base Exception constructor is called without the message, so the
		/// base text would otherwise be the generic default.
		/// </summary>
		public override string Message
		{
			get
			{
				return m_message;
			}
		}
	}
}

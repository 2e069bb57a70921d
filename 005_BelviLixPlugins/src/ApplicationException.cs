/*
 * Serializable exception type for this namespace that only passes its three constructors through
 * to System.Exception and adds no members.
 */
using System;
using System.Runtime.Serialization;

namespace BelviLix.Plugins
{
	[Serializable]
	public class ApplicationException : Exception
	{
		public ApplicationException()
			: base()
		{
		}

		public ApplicationException( string message )
			: base( message )
		{
		}

		public ApplicationException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
	}
}

/*
 * Immutable description of a project system: an ID, a user code, a name, a system type and a pipe
 * system type, plus temperatures and a fluid density whose setters are private. Code and name are
 * stored apart and joined into Title as the code, a space, then the name in double quotes. The
 * JSON constructor splits that Title back into code and name, so Title's format and that parsing
 * must change together. The other overloads differ only in which optional values they take; values
 * not given are 0.0, or NONE for the pipe system type.
 */
using System;
using Newtonsoft.Json;

namespace BelviLix.Plugins
{
	public class BelviLixProjectSystem : IBelviLixProjectSystem
	{
		public const string ProjectSystemUndefined = "-1";

		private readonly string id;
		private readonly MagiDefines.EWA_SystemType systemTypeID;
		private readonly string name;
		private readonly string userCode;

		private readonly Utils.PipeSystemType pipeSystemType;

		/// <summary>
		/// Chains with string.Empty as the user code, so Title then starts with a space.
		/// </summary>
		public BelviLixProjectSystem(string id, string name, MagiDefines.EWA_SystemType systemTypeId) : this(id, name, systemTypeId, string.Empty)
		{
		}

		public BelviLixProjectSystem(string id, string name, MagiDefines.EWA_SystemType systemTypeId, string userCode)
		{
			this.id = id;
			this.name = name;
			this.systemTypeID = systemTypeId;
			this.userCode = userCode;
			// Without a pipe system type argument the type is NONE; FluidDensity is not assigned
			// here and keeps its default 0.0.
			pipeSystemType = Utils.PipeSystemType.NONE;

			Temp1 = 0.0;
			Temp2 = 0.0;
		}

		public BelviLixProjectSystem(string id, string name, MagiDefines.EWA_SystemType systemTypeId, string userCode, Utils.PipeSystemType pipeSystemType)
		{
			this.id = id;
			this.name = name;
			this.systemTypeID = systemTypeId;
			this.userCode = userCode;
			this.pipeSystemType = pipeSystemType;

			Temp1 = 0.0;
			Temp2 = 0.0;
			FluidDensity = 0.0;
		}

		public BelviLixProjectSystem(string id, string name, MagiDefines.EWA_SystemType systemTypeId, string userCode, Utils.PipeSystemType pipeSystemType, double temp1, double temp2)
		{
			this.id = id;
			this.name = name;
			this.systemTypeID = systemTypeId;
			this.userCode = userCode;
			this.pipeSystemType = pipeSystemType;

			Temp1 = temp1;
			Temp2 = temp2;
			FluidDensity = 0.0;
		}

		public BelviLixProjectSystem(string id, string name, MagiDefines.EWA_SystemType systemTypeId, string userCode, Utils.PipeSystemType pipeSystemType, double temp1, double temp2, double fluidDensity)
		{
			this.id = id;
			this.name = name;
			this.systemTypeID = systemTypeId;
			this.userCode = userCode;
			this.pipeSystemType = pipeSystemType;

			Temp1 = temp1;
			Temp2 = temp2;
			FluidDensity = fluidDensity;
		}

		/// <summary>
		/// Json.NET matches these parameters to JSON properties by name. Title therefore feeds
		/// title, and pipeSystemType arrives as the enum's integer value and is cast back. Temp1,
		/// Temp2 and FluidDensity are not set by this constructor.
		/// </summary>
		[JsonConstructor()]
		public BelviLixProjectSystem(string id, string title, MagiDefines.EWA_SystemType systemTypeID, int pipeSystemType)
		{
			this.id = id;
			// Example: for the title AB1 "Supply" the index is 3, so name is Supply" until the
			// trailing quote is cut, and code is AB1. If there is no space-quote pair, the index
			// is -1 and Substring(0, -1) below throws ArgumentOutOfRangeException.
			int index = title.IndexOf(" \"", StringComparison.Ordinal);
			string name = title.Substring(index + 2);
			if (name.EndsWith("\"", StringComparison.Ordinal))
			{
				name = name.Substring(0, name.Length - 1);
			}
			string code = title.Substring(0, index);
			var pipeSystemType1 = (Utils.PipeSystemType)pipeSystemType;
			this.name = name;
			userCode = code;
			this.systemTypeID = systemTypeID;
			this.pipeSystemType = pipeSystemType1;
		}

		public double Temp1
		{
			get; private set;
		}

		public double Temp2
		{
			get; private set;
		}

		public double FluidDensity
		{
			get; private set;
		}

		public string ID
		{
			get { return id; }
		}

		public string Title
		{
			get { return userCode + " \"" + name + "\""; }
		}

		public string UserCode
		{
			get { return userCode; }
		}

		public string Name
		{
			get { return name; }
		}

		public MagiDefines.EWA_SystemType SystemTypeID
		{
			get { return systemTypeID; }
		}

		public Utils.PipeSystemType PipeSystemType
		{
			get { return pipeSystemType; }
		}

		public override string ToString()
		{
			return name;
		}
	}
}

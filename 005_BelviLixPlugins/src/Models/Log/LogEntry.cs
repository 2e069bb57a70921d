using System;

namespace BelviLix.Plugins.Models.Log
{
	/// <summary>
	/// One line of a plug-in's operation log: when, which operation and what came of it.
	/// </summary>
	public class LogEntry
	{
		public LogEntry(string operation, string message)
		{
			Time = DateTime.Now;
			Operation = operation;
			Message = message;
		}

		public DateTime Time { get; }

		public string Operation { get; }

		public string Message { get; }

		public override string ToString()
		{
			return string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}", Time, Operation, Message);
		}
	}
}

/*
 * Formats one validation result as a block of fixed-width lines and appends it to the log file
 * given at construction; appendResult builds the header rows, appendMessages adds one row per
 * message, and saveToDisk writes the block.
 */
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using System;
using System.Collections.Generic;
using System.IO;

namespace Welvidor.RevitCommonUtils.RFAValidation
{
	public class RFAValidationLog
	{
		#region private members
		string m_path;
		#endregion

		#region constructor & deconstructor
		public RFAValidationLog(string path)
		{
			m_path = path;
		}
		#endregion

		public void appendMessages(COperationResult result, ref List<string> lines)
		{
			string format = "Messages:";
			foreach (COperationResultMessage msg in result)
			{
				// Negative widths left-align and pad each column; the label is written on the
				// first row only, so an empty result adds no Messages row at all.
				lines.Add(string.Format("{0,-15}{1,-10}{2,-40}{3,-100}", format, msg.typeDescription, msg.objectId, msg.description));
				format = "";
			}
		}

		public void appendResult(string rfaId, COperationResult result)
		{
			List<string> lines = new List<string>();

			lines.Add(string.Format("{0,-15}{1,-100}", "RFA:", rfaId));
			lines.Add(string.Format("{0,-15}{1,-10}", "Result:", result.resultDescription));

			appendMessages(result, ref lines);

			lines.Add("");

			saveToDisk(lines);
		}

		private void saveToDisk(List<string> lines)
		{
			Exception exception = null;
			try
			{
				// Creates the file if it does not exist; any exception is rethrown to the caller.
				File.AppendAllLines(m_path, lines);
			}
			catch (Exception ex)
			{
				exception = ex;
				throw exception;
			}
		}
	}
}

/*
 * Holds string parameters as key=value pairs and converts them to and from a semicolon-separated
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelviLix.Plugins
{
	public class QModelParameters
	{
		public QModelParameters() { }

		public QModelParameters(Dictionary<string, string> qmodelParamsDict)
		{
			foreach (var item in qmodelParamsDict)
			{
				qmodelParametersDictionary[item.Key] = item.Value;
			}
		}

		public QModelParameters(string qmodelParamsStr)
		{
			SetQModelParams(qmodelParamsStr);
		}

		private Dictionary<string, string> qmodelParametersDictionary = new Dictionary<string, string>();

		public void SetQModelParams(string qmodelParamsStr)
		{
			// Clearing first means a new string replaces all earlier pairs instead of merging with
			// them.
			qmodelParametersDictionary.Clear();
			foreach (var paramStr in qmodelParamsStr.Split(';'))
			{
				// Segments without exactly one '=' are dropped, so a trailing ';' or a=b=c adds
				// nothing, and a repeated key keeps its last value. Example: w=10;h=20; gives w
				// and h.
				var keyValuePair = paramStr.Split('='); // should only contain strings for key and value
				if (keyValuePair.Length == 2)
				{
					qmodelParametersDictionary[keyValuePair[0]] = keyValuePair[1];
				}
			}
		}

		public string GetQModelParams()
		{
			var result = new StringBuilder();
			foreach (var item in qmodelParametersDictionary)
			{
				// Every pair ends with ';', so the output parses back to the same pairs as long as
				// no key or value contains ';' or '='.
				result.Append(string.Format("{0}={1};", item.Key, item.Value));
			}
			return result.ToString();
		}

		public void SetQModelParam(string paramName, string paramValue)
		{
			qmodelParametersDictionary[paramName] = paramValue;
		}

		public string GetQModelParam(string paramName)
		{
			// A missing key and a key stored with an empty value both return string.Empty.
			string paramValue = string.Empty;
			if (qmodelParametersDictionary.TryGetValue(paramName, out paramValue))
			{
				return paramValue;
			}
			return string.Empty;
		}
	}
}

using System;
using System.Windows;

namespace BelviLix.Plugins.Revit.UI
{
	public class ErrorHandler
	{
		/// <summary>
		/// Base constructor
		/// </summary>
		public ErrorHandler()
		{
		}

        /// <summary>
        /// ErrorHandler to show when exception occur
        /// </summary>
        /// <param name="ex">Exception reason</param>
        /// <param name="applicationNameVersion">ApplicationNameVersion</param>
        public static void ShowErrorMessage(Exception ex, string applicationNameVersion)
        {
            // Shows only the exception message, with the application name and version as the
            // title.
            MessageBox.Show(ex.Message, applicationNameVersion);
        }
    }
}

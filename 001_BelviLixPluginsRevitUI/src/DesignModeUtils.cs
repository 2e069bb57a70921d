using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace BelviLix.Plugins.Revit.UI
{
	public static class DesignModeUtils
	{
		/// <summary>
		/// This determines whether the code is being invoked within the Visual Studio IDE.
		/// This is determined by checking if the Main application is Devenv.
		/// </summary>
		public static bool IsDesignModeControl(this Control control)
		{
			// The control argument is not read.
			return designMode;
		}
		public static bool IsDesignMode => designMode;
		/// <summary>
		/// Evaluated once per process, e.g. "DevEnv.exe" counts as design mode.
		/// </summary>
		static bool designMode = string.Equals(Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName), "devenv", StringComparison.OrdinalIgnoreCase);
	}
}

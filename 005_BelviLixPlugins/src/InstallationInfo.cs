/*
 * Lazily created singleton that reports the entry assembly's folder and version and the process
 * bitness.
 */
using System;
using System.IO;
using System.Reflection;

namespace BelviLix.Plugins
{
	public class InstallationInfo
	{

		private static object lockobject = new object();
		private static InstallationInfo instance = null;

		/// <summary>
		/// Double-checked locking: the outer test skips the lock once the instance exists, and the
		/// inner test stops two racing threads from both constructing it.
		/// </summary>
		public static InstallationInfo GetInstance()
		{
			if (instance == null)
			{
				lock (lockobject)
				{
					if (instance == null)
					{
						instance = new InstallationInfo();
					}
				}
			}
			return instance;
		}
		public static Assembly GetEntryAssembly()
		{
			Assembly entryApp = System.Reflection.Assembly.GetEntryAssembly();
			if(entryApp == null)
			{
				// GetEntryAssembly can return null, for example when the code is loaded from
				// unmanaged code. In that case the assembly that called this method is used.
				entryApp = System.Reflection.Assembly.GetCallingAssembly();
			}			
			return entryApp;
		}

        public string GetInstallationDirectory()
		{
			return Path.GetDirectoryName(GetEntryApplicationPath());
		}

		public int GetPEArchitecture()
		{
			return IntPtr.Size == 8 ? 64 : 32;
		}

		public Version GetApplicationVersion()
		{
			if (GetEntryAssembly() != null)
			{
				return GetEntryAssembly().GetName().Version;
			}
			return new Version("0.0.0.0");
		}

		private string GetEntryApplicationPath()
		{			
			if (GetEntryAssembly() != null)
			{
				// CodeBase is a file URI. UriBuilder.Path keeps escapes such as %20, which
				// UnescapeDataString turns back into spaces.
				UriBuilder name = new UriBuilder(GetEntryAssembly().CodeBase);
				return Uri.UnescapeDataString(name.Path);
			}
			throw new Exception("Can not get entry assembly.");
		}
	}
}

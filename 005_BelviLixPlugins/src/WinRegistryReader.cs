using Microsoft.Win32;

namespace BelviLix.Plugins
{
	/// <summary>
	/// Reads the install data that the setup writes under HKLM. A missing key or value gives an
	/// empty string.
	/// </summary>
	public static class WinRegistryReader
	{
		private const string CompanyKey = @"SOFTWARE\Welvidor Oy\";
		private const string RevitPluginsKey = CompanyKey + @"BelviLix-RS\";
		private const string UpdaterLocationsValue = "UpdaterLocationsUrl";
		private const string PluginGuidValue = "PluginGuid";

		public static string GetUpdaterLocationsUrl()
		{
			return ReadString(CompanyKey, UpdaterLocationsValue);
		}

		public static string GetPluginGuid(string pluginRegistrySubKey)
		{
			return ReadString(CompanyKey + pluginRegistrySubKey, PluginGuidValue);
		}

		public static string GetPluginGuidForRevit(string pluginRegistrySubKey)
		{
			return ReadString(RevitPluginsKey + pluginRegistrySubKey, PluginGuidValue);
		}

		private static string ReadString(string keyPath, string valueName)
		{
			using (var key = Registry.LocalMachine.OpenSubKey(keyPath))
			{
				return key?.GetValue(valueName) as string ?? string.Empty;
			}
		}
	}
}

/*
 * Finds a plugin's online user guide and opens it. The constructor reads a plugin GUID from the
 * registry according to the platform. Open asks PortalConnection first for the install-pack list
 * URL and then for the guide URL that matches that GUID. It shows a notice box whenever either
 * step returns nothing.
 */
using System;
using System.Linq;

namespace BelviLix.Plugins
{
	public class PluginHelp
	{
		public PluginHelp(string platform, string pluginRegistrySubKey)
		{
			Platform = platform;
			// Only the platforms mcaca and mcrev have GUID lookups. Any other value gives an empty
			// GUID, which makes Open show the notice at once.
			switch (Platform)
			{
				case "mcaca":
					PluginGuid = WinRegistryReader.GetPluginGuid(pluginRegistrySubKey);
					break;
				case "mcrev":
					PluginGuid = WinRegistryReader.GetPluginGuidForRevit(pluginRegistrySubKey);
					break;
				default:
					PluginGuid = String.Empty;
					break;
			}
		}

		public string Platform { get; set; }
		public string PluginGuid { get; set; }

		public void Open()
		{
			if (PluginGuid == string.Empty)
			{
				ShowHelpNotAvailable();
				return;
			}

			var portalConnection = new PortalConnection();
			var installRepoPath = portalConnection.GetInstallPacksUrl("Europe", Platform, "plugins");
			if (!string.IsNullOrEmpty(installRepoPath))
			{
				var userGuideUrl = portalConnection.GetUrlFromInstallPackages(installRepoPath, PluginGuid);
				if (!string.IsNullOrEmpty(userGuideUrl))
				{
					portalConnection.OpenUserGuide(userGuideUrl);
					return;
				}
			}

			ShowHelpNotAvailable();
		}

		private void ShowHelpNotAvailable()
		{
			System.Windows.MessageBox.Show("The user guide is not available for this plugin directly." + Environment.NewLine + "Please download the user guide from portal manually.", "Plugin online user guide", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
		}
	}
}

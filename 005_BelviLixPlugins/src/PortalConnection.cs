/*
 * Fetches XML over HTTP to find a plugin's user guide and shows the guide in a WPF window.
 * GetInstallPacksUrl walks an update-locations document to find a list URL.
 * GetUrlFromInstallPackages reads that list and picks the entry with a given GUID. OpenUserGuide
 * then displays the result. Both lookups swallow every exception and report failure as an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Serialization;

using System.Windows.Controls;

namespace BelviLix.Plugins
{
	public class PortalConnection
	{
		private const string DefaultBaseUrl = "http://updates.example/product/updatelocations/updatelocations.xml";
		public string GetInstallPacksUrl(string location, string programName, string listName)
		{
			try
			{
				// A URL from the registry overrides the built-in default.
				var customUrl = WinRegistryReader.GetUpdaterLocationsUrl();
				if (string.IsNullOrEmpty(customUrl))
				{
					customUrl = DefaultBaseUrl;
				}
				var xmlResult = GetDataFromUrl(customUrl);
				using (XmlReader updateLocations = XmlReader.Create(xmlResult))
				{
					// The expected nesting is Locations, then Location with Name, Program with
					// ProgramName, and List with ListName and URL. Each name element must come
					// before its sibling elements because ReadToFollowing only moves forward. The
					// first trimmed, case-sensitive match at each level wins.
					if (updateLocations.ReadToFollowing("Locations"))
					{
						while (updateLocations.ReadToFollowing("Location"))
						{
							XmlReader locationsSubTree = updateLocations.ReadSubtree();
							if (locationsSubTree.ReadToFollowing("Name"))
							{
								if (locationsSubTree.ReadElementContentAsString().Trim() == location)
								{
									while (locationsSubTree.ReadToFollowing("Program"))
									{
										XmlReader programsSubTree = locationsSubTree.ReadSubtree();

										if (programsSubTree.ReadToFollowing("ProgramName"))
										{
											if (programsSubTree.ReadElementContentAsString().Trim() == programName)
											{
												while (programsSubTree.ReadToFollowing("List"))
												{
													XmlReader listSubTree = programsSubTree.ReadSubtree();
													if (listSubTree.ReadToFollowing("ListName"))
													{
														if (listSubTree.ReadElementContentAsString().Trim() == listName)
														{
															if (listSubTree.ReadToFollowing("URL"))
															{
																return listSubTree.ReadElementContentAsString().Trim();
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}

			return string.Empty;
		}

		public string GetUrlFromInstallPackages(string url, string guid)
		{
			try
			{
				var result = GetDataFromUrl(url);
				// XmlSerializer expects an InstallPackArray root holding a products element whose
				// children are InstallPack elements.
				XmlSerializer serializer = new XmlSerializer(typeof(InstallPackArray), string.Empty);
				var installPacks = (InstallPackArray)serializer.Deserialize(result);

				// Braces are stripped so a registry-style {GUID} matches the bare Id. The
				// comparison is ordinal and case-sensitive, and a missing products element ends in
				// an exception that is caught below.
				var pluginGuid = guid.Trim(new char[] { '{', '}' });
				foreach (var item in installPacks.products)
				{
					if (item.Id.Equals(pluginGuid))
					{
						return item.DocumentURL;
					}
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}
			return string.Empty;
		}

		public void OpenUserGuide(string url)
		{
			WebBrowser webHelp = new WebBrowser();
			webHelp.Navigate(new Uri(url).AbsoluteUri);
			System.Windows.Window helpWindow = new System.Windows.Window { Content = webHelp };
			helpWindow.Show();
		}

		private Stream GetDataFromUrl(string url)
		{
			using (WebClient client = new WebClient())
			{
				return client.OpenRead(url);
			}
		}
	}
}

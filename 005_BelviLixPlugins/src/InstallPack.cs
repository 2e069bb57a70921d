/*
 * Shapes that PortalConnection fills from the install-package XML through XmlSerializer.
 */
namespace BelviLix.Plugins
{
	public class InstallPack
	{
		public string Id { get; set; }
		public string DocumentURL { get; set; }
	}

	public class InstallPackArray
	{
		public InstallPack[] products { get; set; }
	}
}

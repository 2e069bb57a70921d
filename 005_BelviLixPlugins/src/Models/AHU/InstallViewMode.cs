namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// Purpose of the install dialog; InstallAhu is the insert of a new unit.
	/// </summary>
	public enum InstallViewMode
	{
		INSERT = 0,
		InstallAhu = INSERT,
		UPDATE = 1,
		VIEW = 2
	}
}

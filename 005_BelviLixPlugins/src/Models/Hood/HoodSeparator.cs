namespace BelviLix.Plugins.Models.Hood
{
	/// <summary>
	/// A grease separator of a hood module: its type ("FS" is a blank) and number.
	/// </summary>
	public class HoodSeparator
	{
		public string SeparatorType { get; set; }

		public int Number { get; set; }
	}
}

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// How the dimensioning software is opened: for a new unit or to open (update) an existing
	/// one. NewNotHidden is a new unit with the program's window shown.
	/// </summary>
	public enum ConnectionMode
	{
		New = 0,
		Insert = New,
		Creating = New,
		Update = 1,
		Opening = Update,
		NewNotHidden = 2
	}
}

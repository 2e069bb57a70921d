namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// What is to be done with a unit or component in the drawing. The parts name the same action
	/// in two spellings; such names share a value.
	/// </summary>
	public enum UpdateActions
	{
		Create = 0,
		INSTALL = Create,
		Replace = 1,
		UPDATE = Replace,
		DELETED = 2,
		REMOVE = DELETED,
		Copy = 3,
		Move = 4,
		PARENT_UPDATED = 5,
		UPDATED_MANUALLY = 6
	}
}

namespace BelviLix.Plugins.Common
{
    /// <summary>
    /// How the spaces are picked in SpaceService.SpaceSelection.
    /// </summary>
    public enum RoomSelectionType
    {
        MEPSpaceSelection,
    }
}

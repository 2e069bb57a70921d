namespace BelviLix.Plugins.Models.Spaces
{
    /// <summary>
    /// How the spaces are picked in SpaceService.SpaceSelection: the platform's spaces, a room
    /// boundary drawn with lines, or a rectangle (area). The parts name the same kind in several
    /// spellings; such names share a value.
    /// </summary>
    public enum RoomSelectionType
    {
        MEPSpaceSelection = 0,
        Sys = MEPSpaceSelection,
        RevitSpace = MEPSpaceSelection,
        Poly = 1,
        LineBoundary = Poly,
        Room = Poly,
        Area = 2,
        Rectangle = Area,
    }
}

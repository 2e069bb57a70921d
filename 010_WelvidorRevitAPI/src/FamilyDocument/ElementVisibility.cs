namespace Welvidor.RevitAPI.FamilyDocument
{
    /// <summary>
    /// visibility of an elements.
    /// </summary>
    public enum ElementVisibility
    {
        /// <summary>
        /// Element visibility not defined.
        /// </summary>
        NotDefined = 1,
        
        /// <summary>
        /// Element is visible.
        /// </summary>
        Visible,
        
        /// <summary>
        /// Element is hidden.
        /// </summary>
        Hidden
    }
}

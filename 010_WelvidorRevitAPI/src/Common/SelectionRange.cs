namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Different selection modes for selecting the elements on which an action is performed.
    /// </summary>
    public enum SelectionRange
    {
        /// <summary>
        /// Elements of the current branch of a duct/pipe system.
        /// </summary>
        Branch,
        
        /// <summary>
        /// All elements directly connected to the current system.
        /// </summary>
        Network,
        
        /// <summary>
        /// All elements of the current the active view.
        /// </summary>
        All,
        
        /// <summary>
        /// All selected elements.
        /// </summary>
        Selection,
        
        /// <summary>
        /// All pre-selected elements.
        /// </summary>
        PreSelection,
        
        /// <summary>
        /// All elements of the same system.
        /// </summary>
        System,
        
        /// <summary>
        /// All elements of the current view.
        /// </summary>
        CurrentView
    }
}

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// Defines how some element properties (e.g. colors) are overridden (in a view).
    /// </summary>
    public enum OverrideType
    {
        /// <summary>
        /// No override.
        /// </summary>
        None,
        
        /// <summary>
        /// Projection Line Colors.
        /// </summary>
        ProjectionLineColor
    }
}

namespace Welvidor.RevitAPI.Geometry
{
    /// <summary>
    /// Commonly available line patterns.
    /// </summary>
    public enum CommonLinePatterns
    {
        /// <summary>
        /// Undefined line pattern. (e.g. no line pattern)
        /// </summary>
        Undefined,
        
        /// <summary>
        /// Dashed line pattern.
        /// </summary>
        Dash,

        /// <summary>
        /// Line pattern with alternating dashes and dots.
        /// </summary>
        DashDot,

        /// <summary>
        /// Solid (continuous) line pattern.
        /// </summary>
        Solid
    }
}

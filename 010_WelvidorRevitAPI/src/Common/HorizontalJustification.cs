namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Horizontal justification of an object.
    /// </summary>
    public enum HorizontalJustification
    {
        /// <summary>
        /// Center of the object.
        /// </summary>
        Center,
        
        /// <summary>
        /// Left side of the object.
        /// </summary>
        Left,
        
        /// <summary>
        /// Right side of the object.
        /// </summary>
        Right
    }
}

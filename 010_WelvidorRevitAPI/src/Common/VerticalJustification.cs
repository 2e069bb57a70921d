namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Vertical justification of an object.
    /// </summary>
    public enum VerticalJustification
    {
        /// <summary>
        /// Middle position of object in vertical direction.
        /// </summary>
        Middle,
        
        /// <summary>
        /// The bottom end of an object.
        /// </summary>
        Bottom,
        
        /// <summary>
        /// The top end of an object.
        /// </summary>
        Top
    }
}

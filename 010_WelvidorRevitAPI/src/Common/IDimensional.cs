using JetBrains.Annotations;

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Interface defining that an object holds dimension information.
    /// </summary>
    [PublicAPI]
    public interface IDimensional
    {
        /// <summary>
        /// Dimension data of an object.
        /// </summary>
        [PublicAPI]
        DimensionData Dimensions { get; set; }
    }
}

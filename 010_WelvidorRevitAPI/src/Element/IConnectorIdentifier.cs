using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// Identifies a connector by its number together with its flow direction and location.
    /// </summary>
    public interface IConnectorIdentifier
    {
        /// <summary>
        /// Number of the connector.
        /// </summary>
        int Id { get; }
        
        /// <summary>
        /// Direction of the connector, i.e. the flow direction.
        /// </summary>
        XYZ Direction { get; }
        
        /// <summary>
        /// Location of the connector.
        /// </summary>
        XYZ Location { get; }
    }
}

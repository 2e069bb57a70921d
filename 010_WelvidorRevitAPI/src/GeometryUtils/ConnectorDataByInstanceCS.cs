using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.GeometryUtils
{
    /// <summary>
    /// Helper class with necessary data to create an insert <see cref="FamilyInstance"/>.
    /// </summary>
    public class ConnectorDataByInstanceCS
    {
        /// <summary>
        /// Create new instance of helper class.
        /// </summary>
        /// <param name="originIn">Origin point for the insert movement</param>
        /// <param name="hostFaceNormalIn">Normal to some plane - in this case normal to the plane.</param>
        /// <param name="xDirIn">Direction for the insert. Normaly this is the facing orientation of the connector.</param>
        /// <param name="projectConnectorIn">Connector of <see cref="MEPCurve"/> that will be connected to.</param>
        public ConnectorDataByInstanceCS(
            XYZ originIn,
            XYZ hostFaceNormalIn,
            XYZ xDirIn,
            Connector projectConnectorIn)
        {
            // Only holds the values; nothing is validated or normalized here.
            Origin = originIn;
            HostFaceNormal = hostFaceNormalIn;
            XDir = xDirIn;
            ProjectConnector = projectConnectorIn;
        }

        /// <summary>
        /// Origin point for the insert movement
        /// </summary>
        public XYZ Origin { get; private set; }
        /// <summary>
        /// Normal to some plane - in this case normal to the plane.
        /// </summary>
        public XYZ HostFaceNormal { get; private set; }
        /// <summary>
        /// Direction for the insert. Normaly this is the facing orientation of the connector.
        /// </summary>
        public XYZ XDir { get; private set; }
        /// <summary>
        /// Connector of <see cref="MEPCurve"/> that will be connected to.
        /// </summary>
        public Connector ProjectConnector { get; private set; }
    }
}

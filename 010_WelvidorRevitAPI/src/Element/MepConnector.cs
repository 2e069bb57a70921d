namespace Welvidor.RevitAPI.Element {
    using Autodesk.Revit.DB;
    /// <summary>
    /// Connector of a MEP Element collecting information of connector sizes and types.
    /// </summary>
    public class MepConnector {

        /// <summary>
        /// Initializes a new instance of the <see cref=" MepConnector"/> class.
        /// </summary>
        public MepConnector() {
        }
    }
}

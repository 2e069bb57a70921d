using System.Linq;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Additional family settings that do not fit into other categories.
    /// </summary>
    public class CFamilySettingNames
    {
        /// <summary>
        /// The category for Qpd connector information when loading from Qpd service to Revit.
        /// </summary>
        public static string QpdConnectorInfo { get { return "QpdConnectorInfo"; } }

        /// <summary>
        /// The category for product attachments when loading from Qpd service to Revit.
        /// The value is a XML file as a number of CAttachmentInfo objects.
        /// </summary>
        public static string ProductAttachmentsXML { get { return "ProductAttachmentsXML"; } }
    }

}

using Autodesk.Revit.DB;

namespace BelviLix.Plugins.Revit.Shunt
{
    public partial class ShuntRevitService
    {
        /// <summary>
        /// Stores the shunt XML in the element's settings, where GetXmlData reads it back. Must run
        /// inside a transaction.
        /// </summary>
        private void SetXmlData(Element element, string xmlData)
        {
            RevitUtils.SetElementMetaData(element, ShuntDimensioningXml, xmlData);
        }
    }
}

using Autodesk.Revit.DB;
using Welvidor.RevitAPI.ExtStorage;
using Welvidor.RevitCommonUtils;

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
            var settings = new ElementSettings(element, CSchemaFactory.GetSchema(CSchemaFactory.SchemaId_ElementSettings));
            settings.SetValue(ShuntDimensioningXml, xmlData);
            settings.SaveSettings();
        }
    }
}

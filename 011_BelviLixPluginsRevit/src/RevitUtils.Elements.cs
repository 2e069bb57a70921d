using System.Collections.Generic;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.ExtStorage;
using Welvidor.RevitCommonUtils;

namespace BelviLix.Plugins.Revit
{
    public static partial class RevitUtils
    {
        /// <summary>
        /// Stores the data under the key in the element's settings, where GetElementMetaData reads
        /// it back. Must run inside a transaction.
        /// </summary>
        public static void SetElementMetaData(Element element, string dataKey, string data)
        {
            if (element == null)
            {
                return;
            }

            var settingsManager = new ElementSettings(element, CSchemaFactory.GetSchema(CSchemaFactory.SchemaId_ElementSettings));
            settingsManager.SetValue(dataKey, data);
            settingsManager.SaveSettings();
        }

        /// <summary>
        /// The curves of the line elements, in the given order; other elements are skipped.
        /// </summary>
        public static List<Curve> GetLinesFromElements(List<Element> elements)
        {
            var lines = new List<Curve>();
            foreach (Element element in elements)
            {
                if (element is CurveElement curveElement && curveElement.GeometryCurve != null)
                {
                    lines.Add(curveElement.GeometryCurve);
                }
            }

            return lines;
        }
    }
}

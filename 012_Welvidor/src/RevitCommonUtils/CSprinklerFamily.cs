using System.Linq;
using System.Resources;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;
using Welvidor.SymbolUtils;
using Color = System.Windows.Media.Color;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Class for creating families of products from library
    /// </summary>
    public class CSprinklerFamily : CSewerPointFamily
    {
        /// <summary>
        /// These fields store sprinkler data. The release temperature is held in degrees Celsius,
        /// as the _C suffix shows, and the response time is kept as text, not as a number.
        /// </summary>
        protected double m_kfactor;
        protected double m_releaseTemperature_C;
        protected string m_responseTime;
    }
}

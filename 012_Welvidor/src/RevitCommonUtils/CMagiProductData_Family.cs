using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Element;

namespace Welvidor.RevitCommonUtils
{
    public partial class CMagiProductData
    {
        /// <summary>
        /// A family keeps its product data on its types: the first type that has it gives it.
        /// </summary>
        private void collectFamilyQData()
        {
            Family family = m_elem as Family;
            if (family == null)
            {
                return;
            }
            foreach (FamilySymbol symbol in family.Symbols())
            {
                string qpdhex = new CMagiProductData(symbol).qpdHex;
                if (!string.IsNullOrEmpty(qpdhex))
                {
                    m_qData = new CQbDataConverter(qpdhex);
                    return;
                }
            }
        }
    }
}

using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CAhuFamilyCreator
    {
        /// <summary>
        /// Reads "x,y,z" (as convertDimensionsToString writes it); false when the text is not three numbers.
        /// </summary>
        public static bool convertStringToXYZ(string value, ref XYZ xyz)
        {
            double x = 0, y = 0, z = 0;
            string[] parts = value != null ? value.Split(',') : new string[0];
            if (parts.Length != 3 || !StaticUtils.StringToDouble(parts[0], ref x)
                || !StaticUtils.StringToDouble(parts[1], ref y) || !StaticUtils.StringToDouble(parts[2], ref z))
            {
                return false;
            }
            xyz = new XYZ(x, y, z);
            return true;
        }

        /// <summary>
        /// The families of the unit described by the XML file.
        /// </summary>
        protected override bool createFamilies(List<FamilySymbol> familySymbols)
        {
            List<FamilySymbol> symbols = new CPluginAhuCreator(m_app, m_project, m_templateFolder, File.ReadAllText(m_xmlFilePath)).CreateFamilies();
            if (symbols == null)
            {
                return false;
            }
            familySymbols.AddRange(symbols);
            return true;
        }

        private void destroy()
        {
            if (m_xmlParser != null)
            {
                m_xmlParser.Dispose();
                m_xmlParser = null;
            }
        }
    }
}

/*
 * Base for classes that build AHU families. Subclasses get the Revit application, the project
 * document and a template folder through protected fields, and implement createFamilies for a list
 * of family symbols. The static getConnectorData parses connector descriptions for any caller.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Welvidor.RevitCommonUtils.Trace;
using ComboBox = System.Windows.Forms.ComboBox;
using TextBox = System.Windows.Forms.TextBox;
using Welvidor.SymbolUtils;

namespace Welvidor.RevitCommonUtils
{
    public abstract class CAhuFamilyCreatorBase
    {
        protected Autodesk.Revit.ApplicationServices.Application m_app = null;
        protected Document m_project = null;
        protected string m_templateFolder = string.Empty;

        protected abstract bool createFamilies(List<FamilySymbol> familySymbols);

        /// <summary>
        /// Reads the AHU data a connector's description carries: "name;dimension;elevation;role".
        /// False when the description holds no such data.
        /// </summary>
        public static bool getConnectorData(Connector connector, ref string connectorName, ref double dimension, ref double elevation, ref int role)
        {
            // A null description becomes an empty array, so it fails the four-part check like any
            // malformed text.
            string[] parts = connector.Description != null ? connector.Description.Split(';') : new string[0];
            double d = 0, e = 0;
            int r = 0;
            if (parts.Length != 4 || !StaticUtils.StringToDouble(parts[1], ref d) || !StaticUtils.StringToDouble(parts[2], ref e) || !int.TryParse(parts[3], out r))
            {
                return false;
            }
            // The outputs are set only after all parts parse, so on false the caller's ref values
            // stay unchanged.
            connectorName = parts[0];
            dimension = d;
            elevation = e;
            role = r;
            return true;
        }
    }
}

/*
 * AHU plugin family that exposes its XML block, its connector parameter names and the inherited
 * native model pointer. addDocumentToFamilyParams ignores any document whose type is not exactly
 * "url"; the comparison is case-sensitive, so "URL" is ignored. A matching document's description
 * is cleaned into a Revit parameter name and added as a URL parameter in the data group. The
 * parameter is bound to the family's category, with the document value in the binding.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;

using Autodesk.Revit.DB;

using Welvidor.RevitCommonUtils.Plugins;

namespace Welvidor.RevitCommonUtils
{
    public class CPluginAhuFamily : CProductFamily
    {
        protected XPathNavigator m_xmlBlock;
        protected Dictionary<int, string> m_connectorParamNames;
        protected CPluginAhu m_unit;

        public unsafe CGmModel* gmModel
        {
            get
            {
                return m_gmModel;
            }
        }

        public XPathNavigator xmlBlock
        {
            get
            {
                return m_xmlBlock;
            }
        }
        public Dictionary<int, string> connectorParamNames
        {
            get
            {
                return m_connectorParamNames;
            }
        }

        protected void addDocumentToFamilyParams(CAhuDocument doc)
        {
            CFamilyParamDef famParam = null;
            string revitParameterName;
            //
            // Params to be used to store PDF document URLs, an generic information
            //
            if (!doc.type.Equals("url"))
            {
                // not a web document disregard
                return;
            }
            // Documents whose cleaned descriptions match each add their own definition under the
            // same name.
            revitParameterName = doc.description;
            StaticUtils.RemoveIllegalRevitCharacters(ref revitParameterName);
            famParam = new CFamilyParamDef(revitParameterName, ParameterType.URL, BuiltInParameterGroup.PG_DATA);
            famParam.categoryBindings.Add(new CCategoryBinding(builtInCategory, false, false, doc.value, ""));
            // Appends to the inherited list without checking for an existing entry.
            m_familyParams.Add(famParam);
        }
    }

}

/*
 * Builds the single CParamDefs object when it is first used and hands out that same object
 * afterwards. The object is constructed from the Revit application, filled from the embedded
 * definitions XML, and then given its external definitions. It is stored in sm_instance only after
 * every step has finished. The file also reads the plugin's shared parameter file path from the
 * registry and caches it. Two helpers turn the children of one XML definition element into a
 * shared or a family parameter definition, and both hand the common child elements to
 * readDefinition.
 */
using System;
using System.Xml.XPath;

namespace Welvidor.RevitCommonUtils
{
    public partial class CParamDefs
    {
        /// <summary>
        /// The one set of definitions: on first use read from the embedded ParameterDefinitions XML
        /// and bound to the plugin's shared parameter file. A failure throws EParamHandlingException
        /// and leaves no instance, so the next call tries again.
        /// </summary>
        public static CParamDefs instance(Autodesk.Revit.ApplicationServices.Application app)
        {
            if (sm_instance == null)
            {
                CParamDefs defs = new CParamDefs(app);
                using (CXmlParser xml = new CXmlParser())
                {
                    if (!xml.openXmlForRead(CResourcesXMLManger.ParameterDefinitionsXML))
                    {
                        throw new EParamHandlingException(ParamHandlingStatus.InternalDefinitionFileInvalid, xml.errorDesc());
                    }
                    defs.readXML(xml);
                }
                // This runs after the using block, so the XML parser is already disposed when the
                // external definitions are read.
                defs.readExternalDefinitions();
                sm_instance = defs;
            }
            return sm_instance;
        }

        /// <summary>
        /// The plugin's shared parameter file, as the registry names it (null when it does not).
        /// </summary>
        public string defaultSharedParamFilePath
        {
            get
            {
                // Only a successful registry read is cached. If the value is missing, the field
                // stays null and the registry is queried again on the next access.
                if (m_defaultSharedParamFilePath == null)
                {
                    string path = null;
                    // The key is the two version-information strings joined together. The helper
                    // fills path by ref and returns whether it found the value.
                    if (StaticUtils.readStringFromRegistry(MagiRevitVersionInformation.getBelvilixRegistryKeyName() + MagiRevitVersionInformation.getAppRegKey(), "SharedParameterFile", ref path))
                    {
                        m_defaultSharedParamFilePath = path;
                    }
                }
                return m_defaultSharedParamFilePath;
            }
        }

        /// Internal shared parameter definition: the common elements and the shared ones
        protected CSharedParamDef readSharedParamDefinition(XPathNavigator nav)
        {
            // CreateNavigator returns an independent copy, so stepping through the children does
            // not move the caller's navigator.
            XPathNavigator definitionNav = nav.CreateNavigator();
            CSharedParamDef shared = new CSharedParamDef();
            // readDefinition takes a CParamDef by ref, so the shared definition is passed through
            // this base-typed variable, and the method returns shared.
            CParamDef definition = shared;

            // An element with no child nodes yields null rather than an empty definition.
            if (!definitionNav.MoveToFirstChild())
            {
                return null;
            }
            // The loop below matches only the shared-specific names; any other child, including
            // the common ones, falls through every branch unchanged.
            readDefinition(definitionNav, ref definition);
            do
            {
                if (definitionNav.LocalName.Equals("Guid"))
                {
                    // The Guid constructor throws FormatException on malformed text, and that
                    // exception propagates out of instance.
                    shared.guid = new Guid(definitionNav.Value);
                }
                else if (definitionNav.LocalName.Equals("Group"))
                {
                    shared.sharedParamGroup = definitionNav.Value;
                }
                else if (definitionNav.LocalName.Equals("Visible"))
                {
                    // ValueAsBoolean accepts the XML boolean forms true, false, 1 and 0; any other
                    // text throws.
                    shared.isVisible = definitionNav.ValueAsBoolean;
                }
                else if (definitionNav.LocalName.Equals("UserModifiable"))
                {
                    shared.isUserModifiable = definitionNav.ValueAsBoolean;
                }
                else if (definitionNav.LocalName.Equals("ToolTip"))
                {
                    shared.toolTip = definitionNav.Value;
                }
            } while (definitionNav.MoveToNext());
            return shared;
        }

        /// Internal family parameter definition
        protected CFamilyParamDef readFamilyParamDefinition(XPathNavigator nav)
        {
            XPathNavigator definitionNav = nav.CreateNavigator();
            // The object is created as a CFamilyParamDef but held as CParamDef so that it can be
            // passed by ref to readDefinition.
            CParamDef definition = new CFamilyParamDef();

            if (!definitionNav.MoveToFirstChild())
            {
                return null;
            }
            readDefinition(definitionNav, ref definition);
            return (CFamilyParamDef)definition;
        }
    }
}

/*
 * Keeps the plugin's parameter definitions in memory and moves them between an XML document, a
 * Revit shared parameter file and the callers that look them up. Family and shared definitions are
 * stored in dictionaries keyed by their integer parameter id. The shared definitions also get a
 * guid index. Groups and two id/name enumerator lists are kept alongside, and every external
 * definition of the default shared parameter file is indexed by name. readXML fills the internal
 * collections, and writeXML writes them back in the same element and attribute layout.
 * readExternalDefinitions then links each shared definition to the file entry with the same GUID
 * and throws if any stays unlinked. The lookup methods return definitions by id, guid, name, part
 * class or built-in category, and failures surface as EParamHandlingException or a
 * ParamHandlingStatus value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// An utility for handling magi parameters. Class ensures that correct parameter definitions are always used.
    /// </summary>
    /// The class contains collections for all parameter definitions. Each collection is indexed
    /// with magi parameter enumerators to ensure that correct parameter definition is used.
    /// 
    /// Magi parameter handling in parameter sheet:
    /// Parameter enumerators are extracted from the name of the shared/family parameter based on delimiters.
    /// Shared/family parameter addition is entirely based on these enumerators. When shared or family parameter
    /// is added to the part with magi plugin, an overriding class object handling parameter should be created
    /// from part object. This object object should add the parameter (by calling the method here) when:
    /// 1) part object is created, if the only one part is added
    /// 2) if multiple parts added, the add is called after part creation
    /// No other code modules should add shared or family parameters to a magi part object
    ///
    /// To check for the presence of a magi parameter, call methods in parameters.cs
    ///
    /// Magi project parameter handling
    /// Magi project contains an advanced sheet, where magi project parameter enumerates can be selected (also copy etc).
    /// Parameter enumerators are extracted from the name of shared parameters based on delimiters.
    ///
    /// Runtime parameter info handling
    /// When a runtime parameter is loaded, its information should be compared with data of this object to check that
    /// it is correct. Generally if the param id is invalid -> parameter should not be used. Now, anything can happen
    /// with parameter names and definitions but as long as id stays, it is a valid parameter.
    ///
    public partial class CParamDefs : IDisposable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="app"> Handle to application </param>
        public CParamDefs( Autodesk.Revit.ApplicationServices.Application app )
        {
            // Every collection starts empty and the default file path starts null, so nothing is
            // read here. readXML must run before readExternalDefinitions, because the latter links
            // external definitions only to shared definitions already present in
            // m_sharedParamDefinitions and then requires each of them to have been linked.
            m_application = app;
            m_sharedParamDefinitions = new Dictionary<int, CSharedParamDef>();
            m_familyParamDefinitions = new Dictionary<int, CFamilyParamDef>();
            m_sharedParamGuids = new Dictionary<Guid, CSharedParamDef>();
            m_groups = new List<CSharedParamGroup>();
            m_paramIds = new List<CMagiParamEnum>();
            m_sharedParamIds = new List<CMagiParamEnum>();
            m_externalDefinitions = new Dictionary<string, Autodesk.Revit.DB.ExternalDefinition>();
            m_defaultSharedParamFilePath = null;
            m_renamedParameterSet = new CRenamedParameterCollector();
            m_paramTypeToStringMap = new Dictionary<Autodesk.Revit.DB.ParameterType, string>();
            // Fills the ParameterType to string map once; its Dictionary.Add calls would throw if
            // it ran a second time on the same instance, since every key would already be present.
            // The boolean it returns is ignored.
            collectParameterTypeStrings();
        }

        /// <summary>
        /// Is shared parameter definition dictionary
        /// </summary>
        public Dictionary<int, CSharedParamDef> sharedParamDefinitions
        {
            // Replacing the dictionary through the setter does not touch m_sharedParamGuids, so
            // definition(Guid) keeps answering from the entries that readXML added.
            get { return m_sharedParamDefinitions; }
            set { m_sharedParamDefinitions = value; }
        }

        /// <summary>
        /// Is shared parameter definition dictionary indexed with guids
        /// </summary>
        public Dictionary<Guid, CSharedParamDef> sharedParamGuids
        {
            // Filled only in readXML, next to m_sharedParamDefinitions and with the same
            // definition objects, so both indexes point at one shared object per parameter read
            // from XML.
            get { return m_sharedParamGuids; }
        }

        /// <summary>
        /// Is family parameter definition dictionary
        /// </summary>
        public Dictionary<int, CFamilyParamDef> familyParamDefinitions
        {
            // Replacing this dictionary changes what definition(CParamId), getFamilyParameters and
            // writeXML see, because all of them read m_familyParamDefinitions.
            get { return m_familyParamDefinitions; }
            set { m_familyParamDefinitions = value; }
        }

        /// <summary>
        /// Is external definition dictionary
        /// </summary>
        public Dictionary<string, Autodesk.Revit.DB.ExternalDefinition> externalDefinitions
        {
            // Keyed by ExternalDefinition.Name and filled by readExternalDefinitions with every
            // definition in the default file, visible or hidden. A name occurs at most once,
            // because a repeated name makes that method throw.
            get { return m_externalDefinitions; }
        }

        /// <summary>
        /// Collects parameters from active shared parameter file
        /// </summary>
        public List<Autodesk.Revit.DB.ExternalDefinition> activeSharedParameterDefinitions
        {
            get
            {
                List<Autodesk.Revit.DB.ExternalDefinition> definitions = null;
                Autodesk.Revit.DB.ExternalDefinition extDef = null;
                Autodesk.Revit.DB.DefinitionFile parameterFile = null;
                Autodesk.Revit.DB.DefinitionGroup group = null;
                Autodesk.Revit.DB.Definition definition = null;
                IEnumerator<Autodesk.Revit.DB.Definition> edef = null;
                IEnumerator<Autodesk.Revit.DB.DefinitionGroup> egroup = null;

                // The list is created before the file is opened, so when OpenSharedParameterFile
                // returns null the caller receives an empty list rather than null.
                definitions = new List<Autodesk.Revit.DB.ExternalDefinition>();
                try
                {
                    // Reads whichever file the application is configured for at the moment; unlike
                    // getSharedParameterDefinitions and readExternalDefinitions, the
                    // SharedParametersFilename setting is not changed here.
                    parameterFile = m_application.OpenSharedParameterFile();
                    if (parameterFile == null)
                    {
                        return definitions;
                    }
                    // The using blocks dispose both enumerators even when a Revit call inside the
                    // loops throws, before the catch below runs.
                    using (egroup = parameterFile.Groups.GetEnumerator())
                    {
                        while (egroup.MoveNext())
                        {
                            group = egroup.Current;
                            using (edef = group.Definitions.GetEnumerator())
                            {
                                while( edef.MoveNext() )
                                {
                                    definition = edef.Current;
                                    extDef = definition as Autodesk.Revit.DB.ExternalDefinition;
                                    // Only definitions with Visible set are returned, so hidden
                                    // entries of the file never reach the caller of this property.
                                    if (extDef != null && extDef.Visible)
                                    {
                                        definitions.Add(extDef);
                                    }
                                }
                            }
                        }
                    }
                }
                catch ( Autodesk.Revit.Exceptions.InternalException )
                {
                    // Only a Revit InternalException is translated, into SharedParamFileInvalid;
                    // exceptions of other types pass through unchanged.
                    throw new EParamHandlingException( ParamHandlingStatus.SharedParamFileInvalid, "Shared parameter file is invalid" );
                }

                return definitions;
            }
        }

        /// <summary>
        /// Is list of shared parameter groups
        /// </summary>
        public List<CSharedParamGroup> groups
        {
            get { return m_groups; }
            set { m_groups = value; }
        }

        /// <summary>
        /// Is list of magi parameter id's
        /// </summary>
        public List<CMagiParamEnum> paramIds
        {
            // readXML appends ParamId elements to this list without clearing it first, and
            // writeXML writes it under a ParamIds wrapper, so assigning a new list replaces what
            // gets saved.
            get { return m_paramIds; }
            set { m_paramIds = value; }
        }

        /// <summary>
        /// Is list of magi shared parameter id's
        /// </summary>
        public List<CMagiParamEnum> sharedParamIds
        {
            // Same layout as paramIds, but serialized as SharedParamId elements under a
            // SharedParamIds wrapper; readXML keeps the two lists apart only by that element name.
            get { return m_sharedParamIds; }
            set { m_sharedParamIds = value; }
        }

        /// <summary>
        /// Is renamed parameter collection
        /// </summary>
        public CRenamedParameterCollector renamedParameterSet
        {
            // Created once in the constructor and never replaced, so all callers share the same
            // collector object.
            get { return m_renamedParameterSet; }
        }

        /// <summary>
        /// Is map of name mappings from original shared parameter names to container specific names
        /// </summary>
        public Dictionary<string, string> originalSharedParamNameMap
        {
            get
            {
                Dictionary<string, string> map = null;

                // Built anew on each read: original name maps to the name currently on the linked
                // external definition, e.g. a definition whose original name is A and whose file
                // entry is now called B yields A to B. Every definition must already have
                // externalDefinition set, and two definitions with the same originalName make
                // Dictionary.Add throw ArgumentException.
                map = new Dictionary<string, string>();
                foreach (CSharedParamDef def in m_sharedParamDefinitions.Values)
                {
                    map.Add(def.originalName, def.externalDefinition.Name);
                }
                return map;
            }
        }

        /// <summary>
        /// Returns family parameter definition
        /// </summary>
        /// <param name="paramId"> Parameter id </param>
        /// <returns> Parameter definition handle </returns>
        public CFamilyParamDef definition(CParamId paramId)
        {
            CFamilyParamDef def = null;
            def = null;
            // The enum value is cast to int to match the key, which is the integer read from the
            // MagiParameter element. A missing key throws InternalDefinitionNotFound instead of
            // returning null, unlike the Guid and name overloads.
            if (!m_familyParamDefinitions.TryGetValue((int)paramId, out def))
            {
                throw new EParamHandlingException(ParamHandlingStatus.InternalDefinitionNotFound, "Internal family parameter definition not found");
            }
            return def;
        }

        /// <summary>
        /// Shared parameter definition based on Guid
        /// </summary>
        /// <param name="guid"> Parameter guid </param>
        /// <returns> Parameter definition handle, or null if not found </returns>
        public CSharedParamDef definition(Guid guid)
        {
            CSharedParamDef def = null;
            def = null;
            // An unknown guid returns null, since TryGetValue leaves def at the default of a
            // reference type.
            m_sharedParamGuids.TryGetValue(guid, out def);
            return def;
        }

        /// <summary>
        /// Shared parameter definition based on parameter name
        /// </summary>
        /// <param name="name"> Name </param>
        /// <param name="searchName"> Should name be searched </param>
        /// <param name="searchOriginalName"> Should original name be searched </param>
        /// <returns> Parameter definition handle </returns>
        /// Searching by original name is useful when storage file is changed
        public CSharedParamDef definition(string name, bool searchName, bool searchOriginalName)
        {
            CSharedParamDef def = null;
            def = null;
            // The current name is tried first through definition(string); the original name is
            // searched only when that step is disabled or finds nothing. With both flags false the
            // result is null. For example, with both flags true, name X matches a definition named
            // X before one whose originalName is X.
            if (searchName)
            {
                def = definition(name);
                if (def != null)
                {
                    return def;
                }
            }
            if (searchOriginalName)
            {
                // Linear scan in dictionary enumeration order; the first definition whose
                // originalName equals name with ordinal, case-sensitive comparison is returned.
                foreach (CSharedParamDef d in m_sharedParamDefinitions.Values)
                {
                    if (d.originalName == name)
                    {
                        def = d;
                        return def;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Shared parameter definition based on parameter name
        /// </summary>
        /// <param name="name"> Name </param>
        /// <returns> Parameter definition handle </returns>
        public CSharedParamDef definition(string name)
        {
            // Linear scan in dictionary enumeration order; the first exact, case-sensitive match
            // wins, so when two definitions share a name only the first one enumerated can be
            // returned here.
            foreach (CSharedParamDef d in m_sharedParamDefinitions.Values)
            {
                if (d.name == name)
                {
                    return d;
                }
            }
            return null;
        }

        /// <summary>
        /// Shared parameter definition
        /// </summary>
        /// <param name="paramId"> Parameter id </param>
        /// <returns> Parameter definition handle </returns>
        public CSharedParamDef definition(CSharedParamId paramId)
        {
            CSharedParamDef def = null;
            def = null;
            // Same int-cast lookup as the CParamId overload but against the shared dictionary; a
            // missing id throws InternalDefinitionNotFound rather than returning null.
            if (!m_sharedParamDefinitions.TryGetValue((int)paramId, out def))
            {
                throw new EParamHandlingException(ParamHandlingStatus.InternalDefinitionNotFound, "Internal shared parameter definition not found");
            }
            return def;
        }

        /// <summary>
        /// Return all shared parameters assigned to particular partclass
        /// </summary>
        /// <param name="partClassId"> Partclass id </param>
        /// <param name="isProject"> Is parameter project parameter </param>
        /// <returns> List of parameter definitions </returns>
        public List<CSharedParamDef> getSharedParameters( int partClassId, bool isProject )
        {
            List<CSharedParamDef> sortedDefs = null;
            sortedDefs = new List<CSharedParamDef>();
            // Each definition is tested against each of its part class bindings and added once per
            // binding that matches both the id and the project flag, so a definition with two
            // matching bindings appears twice. The result follows dictionary enumeration order and
            // is empty, never null, when nothing matches.
            foreach (CSharedParamDef def in m_sharedParamDefinitions.Values)
            {
                foreach (CPartClassBinding cb in def.partClassBindings)
                {
                    if( cb.partClassId == partClassId && cb.isProject == isProject )
                    {
                        sortedDefs.Add( def );
                    }
                }
            }
            return sortedDefs;
        }

        /// <summary>
        /// Return all shared parameters assigned to particular category
        /// </summary>
        /// <param name="category"> Category </param>
        /// <param name="isProject"> Is parameter project parameter </param>
        /// <returns> List of parameter definitions </returns>
        public List<CSharedParamDef> getSharedParameters(Autodesk.Revit.DB.BuiltInCategory category, bool isProject)
        {
            List<CSharedParamDef> sortedDefs = null;
            sortedDefs = new List<CSharedParamDef>();
            // Same nested scan as the part class overload, matching BuiltInCategory and isProject
            // on the category bindings, with one entry per matching binding.
            foreach (CSharedParamDef def in m_sharedParamDefinitions.Values)
            {
                foreach (CCategoryBinding cb in def.categoryBindings)
                {
                    if (cb.category == category && cb.isProject == isProject )
                    {
                        sortedDefs.Add(def);
                    }
                }
            }
            return sortedDefs;
        }

        /// <summary>
        /// Return all shared parameters assigned to particular category
        /// </summary>
        /// <param name="category"> Category </param>
        /// <returns> List of parameter definitions </returns>
        public List<CSharedParamDef> getSharedParameters(Autodesk.Revit.DB.BuiltInCategory category)
        {
            List<CSharedParamDef> sortedDefs = null;
            sortedDefs = new List<CSharedParamDef>();
            // isProject is not compared, so a definition bound to the category both as a project
            // and as a non-project parameter is added once per binding, that is twice.
            foreach (CSharedParamDef def in m_sharedParamDefinitions.Values)
            {
                foreach (CCategoryBinding cb in def.categoryBindings)
                {
                    if (cb.category == category)
                    {
                        sortedDefs.Add(def);
                    }
                }
            }
            return sortedDefs;
        }

        /// <summary>
        /// Return all family parameters assigned to particular partclass
        /// </summary>
        /// <param name="partClassId"> Partclass id </param>
        /// <param name="isProject"> Is project parameter </param>
        /// <returns> List of parameter definitions </returns>
        public List<CFamilyParamDef> getFamilyParameters( int partClassId, bool isProject )
        {
            List<CFamilyParamDef> sortedDefs = null;
            sortedDefs = new List<CFamilyParamDef>();
            // Family counterpart of the part class lookup for shared parameters, scanning
            // m_familyParamDefinitions with the same one entry per matching binding rule.
            foreach (CFamilyParamDef def in m_familyParamDefinitions.Values)
            {
                foreach (CPartClassBinding cb in def.partClassBindings)
                {
                    if (cb.partClassId == partClassId && cb.isProject == isProject)
                    {
                        sortedDefs.Add(def);
                    }
                }
            }
            return sortedDefs;
        }

        /// <summary>
        /// Return all family parameters assigned to particular category
        /// </summary>
        /// <param name="category"> Category </param>
        /// <param name="isProject"> Is project parameter </param>
        /// <returns> List of parameter definitions </returns>
        public List<CFamilyParamDef> getFamilyParameters(Autodesk.Revit.DB.BuiltInCategory category, bool isProject)
        {
            List<CFamilyParamDef> sortedDefs = null;
            sortedDefs = new List<CFamilyParamDef>();
            // Family counterpart of the category lookup with the project flag; as above, each
            // matching binding adds the definition once more.
            foreach (CFamilyParamDef def in m_familyParamDefinitions.Values)
            {
                foreach (CCategoryBinding cb in def.categoryBindings)
                {
                    if (cb.category == category && cb.isProject == isProject)
                    {
                        sortedDefs.Add(def);
                    }
                }
            }
            return sortedDefs;
        }

        /// <summary>
        /// Make check that class is valid, i.e. can be used
        /// </summary>
        /// <returns> true if valid, otherwise false </returns>
        public static bool validateDefinitions( Autodesk.Revit.DB.Document doc, ref ParamHandlingStatus errorCode, ref string message )
        {
            EParamHandlingException classValidation = null;
            CParamDefs paramDef = null;
            try
            {
                // Validity is judged only by whether instance(doc.Application) completes without
                // throwing EParamHandlingException; the returned object is not inspected. On
                // failure the exception's error code and message are copied into the ref arguments
                // and false is returned. On success those arguments keep whatever the caller
                // passed in, and exceptions of other types propagate uncaught.
                paramDef = instance(doc.Application);
            }
            catch ( EParamHandlingException excep )
            {
                classValidation = excep;
                errorCode = classValidation.errorCode;
                message = classValidation.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read parameter definitions in XML format
        /// </summary>
        /// <param name="xml"> Xml to read from </param>
        /// <returns> true on success, otherwise false </returns>
        protected bool readXML( CXmlParser xml )
        {
            XPathNavigator nav = null;
            CSharedParamDef shared = null;
            CFamilyParamDef family = null;
            CSharedParamGroup sharedGroup = null;
            CMagiParamEnum param = null;
            CMagiParamEnum sharedParam = null;
            // Collect shared parameters
            nav = xml.navigatorToElement("//SharedParameter");
            // Each of the five sections below is read the same way: the navigator returned for the
            // XPath expression is the start, and it and its following siblings are walked with
            // MoveToNext, keeping only nodes whose local name matches. A null navigator means the
            // section is absent and the collection is left as it was.
            if (nav != null)
            {
                do
                {
                    if (nav.LocalName.Equals("SharedParameter"))
                    {
                        shared = readSharedParamDefinition(nav);
                        if (shared != null)
                        {
                            // Dictionary.Add throws ArgumentException when two SharedParameter
                            // elements carry the same MagiParameter id or the same Guid, which
                            // ends the whole read with an exception. A null result from the reader
                            // is skipped.
                            m_sharedParamDefinitions.Add(shared.paramId, shared);
                            m_sharedParamGuids.Add(shared.guid, shared);
                        }
                    }
                } while (nav.MoveToNext());
            }
            // Collect family parameters
            nav = xml.navigatorToElement("//FamilyParameter");
            if (nav != null)
            {
                do
                {
                    if (nav.LocalName.Equals("FamilyParameter"))
                    {
                        family = readFamilyParamDefinition(nav);
                        if (family != null)
                        {
                            // A repeated MagiParameter id among FamilyParameter elements makes Add
                            // throw; a null result from the reader is skipped.
                            m_familyParamDefinitions.Add(family.paramId, family);
                        }
                    }
                } while (nav.MoveToNext());
            }
            // Collect shared parameter groups
            nav = xml.navigatorToElement("//SharedParamGroup");
            if (nav != null)
            {
                do
                {
                    if (nav.LocalName.Equals("SharedParamGroup"))
                    {
                        sharedGroup = readGroup(nav);
                        if (sharedGroup != null)
                        {
                            // Groups are appended without any duplicate check; readGroup returns
                            // null for an element with no children, and such elements are skipped
                            // here.
                            m_groups.Add(sharedGroup);
                        }
                    }
                } while (nav.MoveToNext());
            }
            // Collect param ids
            nav = xml.navigatorToElement("//ParamId");
            if (nav != null)
            {
                do
                {
                    if (nav.LocalName.Equals("ParamId"))
                    {
                        // readMagiParamId serves both this section and the SharedParamId section
                        // below; only the target list differs.
                        param = readMagiParamId(nav);
                        if (param != null)
                        {
                            m_paramIds.Add(param);
                        }
                    }
                } while (nav.MoveToNext());
            }
            // Collect shared param ids
            nav = xml.navigatorToElement("//SharedParamId");
            if (nav != null)
            {
                do
                {
                    if (nav.LocalName.Equals("SharedParamId"))
                    {
                        sharedParam = readMagiParamId(nav);
                        if (sharedParam != null)
                        {
                            m_sharedParamIds.Add(sharedParam);
                        }
                    }
                } while (nav.MoveToNext());
            }
            // Every return path yields true; problems show up as exceptions from the readers,
            // Enum.Parse or ValueAsInt instead of a false result.
            return true;
        }

        /// <summary>
        /// Write parameter definitions in XML format
        /// </summary>
        /// <param name="filePath"> Xml file to write to </param>
        /// <returns> true on success, otherwise false </returns>
        public bool writeXML(string filePath)
        {
            XmlWriter paramXml = null;
            CXmlParser xmlParser = null;
            // The using block disposes the parser on every return path, including the early false
            // returns that follow a message box.
            using (xmlParser = new CXmlParser())
            {
                if (!xmlParser.createXmlFile("Parameters"))
                {
                    MessageBox.Show( xmlParser.errorDesc(), "XML error:", MessageBoxButtons.OK );
                    return false;
                }
                try
                {
                    // AppendChild gives a writer that adds nodes below the current node of the
                    // parser's navigator. A section is written only when its collection is
                    // non-empty, so an empty collection produces no wrapper element, which readXML
                    // then reads back as an empty collection.
                    paramXml = xmlParser.navigator.AppendChild();
                    // Family parameters
                    if (familyParamDefinitions.Count != 0)
                    {
                        paramXml.WriteStartElement("FamilyParameters");
                        foreach (CFamilyParamDef fp in familyParamDefinitions.Values)
                        {
                            writeFamilyParam(fp, paramXml);
                        }
                        paramXml.WriteEndElement();
                    }
                    // Shared parameters
                    if (sharedParamDefinitions.Count != 0)
                    {
                        paramXml.WriteStartElement("SharedParameters");
                        foreach (CSharedParamDef sp in sharedParamDefinitions.Values)
                        {
                            writeSharedParam(sp, paramXml);
                        }
                        paramXml.WriteEndElement();
                    }
                    // Shared parameter groups
                    if (groups.Count != 0)
                    {
                        paramXml.WriteStartElement("Groups");
                        foreach (CSharedParamGroup sg in groups)
                        {
                            writeGroup(sg, paramXml);
                        }
                        paramXml.WriteEndElement();
                    }
                    // Magi param id's
                    if (paramIds.Count != 0)
                    {
                        paramXml.WriteStartElement("ParamIds");
                        foreach (CMagiParamEnum pme in paramIds)
                        {
                            writeMagiParamId(pme, paramXml, "ParamId");
                        }
                        paramXml.WriteEndElement();
                    }
                    // Magi shared param id's
                    if (sharedParamIds.Count != 0)
                    {
                        paramXml.WriteStartElement("SharedParamIds");
                        foreach (CMagiParamEnum pme in sharedParamIds)
                        {
                            writeMagiParamId(pme, paramXml, "SharedParamId");
                        }
                        paramXml.WriteEndElement();
                    }
                    // Closing the writer commits the appended nodes to the document behind the
                    // navigator, so this must happen before saveXmlFile; saving earlier would
                    // write the document without the new sections.
                    paramXml.Flush();
                    paramXml.Close();
                }
                catch (Exception e)
                {
                    // Any exception while writing is shown in a message box and turns into false,
                    // and the file is then not saved.
                    System.Windows.Forms.MessageBox.Show(e.Message, "XML error:", MessageBoxButtons.OK);
                    return false;
                }
                // Save failures are reported through the parser's own error text rather than an
                // exception, so they also end in a message box and false.
                if (!xmlParser.saveXmlFile(filePath))
                {
                    System.Windows.Forms.MessageBox.Show(xmlParser.errorDesc(), "XML error:", MessageBoxButtons.OK);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps parameter type to MAGI parameter type string
        /// </summary>
        /// <param name="type"> Revit parameter type </param>
        /// <returns> Type string if found, otherwise null </returns>
        public string ParameterTypeToParameterTypeStringEN(Autodesk.Revit.DB.ParameterType type)
        {
            // Returns null for any ParameterType not registered in collectParameterTypeStrings, so
            // callers must handle null. The map is filled once in the constructor and not changed
            // afterwards by this class.
            if (m_paramTypeToStringMap.ContainsKey(type))
            {
                return m_paramTypeToStringMap[type];
            }
            return null;
        }

        /// <summary>
        /// Get shared parameter definitions from reqested shared parameter file
        /// </summary>
        /// <param name="filePath"> Path to shared parameter file </param>
        /// <param name="definitions"> External definitions [out] </param>
        /// <param name="isActive"> Is shared parameter file currently active</param>
        /// <returns> Success, or error </returns>
        public ParamHandlingStatus getSharedParameterDefinitions(string filePath, ref List<Autodesk.Revit.DB.ExternalDefinition> definitions, ref bool isActive)
        {
            Autodesk.Revit.DB.ExternalDefinition extDef = null;
            Autodesk.Revit.DB.DefinitionFile parameterFile = null;
            Autodesk.Revit.DB.DefinitionGroup group = null;
            Autodesk.Revit.DB.Definition definition = null;
            IEnumerator<Autodesk.Revit.DB.Definition> edef = null;
            IEnumerator<Autodesk.Revit.DB.DefinitionGroup> egroup = null;

            string activeFilePath = null;
            ParamHandlingStatus status;

            extDef = null;
            definition = null;
            group = null;
            egroup = null;
            edef = null;
            
            if (filePath == null)
            {
                // Both arguments are checked before anything else; a null list throws instead of
                // being created, because the method fills the caller's own list object.
                throw new ArgumentNullException("filePath");
            }
            if (definitions == null)
            {
                throw new ArgumentNullException("definitions");
            }

            // The list is cleared before the existence check, so for every status other than
            // Success the caller's list is empty.
            definitions.Clear();
            if (!File.Exists(filePath))
            {
                return ParamHandlingStatus.SharedParamFileNotFound;
            }
            activeFilePath = m_application.SharedParametersFilename;
            // String.Equals compares ordinally and case-sensitively, so the same file given with
            // different letter case or another path spelling reports isActive as false.
            isActive = activeFilePath.Equals(filePath);

            // The application opens only its currently configured file, so the setting is switched
            // to filePath here and the finally block switches it back whether opening returns a
            // file, returns null or throws. Without that, the user's configured file would remain
            // changed after this call.
            m_application.SharedParametersFilename = filePath;
            parameterFile = null;
            try
            {
                parameterFile = m_application.OpenSharedParameterFile();
            }
            catch ( Exception )
            {
                // Any exception while opening maps to SharedParamFileInvalid; the finally block
                // still restores the previous file name before the status is returned.
                status = ParamHandlingStatus.SharedParamFileInvalid;
                return status;
            }
            finally
            {
                m_application.SharedParametersFilename = activeFilePath;
            }
            if (parameterFile == null)
            {
                // A null DefinitionFile is reported as SharedParamFileNotFound, the same status as
                // a path that does not exist.
                status = ParamHandlingStatus.SharedParamFileNotFound;
                return status;
            }
            // Groups are enumerated after the configured file name has been restored, using the
            // DefinitionFile object obtained above; only visible definitions are collected, as in
            // activeSharedParameterDefinitions.
            using (egroup = parameterFile.Groups.GetEnumerator())
            {
                while (egroup.MoveNext())
                {
                    group = egroup.Current;
                    using (edef = group.Definitions.GetEnumerator())
                    {
                        while (edef.MoveNext())
                        {
                            definition = edef.Current;
                            extDef = definition as Autodesk.Revit.DB.ExternalDefinition;
                            if (extDef != null && extDef.Visible)
                            {
                                definitions.Add(extDef);
                            }
                        }
                    }
                }
            }
            status = ParamHandlingStatus.Success;
            return status;
        }

        /// Internal parameter definition
        protected void readDefinition(XPathNavigator nav, ref CParamDef definition)
        {
            XPathNavigator definitionNav = null;

            CAssociatedParam associatedParam = null;
            associatedParam = null;

            // Works on a clone so the caller's navigator keeps its position. The loop starts at
            // the node passed in, not at its first child, and visits that node and each following
            // sibling, so nav should point at the first property element of a parameter. Elements
            // with other names are ignored.
            definitionNav = nav.CreateNavigator();
            do
            {
                if (definitionNav.LocalName.Equals("Name"))
                {
                    definition.name = definitionNav.Value;
                }
                else if (definitionNav.LocalName.Equals("Description"))
                {
                    definition.description = definitionNav.Value;
                }
                else if (definitionNav.LocalName.Equals("Discipline"))
                {
                    definition.discipline = definitionNav.Value;
                }
                else if (definitionNav.LocalName.Equals("DataType"))
                {
                    // Enum.Parse accepts the member name written by writeParam, or a numeric
                    // string, and throws ArgumentException for anything else, which ends the whole
                    // readXML call.
                    definition.parameterType = (Autodesk.Revit.DB.ParameterType) Enum.Parse( typeof(Autodesk.Revit.DB.ParameterType), definitionNav.Value);
                }
                else if (definitionNav.LocalName.Equals("BuiltInParameterGroup"))
                {
                    definition.group = (Autodesk.Revit.DB.BuiltInParameterGroup)Enum.Parse( typeof(Autodesk.Revit.DB.BuiltInParameterGroup), definitionNav.Value);
                }
                else if (definitionNav.LocalName.Equals("ReleaseFirst"))
                {
                    definition.firstRelease = definitionNav.Value;
                }
                else if (definitionNav.LocalName.Equals("ReleaseUpdated"))
                {
                    definition.updatedRelease = definitionNav.Value;
                }
                else if (definitionNav.LocalName.Equals("MagiParameter"))
                {
                    // ValueAsInt throws FormatException for non-integer text. This value becomes
                    // the dictionary key in readXML, so it must be unique within its collection.
                    definition.paramId = definitionNav.ValueAsInt;
                }
                else if (definitionNav.LocalName.Equals("AssociatedElementParameter"))
                {
                    // The element's text content supplies the associated parameter's name and its
                    // type attribute is read separately, which mirrors writeAssociatedParameter
                    // writing the name as text and the type as an attribute.
                    associatedParam = new CAssociatedParam();
                    associatedParam.name = definitionNav.Value;
                    readAssociatedParameter(definitionNav, ref associatedParam);
                    definition.associateParm = associatedParam;
                }
                else if (definitionNav.LocalName.Equals("ParameterValidity"))
                {
                    // The validity list is replaced here only when the element has children; see
                    // readParameterValidity.
                    readParameterValidity(definitionNav, ref definition);
                }
                else if (definitionNav.LocalName.Equals("BuiltInCategories"))
                {
                    readCategories(definitionNav, ref definition);
                }
                else if (definitionNav.LocalName.Equals("PartClassIds"))
                {
                    readPartClasses(definitionNav, ref definition);
                }
            } while (definitionNav.MoveToNext());
        }

        /// Reads Categories defined in shared parameter xml file
        protected void readCategories(XPathNavigator nav, ref CParamDef definition)
        {
            XPathNavigator categoriesNav = null;
            CCategoryBinding catBinding = null;
            catBinding = null;

            categoriesNav = nav.CreateNavigator();

            // An element without children adds no bindings. Every child becomes a CCategoryBinding
            // whatever its element name, and only its attributes are read.
            if (!categoriesNav.MoveToFirstChild())
            {
                return;
            }

            do
            {
                catBinding = new CCategoryBinding();
                // C# requires a ref argument to have exactly the parameter's declared type, so the
                // binding is passed through a local typed as the base class CParameterBinding; the
                // same object is then added to the list.
                CParameterBinding binding = catBinding;
                // Read category specific binding properties
                readCategoryDefinition( categoriesNav, ref binding );
                definition.categoryBindings.Add(catBinding);
            } while (categoriesNav.MoveToNext());
        }

        /// Reads partClasses defined in shared parameter xml file
        protected void readPartClasses(XPathNavigator nav, ref CParamDef definition)
        {
            XPathNavigator partClassesNav = null;
            CPartClassBinding partClassBinding = null;
            
            partClassBinding = null;

            partClassesNav = nav.CreateNavigator();

            if (!partClassesNav.MoveToFirstChild())
            {
                return;
            }

            do
            {
                partClassBinding = new CPartClassBinding();
                // Same base-typed local as in readCategories; readCategoryDefinition uses the
                // runtime type to decide whether the PartClassId attribute applies.
                CParameterBinding binding = partClassBinding;
                // Read partclass specific binding properties
                readCategoryDefinition(partClassesNav, ref binding );
                definition.partClassBindings.Add(partClassBinding);
            } while (partClassesNav.MoveToNext());
        }

        /// Reads category binding specific information from xml
        protected void readCategoryDefinition(XPathNavigator nav, ref CParameterBinding binding )
        {
            XPathNavigator categoryNav = null;
            CPartClassBinding partClassBinding = null;
            CCategoryBinding catBinding = null;
            
            partClassBinding = null;
            catBinding = null;

            categoryNav = nav.CreateNavigator();

            // Only attributes are read, which matches writeCategories writing every binding
            // property as an attribute. A binding property whose attribute is absent keeps the
            // value it already had, and unknown attributes are ignored.
            if (categoryNav.MoveToFirstAttribute())
            {
                do
                {
                    if (categoryNav.LocalName.Equals("BuiltInCategory"))
                    {
                        // The BuiltInCategory attribute is applied only when the binding is a
                        // CCategoryBinding, and PartClassId only when it is a CPartClassBinding. A
                        // mismatched attribute is skipped, so a PartClassId attribute inside
                        // BuiltInCategories has no effect.
                        catBinding = binding as CCategoryBinding;
                        if (catBinding != null)
                        {
                            catBinding.category = (Autodesk.Revit.DB.BuiltInCategory)Enum.Parse(typeof(Autodesk.Revit.DB.BuiltInCategory), categoryNav.Value);
                        }
                    }
                    else if (categoryNav.LocalName.Equals("PartClassId"))
                    {
                        partClassBinding = binding as CPartClassBinding;
                        if (partClassBinding != null)
                        {
                            partClassBinding.partClassId = categoryNav.ValueAsInt;
                        }
                    }
                    else if (categoryNav.LocalName.Equals("IsProject"))
                    {
                        // ValueAsBoolean follows XML Schema boolean rules, which accept true,
                        // false, 1 and 0 but not True; this is why the writers lowercase
                        // bool.ToString() output.
                        binding.isProject = categoryNav.ValueAsBoolean;
                    }
                    else if (categoryNav.LocalName.Equals("IsInstance"))
                    {
                        binding.isInstance = categoryNav.ValueAsBoolean;
                    }
                    else if (categoryNav.LocalName.Equals("DefaultValue"))
                    {
                        binding.defaultValueStr = categoryNav.Value;
                    }
                    else if (categoryNav.LocalName.Equals("Formula"))
                    {
                        binding.formula = categoryNav.Value;
                    }
                } while (categoryNav.MoveToNextAttribute());
            }
        }

        /// Reads parameter validity specific information from xml
        protected void readParameterValidity(XPathNavigator nav, ref CParamDef definition)
        {
            XPathNavigator validityNav = null;

            validityNav = nav.CreateNavigator();
            
            // The existing validity list is replaced only when the element has at least one child,
            // so an empty ParameterValidity element leaves the previous list unchanged.
            if (!validityNav.MoveToFirstChild())
            {
                return;
            }
            definition.paramValidity = new List<parameterValidity>();
            do
            {
                if (validityNav.LocalName.Equals("Value"))
                {
                    // writeParamValidity stores the enum's integer value, and Enum.Parse accepts
                    // numeric strings, so a value written as 2 reads back as (parameterValidity)2.
                    // Children with other names are ignored.
                    parameterValidity val = (parameterValidity) Enum.Parse( typeof(parameterValidity), validityNav.Value );
                    definition.paramValidity.Add(val);
                }
            } while (validityNav.MoveToNext());
        }

        /// Internal shared parameter group
        protected CSharedParamGroup readGroup( XPathNavigator nav )
        {
            XPathNavigator definitionNav = null;
            CSharedParamGroup group = null;
            definitionNav = null;

            group = new CSharedParamGroup();
            definitionNav = nav.CreateNavigator();

            // An element with no children yields null, which readXML skips; otherwise a missing
            // Name or ID child leaves that field as the new CSharedParamGroup had it.
            if (!definitionNav.MoveToFirstChild())
            {
                return null;
            }
            do
            {
                if (definitionNav.LocalName.Equals("Name"))
                {
                    group.name = definitionNav.Value;
                }
                else if (definitionNav.LocalName.Equals("ID"))
                {
                    // ValueAsInt throws FormatException when the ID text is not an integer, which
                    // ends the whole readXML call.
                    group.id = definitionNav.ValueAsInt;
                }
            } while (definitionNav.MoveToNext());
            return group;
        }

        /// Internal magi param id
        protected CMagiParamEnum readMagiParamId(XPathNavigator nav)
        {
            XPathNavigator definitionNav = null;
            CMagiParamEnum param = null;

            definitionNav = null;

            param = new CMagiParamEnum();
            definitionNav = nav.CreateNavigator();

            // Same rules as readGroup: null for an element without children, unknown children
            // ignored, and a non-integer ID throws FormatException.
            if (!definitionNav.MoveToFirstChild())
            {
                return null;
            }
            do
            {
                if (definitionNav.LocalName.Equals("Name"))
                {
                    param.name = definitionNav.Value;
                }
                else if (definitionNav.LocalName.Equals("ID"))
                {
                    param.id = definitionNav.ValueAsInt;
                }
            } while (definitionNav.MoveToNext());
            return param;
        }

        /// Get information about associated parameter
        protected void readAssociatedParameter(XPathNavigator nav, ref CAssociatedParam param)
        {
            XPathNavigator parameterNav = null;
            parameterNav = null;

            parameterNav = nav.CreateNavigator();

            // Only the type attribute is read, since readDefinition has already taken the name
            // from the element's text. With a null param the attributes are walked but nothing is
            // set.
            if (parameterNav.MoveToFirstAttribute())
            {
                do
                {
                    if (parameterNav.LocalName.Equals("type") && param != null)
                    {
                        // Parses the member name that writeAssociatedParameter writes through
                        // ToString; an unknown name throws ArgumentException.
                        param.type = (parameterType) Enum.Parse(typeof(parameterType), parameterNav.Value);
                    }
                } while (parameterNav.MoveToNextAttribute());
            }
        }

        /// Write  family parameter to xml file
        protected void writeFamilyParam(CFamilyParamDef param, XmlWriter paramXml)
        {
            // A family parameter is written without the Guid, Group, Visible, UserModifiable and
            // ToolTip elements of a shared one; otherwise the layout is the same. readDefinition
            // dispatches by element name, so element order does not matter when reading back.
            paramXml.WriteStartElement("FamilyParameter");
            writeParam(param, paramXml);
            writeParamValidity(param, paramXml);
            writeCategories(param, paramXml);
            paramXml.WriteEndElement();
        }

        /// Write shared parameter to xml file
        protected void writeSharedParam(CSharedParamDef param, XmlWriter paramXml)
        {
            paramXml.WriteStartElement("SharedParameter");
            writeParam(param, paramXml);
            writeParamValidity(param, paramXml);
            // Guid.ToString gives the default hyphenated form. The two booleans are lowercased so
            // that XML Schema boolean parsing can read them back.
            paramXml.WriteElementString("Guid", param.guid.ToString());
            paramXml.WriteElementString("Group", param.sharedParamGroup);
            paramXml.WriteElementString("Visible", param.isVisible.ToString().ToLower());
            paramXml.WriteElementString("UserModifiable", param.isUserModifiable.ToString().ToLower());
            paramXml.WriteElementString("ToolTip", param.toolTip);
            writeCategories(param, paramXml);
            paramXml.WriteEndElement();
        }

        /// Write generic paramater properties to xml file
        protected void writeParam( CParamDef param, XmlWriter paramXml)
        {
            paramXml.WriteElementString("Name", param.name);
            paramXml.WriteElementString("Description", param.description);
            paramXml.WriteElementString("Discipline", param.discipline);
            // Enum.GetName writes the member name, which readDefinition turns back into a value
            // with Enum.Parse; a value that has no named member makes GetName return null.
            paramXml.WriteElementString("DataType", Enum.GetName(typeof(Autodesk.Revit.DB.ParameterType), param.parameterType));
            paramXml.WriteElementString("BuiltInParameterGroup", Enum.GetName(typeof(Autodesk.Revit.DB.BuiltInParameterGroup), param.group));
            paramXml.WriteElementString("ReleaseFirst", param.firstRelease);
            paramXml.WriteElementString("ReleaseUpdated", param.updatedRelease);
            // Written as decimal text and read back with ValueAsInt into the dictionary key.
            paramXml.WriteElementString("MagiParameter", param.paramId.ToString());
            writeAssociatedParameter(param.associateParm, paramXml);
        }

        /// Write categories to xml
        protected void writeCategories(CParamDef param, XmlWriter paramXml)
        {
            // Each wrapper element is written only when its list has entries. Every binding
            // property goes into an attribute of the child element, which is where
            // readCategoryDefinition looks for it.
            if (param.categoryBindings.Count != 0)
            {
                paramXml.WriteStartElement("BuiltInCategories");
                foreach (CCategoryBinding cb in param.categoryBindings)
                {
                    paramXml.WriteStartElement("BuiltInCategory");
                    paramXml.WriteAttributeString("BuiltInCategory", Enum.GetName(typeof(Autodesk.Revit.DB.BuiltInCategory), cb.category));
                    paramXml.WriteAttributeString("IsProject", cb.isProject.ToString().ToLower());
                    paramXml.WriteAttributeString("IsInstance", cb.isInstance.ToString().ToLower());
                    paramXml.WriteAttributeString("DefaultValue", cb.defaultValueStr);
                    paramXml.WriteAttributeString("Formula", cb.formula);
                    paramXml.WriteEndElement();
                }
                paramXml.WriteEndElement();
            }
            if (param.partClassBindings.Count != 0)
            {
                paramXml.WriteStartElement("PartClassIds");
                foreach (CPartClassBinding pb in param.partClassBindings)
                {
                    paramXml.WriteStartElement("PartClassId");
                    paramXml.WriteAttributeString("PartClassId", pb.partClassId.ToString());
                    paramXml.WriteAttributeString("IsProject", pb.isProject.ToString().ToLower());
                    paramXml.WriteAttributeString("IsInstance", pb.isInstance.ToString().ToLower());
                    paramXml.WriteAttributeString("DefaultValue", pb.defaultValueStr);
                    paramXml.WriteAttributeString("Formula", pb.formula);
                    paramXml.WriteEndElement();
                }
                paramXml.WriteEndElement();
            }
        }

        /// Write parameter validity to xml
        protected void writeParamValidity(CParamDef param, XmlWriter paramXml)
        {
            // Requires paramValidity to be a list rather than null, because its Count is read
            // before any check.
            if (param.paramValidity.Count != 0)
            {
                paramXml.WriteStartElement("ParameterValidity");
                foreach (parameterValidity val in param.paramValidity)
                {
                    // The integer value rather than the member name is written, e.g. a member with
                    // value 3 is stored as 3; readParameterValidity parses it back with
                    // Enum.Parse.
                    int valInt = (int) val;
                    paramXml.WriteElementString("Value", valInt.ToString());
                }
                paramXml.WriteEndElement();
            }
        }

        /// Write shared parameter group
        protected void writeGroup(CSharedParamGroup group, XmlWriter paramXml)
        {
            paramXml.WriteStartElement("SharedParamGroup");
            paramXml.WriteElementString("Name", group.name);
            // Convert.ToString gives decimal digits that readGroup reads back with ValueAsInt.
            paramXml.WriteElementString("ID", Convert.ToString(group.id));
            paramXml.WriteEndElement();
        }

        /// Write magi param id
        protected void writeMagiParamId(CMagiParamEnum magiParmId, XmlWriter paramXml, string elemName)
        {
            // elemName lets one method write both ParamId and SharedParamId elements; readXML
            // tells the two lists apart only by this name.
            paramXml.WriteStartElement(elemName);
            paramXml.WriteElementString("Name", magiParmId.name);
            paramXml.WriteElementString("ID", Convert.ToString(magiParmId.id));
            paramXml.WriteEndElement();
        }

        /// Write information about associated associateParams
        protected void writeAssociatedParameter(CAssociatedParam param, XmlWriter paramXml)
        {
            // Nothing is written when no associated parameter is set, and readDefinition then
            // leaves associateParm as the definition had it. The cast to parameterType before
            // ToString makes the attribute hold the member name, which readAssociatedParameter
            // parses with Enum.Parse.
            if (param != null)
            {
                paramXml.WriteStartElement("AssociatedElementParameter");
                paramXml.WriteAttributeString("type", ((parameterType)param.type).ToString());
                paramXml.WriteString(param.name);
                paramXml.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads definitions from application object
        /// </summary>
        /// <returns> true on success </returns>
        protected bool readExternalDefinitions()
        {
            string extDefName = "";
            Autodesk.Revit.DB.ExternalDefinition extDef = null;
            Autodesk.Revit.DB.DefinitionFile parameterFile = null;
            Autodesk.Revit.DB.DefinitionGroup group = null;
            Autodesk.Revit.DB.Definition definition = null;
            IEnumerator<Autodesk.Revit.DB.Definition> edef = null;
            IEnumerator<Autodesk.Revit.DB.DefinitionGroup> egroup = null;

            string activeFilePath = null;
            string newFilePath = null;
            bool success = false;

            // The current setting is saved first so that the finally block below can put it back
            // after the default file has been opened.
            activeFilePath = m_application.SharedParametersFilename;
            newFilePath = defaultSharedParamFilePath;

            // Both path checks throw before the application setting is touched, so these failures
            // leave SharedParametersFilename unchanged.
            if (newFilePath == null)
            {
                throw new EParamHandlingException(ParamHandlingStatus.RegistryError, "Shared parameter file path not found from registry");
            }
            if (!File.Exists(newFilePath))
            {
                throw new EParamHandlingException(ParamHandlingStatus.SharedParamFileNotFound, "Shared parameter file not found");
            }

            // The application opens only its configured file, so the setting is switched to the
            // default file here and restored in the finally block whether opening succeeds or
            // throws.
            m_application.SharedParametersFilename = newFilePath;
            parameterFile = null;
            try
            {
                parameterFile = m_application.OpenSharedParameterFile();
            }
            catch ( Exception )
            {
                // Any failure to open becomes SharedParamFileInvalid; the original exception is
                // not passed on.
                throw new EParamHandlingException( ParamHandlingStatus.SharedParamFileInvalid, "Shared parameter file is invalid" );
            }
            finally
            {
                m_application.SharedParametersFilename = activeFilePath;
            }
            if (parameterFile == null)
            {
                // A null DefinitionFile after opening is treated like a missing file and throws
                // SharedParamFileNotFound.
                throw new EParamHandlingException(ParamHandlingStatus.SharedParamFileNotFound, "Shared parameter file not found");
            }
            success = false;
            using (egroup = parameterFile.Groups.GetEnumerator())
            {
                while( egroup.MoveNext() )
                {
                    group = egroup.Current;
                    using (edef = group.Definitions.GetEnumerator())
                    {
                        while( edef.MoveNext() )
                        {
                            definition = edef.Current;
                            extDef = definition as Autodesk.Revit.DB.ExternalDefinition;
                            // Unlike the two listing methods, hidden definitions are included here
                            // too, so every ExternalDefinition in the file is indexed.
                            if (extDef != null)
                            {
                                // m_externalDefinitions is not cleared at the start, so a name
                                // that occurs twice in the file, or any name on a second call on
                                // the same instance, throws DuplicateSharedParam. The check runs
                                // before setExternalDefinition, so the repeated entry's GUID is
                                // not linked.
                                if (m_externalDefinitions.ContainsKey(extDef.Name))
                                {
                                    throw new EParamHandlingException(ParamHandlingStatus.DuplicateSharedParam, "Shared parameter file contains duplicate parameter name");
                                }
                                // Links the file entry to the internal shared definition with the
                                // same GUID, if one exists; entries without an internal
                                // counterpart are still kept in the name dictionary.
                                setExternalDefinition(extDef);
                                // Also maintain name based dictionary since parameters in families might have deprecated names
                                // while otherwise referenced with current name
                                m_externalDefinitions.Add(extDef.Name, extDef);
                                // success only records that at least one ExternalDefinition was
                                // seen; a file with no groups, or only empty ones, throws
                                // SharedParamFileEmpty below.
                                success = true;
                            }
                        }
                    }
                }
            }
            if (!success)
            {
                throw new EParamHandlingException(ParamHandlingStatus.SharedParamFileEmpty, "Shared parameter file is empty");
            }

            // Chek that all shared parameters were found
            extDefName = "";
            // Every internal shared definition must have been linked by GUID. Names of those still
            // lacking an external definition are joined with a comma and a space, e.g. missing A
            // and B give the message A, B, thrown as SharedParamNotInFile.
            foreach (CSharedParamDef def in m_sharedParamDefinitions.Values)
            {
                if (def.externalDefinition == null)
                {
                    if (extDefName.Length != 0)
                    {
                        extDefName += ", ";
                    }
                    extDefName += def.name;
                }
            }
            if (extDefName.Length != 0)
            {
                throw new EParamHandlingException(ParamHandlingStatus.SharedParamNotInFile, extDefName);
            }
            return true;
        }

        /// Get external definition for internal dabase shared parameter definitions
        protected void setExternalDefinition(Autodesk.Revit.DB.ExternalDefinition extDef)
        {
            // Linear scan that stops at the first internal definition whose GUID equals the file
            // entry's; when none matches, nothing changes. A later file entry with the same GUID
            // replaces the earlier link.
            foreach (CSharedParamDef def in m_sharedParamDefinitions.Values)
            {
                Guid guid = def.guid;
                if (extDef.GUID.Equals(guid))
                {
                    def.externalDefinition = extDef;
                    break;
                }
            }
        }

        /// Get local setting folder
        private static string getUserLocalFolders()
        {
            string path = null;
            path = null;
            // Returns the per-user local application data folder reported by the environment,
            // passed through without any existence check.
            path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return path;
        }

        /// <summary>
        /// Collects parameter type strings used in magi parameter plugins
        /// </summary>
        /// <returns> true is success, false on error </returns>
        private bool collectParameterTypeStrings()
        {
            // Each ParameterType can be added only once because Dictionary.Add throws on a
            // duplicate key; ParameterTypeToParameterTypeStringEN returns null for types not
            // listed here.
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.YesNo, "YESNO");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.WireSize, "WIRE_SIZE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.WeightPerUnitLength, "WEIGHT_PER_UNIT_LENGTH");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Weight, "WEIGHT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.WarpingConstant, "WARPING_CONSTANT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Volume, "VOLUME");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.UnitWeight, "UNIT_WEIGHT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.URL, "URL");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ThermalExpansion, "THERMAL_EXPANSION_COEFFICIENT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Text, "TEXT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.SurfaceArea, "SURFACE_AREA");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.StructuralVelocity, "VELOCITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.StructuralFrequency, "STRUCTURAL_FREQUENCY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Stress, "STRESS");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Slope, "SLOPE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.SectionProperty, "SECTION_PROPERTY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.SectionModulus, "SECTION_MODULUS");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.SectionDimension, "SECTION_DIMENSION");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.SectionArea, "SECTION_AREA");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Rotation, "ROTATION");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ReinforcementVolume, "REINFORCEMENT_VOLUME");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ReinforcementSpacing, "REINFORCEMENT_SPACING");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ReinforcementLength, "REINFORCEMENT_LENGTH");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ReinforcementCover, "REINFORCEMENT_COVER");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ReinforcementAreaPerUnitLength, "REINFORCEMENT_AREA_PER_UNIT_LENGTH");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ReinforcementArea, "REINFORCEMENT_AREA");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Pulsation, "PULSATION");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingVolume, "PIPING_VOLUME");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingViscosity, "PIPING_VISCOSITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingVelocity, "PIPING_VELOCITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingTemperatureDifference, "PIPING_TEMPERATURE_DIFFERENCE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingTemperature, "PIPING_TEMPERATURE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingSlope, "PIPING_SLOPE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingRoughness, "PIPING_ROUGHNESS");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingPressure, "PIPING_PRESSURE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingFriction, "PIPING_FRICTION");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingFlow, "PIPING_FLOW");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipingDensity, "PIPING_DENSITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipeSize, "PIPE_SIZE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipeMassPerUnitLength, "PIPE_MASS_PER_UNIT_LENGTH");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipeMass, "PIPE_MASS");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipeInsulationThickness, "PIPE_INSUlATION_THICKNESS");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.PipeDimension, "PIPE_DIMENSION");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Period, "PERIOD");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.NumberOfPoles, "NOOFPOLES");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Number, "NUMBER");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.MultilineText, "MULTILINETEXT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.MomentOfInertia, "MOMENT_OF_INERTIA");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Moment, "MOMENT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.MassPerUnitLength, "MASS_PER_UNIT_LENGTH");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.MassPerUnitArea, "MASS_PER_UNIT_AREA");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.MassDensity, "MASS_DENSITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Mass, "MASS");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.LoadClassification, "LOADCLASSIFICATION");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.LinearMoment, "LINEAR_MOMENT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.LinearForcePerLength, "LINEAR_SPRING_COEFFICIENT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.LinearForceLengthPerAngle, "ROTATIONAL_LINEAR_SPRING_COEFFICIENT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.LinearForce, "LINEAR_FORCE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Length, "LENGTH");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Integer, "INTEGER");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACViscosity, "HVAC_VISCOSITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACVelocity, "HVAC_VELOCITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACThermalResistance, "HVAC_THERMAL_RESISTANCE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACThermalMass, "HVAC_THERMAL_MASS");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACThermalConductivity, "HVAC_THERMAL_CONDUCTIVITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACTemperatureDifference, "HVAC_TEMPERATURE_DIFFERENCE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACTemperature, "HVAC_TEMPERATURE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACSpecificHeatOfVaporization, "HVAC_SPECIFIC_HEAT_OF_VAPORIZATION");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACSpecificHeat, "HVAC_SPECIFIC_HEAT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACSlope, "HVAC_SLOPE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACRoughness, "HVAC_ROUGHNESS");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACPressure, "HVAC_PRESSURE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACPowerDensity, "HVAC_POWER_DENSITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACPower, "HVAC_POWER");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACPermeability, "HVAC_PERMEABILITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACHeatingLoadDividedByVolume, "HVAC_HEATING_LOAD_DIVIDED_BY_VOLUME");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACHeatingLoadDividedByArea, "HVAC_HEATING_LOAD_DIVIDED_BY_AREA");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACHeatingLoad, "HVAC_HEATING_LOAD");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACHeatGain, "HVAC_HEAT_GAIN");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACFriction, "HVAC_FRICTION");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACFactor, "HVAC_FACTOR");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACEnergy, "HVAC_ENERGY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACDuctSize, "HVAC_DUCT_SIZE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACDuctLiningThickness, "HVAC_DUCT_LINING_THICKNESS");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACDuctInsulationThickness, "HVAC_DUCT_INSULATION_THICKNESS");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACDensity, "HVAC_DENSITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACCrossSection, "HVAC_CROSS_SECTION");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACCoolingLoadDividedByVolume, "HVAC_COOLING_LOAD_DIVIDED_BY_VOLUME");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACCoolingLoadDividedByArea, "HVAC_COOLING_LOAD_DIVIDED_BY_AREA");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACCoolingLoad, "HVAC_COOLING_LOAD");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACCoefficientOfHeatTransfer, "HVAC_COEFFICIENT_OF_HEAT_TRANSFER");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACAreaDividedByHeatingLoad, "HVAC_AREA_DIVIDED_BY_HEATING_LOAD");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACAreaDividedByCoolingLoad, "HVAC_AREA_DIVIDED_BY_COOLING_LOAD");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACAirflowDividedByVolume, "HVAC_AIRFLOW_DIVIDED_BY_VOLUME");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACAirflowDividedByCoolingLoad, "HVAC_AIRFLOW_DIVIDED_BY_COOLING_LOAD");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACAirflowDensity, "HVAC_AIRFLOW_DENSITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.HVACAirflow, "HVAC_AIR_FLOW");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ForcePerLength, "POINT_SPRING_COEFFICIENT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ForceLengthPerAngle, "ROTATIONAL_POINT_SPRING_COEFFICIENT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Force, "FORCE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.FixtureUnit, "FIXTUREUNIT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Energy, "ENERGY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalWattage, "ELECTRICAL_WATTAGE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalTemperatureDifference, "ELECTRICAL_TEMPERATURE_DIFFERENCE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalTemperature, "ELECTRICAL_TEMPERATURE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalResistivity, "ELECTRICAL_RESISTIVITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalPowerDensity, "ELECTRICAL_POWER_DENSITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalPower, "ELECTRICAL_POWER");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalPotential, "ELECTRICAL_POTENTIAL");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalLuminousIntensity, "ELECTRICAL_LUMINOUS_INTENSITY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalLuminousFlux, "ELECTRICAL_LUMINOUS_FLUX");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalLuminance, "ELECTRICAL_LUMINANCE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalIlluminance, "ELECTRICAL_ILLUMINANCE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalFrequency, "ELECTRICAL_FREQUENCY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalEfficacy, "ELECTRICAL_EFFICACY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalDemandFactor, "ELECTRICAL_DEMAND_FACTOR");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalCurrent, "ELECTRICAL_CURRENT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalConduitSize, "CONDUIT_SIZE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalCableTraySize, "CABLETRAY_SIZE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ElectricalApparentPower, "ELECTRICAL_APPARENT_POWER");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.DisplacementDeflection, "DISPLACEMENT/DEFLECTION");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Currency, "CURRENCY");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.CrackWidth, "CRACK_WIDTH");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.ColorTemperature, "COLOR_TEMPERATURE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.BarDiameter, "BAR_DIAMETER");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.AreaForcePerLength, "AREA_SPRING_COEFFICIENT");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.AreaForce, "AREA_FORCE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Area, "AREA");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Angle, "ANGLE");
            m_paramTypeToStringMap.Add(Autodesk.Revit.DB.ParameterType.Acceleration, "ACCELERATION");
            // Every path returns true; a problem would surface as an exception from Add instead.
            return true;
        }

        /// <summary>
        /// Collected family parameter definitions
        /// </summary>
        /// Index is the magi parameter id (unique within collection)
        private Dictionary<int, CFamilyParamDef> m_familyParamDefinitions;

        /// <summary>
        /// Collected shared parameter definitions
        /// </summary>
        /// Index is the magi parameter id (unique within collection)
        private Dictionary<int, CSharedParamDef> m_sharedParamDefinitions;

        /// <summary>
        /// Collected shared parameter guids
        /// </summary>
        /// Enables faster lookups
        private Dictionary<Guid, CSharedParamDef> m_sharedParamGuids;
 
        /// <summary>
        /// External definitions (no magi parameter ids assigned)
        /// </summary>
        /// Index is the shared parameter name (unique within collection)
        private Dictionary<string, Autodesk.Revit.DB.ExternalDefinition> m_externalDefinitions;

        /// <summary>
        /// Handle to revit application for resolving external shared parameter definitions
        /// </summary>
        private Autodesk.Revit.ApplicationServices.Application m_application;

        /// <summary>
        /// Shared parameter groups
        /// </summary>
        private List<CSharedParamGroup> m_groups;

        /// <summary>
        /// Magi param enumerators
        /// </summary>
        private List<CMagiParamEnum> m_paramIds;

        /// <summary>
        /// Magi shared param enumerators
        /// </summary>
        private List<CMagiParamEnum> m_sharedParamIds;

        /// <summary>
        /// Default shared parameter file path
        /// </summary>
        private string m_defaultSharedParamFilePath;

        /// <summary>
        /// Collection of renamed parameters
        /// </summary>
        private CRenamedParameterCollector m_renamedParameterSet;

        /// <summary>
        /// Parameter type to MAGI parameter type string map
        /// </summary>
        private Dictionary<Autodesk.Revit.DB.ParameterType, string> m_paramTypeToStringMap;

        /// <summary>
        /// Singleton object instance
        /// </summary>
        private static CParamDefs sm_instance = null;

        #region IDisposable Members

        /// <summary>
        /// The body is empty, so disposing releases nothing and leaves every collection and the
        /// application handle in place.
        /// </summary>
        private void releaseResources()
        {
        }

        /// <summary>
        /// Standard dispose pattern: managed cleanup runs only when disposing is true, as in the
        /// call from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                releaseResources();
            }
        }
        /// <summary>
        /// Calls Dispose(true) and then GC.SuppressFinalize so the runtime does not queue the
        /// object for finalization afterwards.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Welvidor.RevitAPI.Element;
namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Revit element (family or id) magi product data container
    /// </summary>
    public partial class CMagiProductData
    {
        #region CLASS-IMPLEMENTATION

        // commit changes immediately
        private Boolean m_commitOnChange;
        // data is read from a family document
        private Boolean m_isFamilyDocument;
        // Revit host element
        private Autodesk.Revit.DB.Element m_elem;
        // Revit family symbol
        private Autodesk.Revit.DB.FamilySymbol m_fSymbol;
        // data object for the 5 old text parameters
        private CMagiElementData m_extsData;
        // data object for the product attachment settings xml data
        private CFamilySettings m_famSettings;

        /// <summary>
        /// Records which constructor built this object; getParameterSourceElement, the family
        /// property and convertFromLegacyFormat all branch on it.
        /// </summary>
        private ProductDataHostType m_hostType;

        // data cache
        private readonly Dictionary<MagiProductProperty, object> m_dataCache;

        // product qpd data
        private CQbDataConverter m_qData;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eType">Revit element type (or derived type), different from family symbol</param>
        public CMagiProductData(Autodesk.Revit.DB.ElementType eType)
        {
            // store the input data
            m_elem = eType;

            // initialize the variables
            m_dataCache = new Dictionary<MagiProductProperty, object>();

            // some checkings
            if (m_elem == null)
            {
                // This check runs after the field is assigned but before any member of the element
                // is touched, so a null argument gives ArgumentNullException and not a
                // NullReferenceException.
                throw new ArgumentNullException("eType");
            }

            if (m_elem.IsValidObject == false)
            {
                throw new InvalidOperationException("Element type is not a valid.");
            }

            if (eType.GetType().IsAssignableFrom(typeof(Autodesk.Revit.DB.FamilySymbol)) == true)
            {
                throw new ArgumentException("Invalid constructor overload for FamilySymbol.", "eType");
            }

            // default variable settings
            commitOnChange = false;

            // set the element and type managers
            m_extsData = new CMagiElementData(m_elem);
            m_famSettings = new CFamilySettings(m_elem);

            // With an ElementType host, m_fSymbol stays null and getParameterSourceElement returns
            // m_elem, so parameters are read from the type itself.
            m_hostType = ProductDataHostType.ElementType;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fs">Family symbol to read / write magi product data from.</param>
        public CMagiProductData(Autodesk.Revit.DB.FamilySymbol fs)
        {
            // store the input data
            m_fSymbol = fs;

            // initialize the variables
            m_dataCache = new Dictionary<MagiProductProperty, object>();

            // some checkings
            if (m_fSymbol == null)
            {
                throw new ArgumentNullException("fs");
            }

            if (m_fSymbol.IsValidObject == false)
            {
                throw new InvalidOperationException("Family symbol is not a valid element.");
            }

            // default variable settings
            commitOnChange = false;

            // get the Ext storages
            m_extsData = new CMagiElementData(m_fSymbol);
            m_famSettings = new CFamilySettings(m_fSymbol);

            // With a FamilySymbol host, m_elem stays null; all parameter reads and writes go
            // through m_fSymbol.
            m_hostType = ProductDataHostType.FamilySymbol;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fam">A loaded or editable family document.</param>
        public CMagiProductData(Autodesk.Revit.DB.Family fam)
        {
            // store the input data
            m_elem = fam;

            // initialize the variables
            m_dataCache = new Dictionary<MagiProductProperty, object>();

            // some checkings
            if (m_elem == null)
            {
                throw new ArgumentNullException("elem");
            }

            if (m_elem.IsValidObject == false)
            {
                throw new InvalidOperationException("Element is not a valid.");
            }

            // default variable settings
            commitOnChange = false;
            // This must be set before the symbol lookup below. Inside a family document no symbol
            // is needed, and readParameterValue returns an empty string for every parameter there.
            isFamilyDocument = m_elem.Document.IsFamilyDocument;

            // get the element data object and initialize it if no data present
            m_extsData = new CMagiElementData(m_elem);
            m_famSettings = new CFamilySettings(m_elem);

            // In a project, parameter values of a family are read from its first symbol, so a
            // family without symbols cannot be served and is rejected here.
            if (isFamilyDocument == false)
            {
                // find the first family symbol
                m_fSymbol = fam.LookupSymbol();
                if (m_fSymbol == null)
                {
                    throw new InvalidOperationException("Family without symbols");
                }
            }

            // remember the element host
            m_hostType = ProductDataHostType.Family;
        }

        #region PROPERTIES

        /// <summary>
        /// Read-Write scheme additional symbol id of magi product data from the revit element.
        /// </summary>
        public string additionalSymbolId
        {
            get
            {
                return readValue(MagiProductProperty.AdditionalSymbolId);
            }
            set
            {
                setValue(MagiProductProperty.AdditionalSymbolId, value);
            }
        }

        /// <summary>
        /// Read-Write scheme flags of magi product data from the revit element.
        /// </summary>
        public int flags
        {
            get
            {
                string strVal = null;
                int ifResult = 0;

                strVal = readValue(MagiProductProperty.Flags);
                // TryParse leaves 0 when the stored text is empty or not an integer, so a missing
                // value and a stored 0 read the same: "" gives 0, "12" gives 12.
                int.TryParse(strVal, out ifResult);
                return ifResult;
            }
            set
            {
                setValue(MagiProductProperty.Flags, value);
            }
        }

        /// <summary>
        /// Read-Write scheme part type id of the magi product data from the revit element.
        /// </summary>
        public int partTypeId
        {
            get
            {
                string strVal = null;
                int ifResult = 0;

                strVal = readValue(MagiProductProperty.PartTypeId);
                int.TryParse(strVal, out ifResult);
                return ifResult;
            }
            set
            {
                setValue(MagiProductProperty.PartTypeId, value);
            }
        }

        /// <summary>
        /// Read-Write scheme product family id of magi product data from the revit element.
        /// </summary>
        public string productFamilyId
        {
            get
            {
                return readValue(MagiProductProperty.ProductFamilyId);
            }
            set
            {
                setValue(MagiProductProperty.ProductFamilyId, value);
            }
        }

        /// <summary>
        /// Read-Write scheme product geometry data of magi product from the revit element.
        /// </summary>
        public string qpdHex
        {
            get
            {
                readQData();
                // readQData can leave m_qData null when no qpd data is stored; an empty string is
                // returned then, never null.
                string sResult = (m_qData != null) ? m_qData.ToString() : string.Empty;

                return sResult;
            }
            set
            {
                // The raw hex string is stored, but an already built m_qData is not rebuilt here;
                // readQData returns early while m_qData is set, until reset clears it.
                setValue(MagiProductProperty.Qpd, value);
            }
        }

        /// <summary>
        /// Read-only block representation of qpd hex data of magi product from the revit element.
        /// </summary>
        public CQbDataConverter qpdData
        {
            get
            {
                readQData();
                return m_qData;
            }
        }

        /// <summary>
        /// Read-Write scheme 2d file name of magi product data from the revit element.
        /// </summary>
        public string symbolFileName
        {
            get
            {
                return readValue(MagiProductProperty.SymbolFile);
            }
            set
            {
                setValue(MagiProductProperty.SymbolFile, value);
            }
        }

        /// <summary>
        /// Read-Write scheme symbol id of magi product data from the revit element.
        /// </summary>
        public string symbolId
        {
            get
            {
                return readValue(MagiProductProperty.SymbolId);
            }
            set
            {
                setValue(MagiProductProperty.SymbolId, value);
            }
        }

        /// <summary>
        /// Read-Write scheme xml data of magi product data from the revit element.
        /// </summary>
        public string XML
        {
            get
            {
                return readValue(MagiProductProperty.XML);
            }
            set
            {
                setValue(MagiProductProperty.XML, value);
            }
        }

        /// <summary>
        /// Read-Write scheme xml data of attachment type family parameters.
        /// </summary>
        public string AttachmentsXML
        {
            get
            {
                return readValue(MagiProductProperty.AttachmentsXML);
            }
            set
            {
                setValue(MagiProductProperty.AttachmentsXML, value);
            }
        }

        /// <summary>
        /// Defines if onward changes on data has to be commited to file data.
        /// </summary>
        public Boolean commitOnChange
        {
            get
            {
                return m_commitOnChange;
            }
            set
            {
                m_commitOnChange = value;
            }
        }

        /// <summary>
        /// Is data in magi compatibility format.
        /// </summary>
        public Boolean dataInLegacyFormat
        {
            get
            {
                // Legacy means the element storage object holds no data yet, so values still come
                // from the old text parameters.
                Boolean legacy = m_extsData.isEmpty;

                return legacy;
            }
        }

        #region family data in version 2.x

        /// <summary>
        /// The data are read from family document
        /// </summary>
        public Boolean isFamilyDocument
        {
            get
            {
                return m_isFamilyDocument;
            }
            set
            {
                m_isFamilyDocument = value;
            }
        }

        /// <summary>
        /// Family object that this handles.
        /// </summary>
        public Autodesk.Revit.DB.Family family
        {
            get
            {
                if (m_hostType == ProductDataHostType.Family)
                {
                    return (Family) m_elem;
                }
                else if (m_fSymbol != null)
                {
                    return m_fSymbol.Family;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Host where st oreagge product data
        /// </summary>
        public ProductDataHostType hostType
        {
            get
            {
                return m_hostType;
            }
        }
        #endregion family data in version 2.x
        #endregion PROPERTIES

        #region PUBLIC-INTERFACE

        /// <summary>
        /// Converts the existing data from previous magi aware version to new version.
        /// </summary>
        public void convertFromLegacyFormat()
        {
            String id = null, xml = null, hex = null, filename = null, symid = null, product = null;
            Int32 flags = 0;

            // some checkings
            if (!this.dataInLegacyFormat)
            {
                return;
            }

            // get data in legacy format
            id = this.additionalSymbolId;
            flags = this.flags;
            product = this.productFamilyId;
            hex = this.qpdHex;
            filename = this.symbolFileName;
            symid = this.symbolId;
            xml = this.XML;

            // reset data storage
            this.reset();

            // store data in new format
            m_extsData.initBlank();
            this.additionalSymbolId = id;
            this.flags = flags;
            this.productFamilyId = product;
            this.qpdHex = hex;
            this.symbolFileName = filename;
            this.symbolId = symid;
            this.XML = xml;
            // In a project, the old text parameters on every symbol of the family are blanked
            // after the copy, so the values live only in the new storage.
            if ((m_hostType == ProductDataHostType.Family) && (!isFamilyDocument))
            {
                foreach (Autodesk.Revit.DB.FamilySymbol sym in this.family.Symbols())
                {
                    this.resetParameters(sym);
                }
            }
        }

        /// <summary>
        /// Resets data gathered from object.
        /// </summary>
        public void reset()
        {
            // release the data classes and clear the cache
            if (m_qData != null)
            {
                // When storage is not empty, m_qData came from m_extsData.qbData and is left to
                // that object; only a converter built here from parameter hex is disposed.
                if (m_extsData.isEmpty)
                {
                    if (m_qData is IDisposable)
                    {
                        (m_qData as IDisposable).Dispose();
                    }
                }
                m_qData = null;
            }

            if (m_extsData != null && !m_extsData.isEmpty)
            {
                m_extsData.reset();
            }

            if (m_famSettings != null && !m_famSettings.IsEmpty)
            {
                m_famSettings.Reset();
            }
            // The cache is cleared last, so the next reads go back to the parameters, storage or
            // settings.
            m_dataCache.Clear();
        }

        /// <summary>
        /// Returns the string presentation of data.
        /// </summary>
        /// <returns>Data as string.</returns>
        public override String ToString()
        {
            StringBuilder builder = null;

            builder = new StringBuilder();

            // put in hex presentation the collected data
            builder.Append("Data in legacy format: ");
            builder.AppendLine(this.dataInLegacyFormat ? "Yes" : "No");
            builder.Append("Additional symbol: ");
            builder.AppendLine(this.additionalSymbolId);
            builder.Append("Flags: ");
            builder.AppendLine(this.flags.ToString());
            builder.Append("Part type: ");
            builder.AppendLine(this.partTypeId.ToString());
            builder.Append("Family id: ");
            builder.AppendLine(this.productFamilyId);
            builder.Append("Hex: ");
            // Only the first 20 characters are shown, followed by "...".
            if (this.qpdHex.Length > 20)
            {
                builder.AppendLine(this.qpdHex.Substring(0, 20) + "...");
            }
            else
            {
                builder.AppendLine(String.Empty);
            }
            builder.Append("2d Symbol file: ");
            builder.AppendLine(this.symbolFileName);
            builder.Append("Symbol id: ");
            builder.AppendLine(this.symbolId);
            builder.Append("XML: ");
            if (this.XML.Length > 20)
            {
                builder.AppendLine(this.XML.Substring(0, 20) + "...");
            }
            else
            {
                builder.AppendLine(String.Empty);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Remove all data field definitions.
        /// </summary>
        public void clear()
        {
            Autodesk.Revit.DB.Transaction trans = null;
            Autodesk.Revit.DB.Document doc = null;
            List<CParamId> paramIds = null;
            CParamDef paramDef = null;
            String paramName = null;
            FamilyParameter param = null;
            List<CSharedParamId> sharedParamIds = null;
            ExternalDefinition extParDef = null;
            FamilyParameter famParam = null;
            Schema schema = null;

            // FamilyManager exists only in a family document, so outside one this method does
            // nothing.
            if (!isFamilyDocument)
            {
                return;
            }

            doc = m_elem.Document;

            // One transaction holds the parameter removals and the storage deletion, so they
            // commit together.
            using (trans = new Autodesk.Revit.DB.Transaction(doc, "Erase EStorage"))
            {
                trans.Start();
                paramIds = new List<CParamId>();
                paramIds.Add(CParamId.PartTypeId);
                paramIds.Add(CParamId.ProductId);
                paramIds.Add(CParamId.ProductFamilyId);
                foreach (CParamId parid in paramIds)
                {
                    paramDef = CParamDefs.instance(m_elem.Document.Application).definition(parid);
                    if (paramDef != null)
                    {
                        paramName = paramDef.name;
                        param = doc.FamilyManager.get_Parameter(paramName);
                        if (param != null)
                        {
                            doc.FamilyManager.RemoveParameter(param);
                        }
                    }
                }

                sharedParamIds = new List<CSharedParamId>();
                sharedParamIds.Add(CSharedParamId.ProductCode);
                foreach (CSharedParamId sparid in sharedParamIds)
                {
                    extParDef = CParamDefs.instance(m_elem.Document.Application).definition(sparid).externalDefinition;
                    if (extParDef != null)
                    {
                        famParam = doc.FamilyManager.get_Parameter(extParDef);
                        if (famParam != null)
                        {
                            doc.FamilyManager.RemoveParameter(famParam);
                        }
                    }
                }

                // This schema is looked up by a fixed guid; Lookup returns null when it is not
                // known in the session, and then no entity is deleted.
                System.Guid schemaGuid = new Guid("4D6A1378-F081-4F5B-83AF-EF9D49BE0001");
                schema = Schema.Lookup(schemaGuid);
                if (schema != null)
                {
                    m_elem.DeleteEntity(schema);
                }
                trans.Commit();
            }
        }
        #endregion PUBLIC-INTERFACE
        #region UTILITY-METHODS

        /// <summary>
        /// Tells if the the property is stored as parameter.
        /// </summary>
        /// <param name="prop">Product property.</param>
        /// <returns>Is the property accessed as family parameter.</returns>
        private static Boolean isPropertyParameterBased(MagiProductProperty prop)
        {
            // PartTypeId is always read and written as a parameter, even after conversion; all
            // other properties go to storage once the data is no longer legacy.
            switch (prop)
            {
                case MagiProductProperty.PartTypeId:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Tells if the the property is stored as settings.
        /// </summary>
        /// <param name="prop">Product property.</param>
        /// <returns>Is the property accessed as family setting.</returns>
        private static Boolean isSettingsProperty(MagiProductProperty prop)
        {
            switch (prop)
            {
                case MagiProductProperty.AttachmentsXML:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the settings property name.
        /// </summary>
        /// <param name="prop">Identifier of the property.</param>
        /// <param name="name">The name of the setting.</param>
        /// <returns>True if the given property is a family settings property, false otherwise</returns>
        private static Boolean getSettingsPropertyName(MagiProductProperty prop, ref String name)
        {
            name = String.Empty;
            switch (prop)
            {
                case MagiProductProperty.AttachmentsXML:
                    name = CFamilySettingNames.ProductAttachmentsXML;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the parameter name by the product property.
        /// THROWS EXCEPTION IF IT CANT FIND IT.
        /// </summary>
        /// <param name="prop">Product property.</param>
        /// <returns>Parameter name.</returns>
        private static String parameterByProperty(MagiProductProperty prop)
        {
            // These are the old text parameter names; PartTypeId keeps its parameter after
            // conversion as well.
            switch (prop)
            {
                case MagiProductProperty.AdditionalSymbolId:
                    return "magi_additionalSymbolId";
                case MagiProductProperty.Flags:
                    return "magiFlags";
                case MagiProductProperty.PartTypeId:
                    return "magiPartTypeId";
                case MagiProductProperty.ProductFamilyId:
                    return "magiProductFamilyId";
                case MagiProductProperty.Qpd:
                    return "magiQPD";
                case MagiProductProperty.SymbolFile:
                    return "magi2DFilename";
                case MagiProductProperty.SymbolId:
                    return "magi_symbolId";
                case MagiProductProperty.XML:
                    return "magiXML";
                default:
                    throw new ArgumentException("Unknown property identifier");
            }
        }

        /// <summary>
        /// Returns the schema enum field by the product property.
        /// THROWS EXCEPTION IF IT CANT FIND IT.
        /// </summary>
        /// <param name="prop">Product property.</param>
        /// <returns>Extensible storage field enum.</returns>
        private static ElementDataField extFieldByProperty(MagiProductProperty prop)
        {
            // PartTypeId and AttachmentsXML have no storage field and throw here, so callers must
            // route them elsewhere first.
            switch (prop)
            {
                case MagiProductProperty.AdditionalSymbolId:
                    return ElementDataField.MagiAdditionalSymbolId;
                case MagiProductProperty.Flags:
                    return ElementDataField.MagiFlags;
                case MagiProductProperty.ProductFamilyId:
                    return ElementDataField.MagiProductFamilyId;
                case MagiProductProperty.Qpd:
                    return ElementDataField.MagiQpd;
                case MagiProductProperty.SymbolFile:
                    return ElementDataField.Magi2DSymbolFile;
                case MagiProductProperty.SymbolId:
                    return ElementDataField.MagiSymbolId;
                case MagiProductProperty.XML:
                    return ElementDataField.MagiXML;
                default:
                    throw new ArgumentException("Unknown property identifier");
            }
        }

        /// <summary>
        /// Returns the revit parameter and asserts it has asked storage type.
        /// </summary>
        /// <param name="e">Revit element.</param>
        /// <param name="paramName">Parameter name.</param>
        /// <param name="type">Asked storage type.</param>
        /// <returns>Revit Element parameter.</returns>
        private Autodesk.Revit.DB.Parameter getParameter(Autodesk.Revit.DB.Element e, String paramName, StorageType type)
        {
            Autodesk.Revit.DB.Parameter param = null;

            if (String.IsNullOrEmpty(paramName))
            {
                throw new ArgumentException("Parameter name null or empty", "paramName");
            }
            param = e.LookupParameter(paramName);
            // A missing parameter returns null, which callers treat as "not set"; a parameter with
            // another storage type throws.
            if ((param != null) && (param.StorageType != type))
            {
                throw new InvalidOperationException("Invalid storage type in asked parameter.");
            }
            return param;
        }

        /// <summary>
        /// Returns the element where the data f magi product reside.
        /// </summary>
        /// <returns>Activemagi container element.</returns>
        private Autodesk.Revit.DB.Element getParameterSourceElement()
        {
            Autodesk.Revit.DB.Element result = null;

            result = this.m_elem;
            // For Family and FamilySymbol hosts the symbol holds the parameters. In a family
            // document m_fSymbol may be null, and then the family element itself is returned.
            if ((this.m_hostType != ProductDataHostType.ElementType) && (this.m_fSymbol != null))
            {
                result = this.m_fSymbol;
            }
            return result;
        }

        /// <summary>
        /// Returns the value of value por the product data property.
        /// </summary>
        /// <param name="prop">Magi product property.</param>
        /// <returns>Property value.</returns>
        private String readValue(MagiProductProperty prop)
        {
            String val = null;

            // Values come from the cache when present, so repeated reads do not touch the element.
            if (m_dataCache.ContainsKey(prop) == true)
            {
                return this.m_dataCache[prop].ToString();
            }

            val = null;
            // Settings properties always come from family settings, even in legacy data.
            // PartTypeId always comes from its parameter. Everything else comes from parameters
            // only while the data is legacy.
            if ((isSettingsProperty(prop) == false) && 
                ((isPropertyParameterBased(prop) == true) || (dataInLegacyFormat == true)))
            {
                val = readParameterValue(getParameterSourceElement(), parameterByProperty(prop));
            }
            else
            {
                val = readExtStorageValue(prop);
            }

            // Empty results are cached too, so a missing value is not looked up again until reset.
            this.m_dataCache[prop] = val;
            return val;
        }

        /// <summary>
        /// Returns the value of the asked element parameter or empty string.
        /// </summary>
        /// <param name="e">Revit element.</param>
        /// <param name="paramName">Parameter name.</param>
        /// <returns>Parameter value.</returns>
        private String readParameterValue(Autodesk.Revit.DB.Element e, String paramName)
        {
            Autodesk.Revit.DB.Parameter param = null;
            String sResult = null;

            if (String.IsNullOrEmpty(paramName))
            {
                throw new ArgumentException("Parameter name null or empty", "paramName");
            }

            // In a family document no parameter values are read; every property reads as empty
            // here.
            if (this.isFamilyDocument == true)
            {
                return string.Empty;
            }

            param = e.LookupParameter(paramName);
            if (param == null)
            {
                return string.Empty;
            }

            sResult = null;
            if (param.StorageType == StorageType.String)
            {
                sResult = param.AsString();
            }
            else if (param.StorageType == StorageType.Integer)
            {
                int iVal = param.AsInteger();

                sResult = iVal.ToString();
            }
            else if (param.StorageType == StorageType.Double)
            {
                double dVal = param.AsDouble();

                // Invariant culture keeps the decimal point fixed: 1.5 gives "1.5" on every system
                // locale, never "1,5".
                sResult = dVal.ToString(CultureInfo.InvariantCulture);
            }
            if (sResult == null)
            {
                sResult = String.Empty;
            }
            return sResult;
        }

        /// <summary>
        /// Returns the value of the empty string if not present.
        /// </summary>
        /// <param name="prop">Product property.</param>
        /// <returns>Extensible storage field value.</returns>
        private String readExtStorageValue(MagiProductProperty prop)
        {
            String val = null;
            String name = null;

            val = null;
            name = null;
            val = String.Empty;
            if (getSettingsPropertyName(prop, ref name) == true && !String.IsNullOrEmpty(name))
            {
                val = this.m_famSettings.GetValue(name);
            }
            else
            {
                ElementDataField field = extFieldByProperty(prop);
                val = this.m_extsData.valueStr(field);
            }
            return val;
        }

        /// <summary>
        /// Dercompose the data from magi product element.
        /// </summary>
        private void readQData()
        {
            string qpdhex = null;
            if (m_qData != null)
            {
                return;
            }
            // In a project with legacy data a Family host gathers its block through
            // collectFamilyQData; other hosts parse the qpd parameter hex.
            if (dataInLegacyFormat && !isFamilyDocument)
            {
                if (m_hostType == ProductDataHostType.Family)
                {
                    collectFamilyQData();
                }
                else
                {
                    qpdhex = readValue(MagiProductProperty.Qpd);
                    if (!string.IsNullOrEmpty(qpdhex))
                    {
                        m_qData = new CQbDataConverter(qpdhex);
                    }
                }
            }
            else
            {
                // Once converted, the block comes from element storage; empty storage leaves
                // m_qData null.
                if (!m_extsData.isEmpty)
                {
                    m_qData = m_extsData.qbData;
                }
            }
        }

        /// <summary>
        /// Set all data on family symbol (parameter) values to empty.
        /// </summary>
        /// <param name="fs">Family symbol.</param>
        /// <returns>Was all ok.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private Boolean resetParameters(Autodesk.Revit.DB.FamilySymbol fs)
        {
            Boolean changed = false;
            Autodesk.Revit.DB.Transaction trans = null;
            Autodesk.Revit.DB.Parameter param = null;

            // set the data to parameters in family manager
            using (trans = new Autodesk.Revit.DB.Transaction(fs.Document, "Reset MC element parameter data"))
            {
                // When commitOnChange is false the transaction is never started, so the caller
                // must already have one open for Set to succeed.
                if (commitOnChange == true)
                {
                    trans.Start();
                }
                changed = true;
                foreach (MagiProductProperty prop in Enum.GetValues(typeof(MagiProductProperty)))
                {
                    // PartTypeId keeps its parameter value, and settings properties have no
                    // parameter name, so parameterByProperty would throw for them.
                    if (prop == MagiProductProperty.PartTypeId || isSettingsProperty(prop))
                    {
                        continue;
                    }
                    param = fs.LookupParameter(parameterByProperty(prop));
                    if (param != null)
                    {
                        if (param.StorageType == StorageType.String)
                        {
                            changed = changed | param.Set("");
                        }
                        else if (param.StorageType == StorageType.ElementId)
                        {
                            changed = changed | param.Set(Autodesk.Revit.DB.ElementId.InvalidElementId);
                        }
                        else
                        {
                            changed = changed | param.Set(0);
                        }
                    }
                }
                if (changed == true && commitOnChange == true)
                {
                    trans.Commit();
                }
                else if (commitOnChange == true)
                {
                    trans.RollBack();
                }
            }
            return changed;
        }

        /// <summary>
        /// Save fmaily changes to two object entity storages.
        /// </summary>
        /// <returns>Was all ok.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private Boolean saveChanges()
        {
            Autodesk.Revit.DB.Transaction trans = null;

            // As in resetParameters, without commitOnChange the caller's open transaction carries
            // these writes.
            using (trans = new Autodesk.Revit.DB.Transaction(m_famSettings.Elem.Document, "Save MC element Extensible data"))
            {
                if (this.commitOnChange == true)
                {
                    trans.Start();
                }

                // update element data
                m_extsData.save();

                // update family data
                m_famSettings.saveWithoutCommit();

                // commit if user wants
                if (this.commitOnChange == true)
                {
                    trans.Commit();
                }
                return true;
            }
        }

        /// <summary>
        /// Sets the value of given parameter.
        /// </summary>
        /// <param name="e">Revit element.</param>
        /// <param name="paramName">Revit element parameter name.</param>
        /// <param name="val">Value as integer.</param>
        /// <returns>Was value set.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private Boolean setParameterValue(Autodesk.Revit.DB.Element e, String paramName, Int32 val)
        {
            Autodesk.Revit.DB.Transaction trans = null;
            Autodesk.Revit.DB.Parameter param = null;
            Boolean result = false;

            param = getParameter(e, paramName, StorageType.Integer);
            if (param == null)
            {
                return false;
            }
            using (trans = new Autodesk.Revit.DB.Transaction(e.Document, "Save MC element parameter data"))
            {
                if (this.commitOnChange == true)
                {
                    trans.Start();
                }
                result = param.Set(val);
                if (result == true && this.commitOnChange == true)
                {
                    trans.Commit();
                }
                else if (this.commitOnChange == true)
                {
                    trans.RollBack();
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the value of given parameter.
        /// </summary>
        /// <param name="e">Revit element.</param>
        /// <param name="paramName">Revit element parameter name.</param>
        /// <param name="val">String value.</param>
        /// <returns>Was value set.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private Boolean setParameterValue(Autodesk.Revit.DB.Element e, String paramName, String val)
        {
            Autodesk.Revit.DB.Transaction trans = null;
            Autodesk.Revit.DB.Parameter param = null;
            Boolean result = false;

            param = getParameter(e, paramName, StorageType.String);
            if (param == null)
            {
                return false;
            }
            using (trans = new Autodesk.Revit.DB.Transaction(e.Document, "Save MC element parameter data"))
            {
                if (this.commitOnChange == true)
                {
                    trans.Start();
                }
                result = param.Set(val);
                if (result == true && this.commitOnChange == true)
                {
                    trans.Commit();
                }
                else if (this.commitOnChange == true)
                {
                    trans.RollBack();
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the value of element data store field.
        /// </summary>
        /// <param name="prop">Product property.</param>
        /// <param name="val">Integer property value.</param>
        /// <returns>Was data set successfully.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private Boolean setExtStorageValue(MagiProductProperty prop, Int32 val)
        {
            // Family settings take only string values, so integer writes to them are refused.
            if (isSettingsProperty(prop))
            {
                throw new InvalidOperationException("No setting properties for integer supported.");
            }

            Boolean result;
            ElementDataField field = extFieldByProperty(prop);

            this.m_extsData.setValue(field, val);
            result = saveChanges();
            return result;
        }

        /// <summary>
        /// Sets the value of element data store field.
        /// </summary>
        /// <param name="prop">Product property.</param>
        /// <param name="val">String property value.</param>
        /// <returns>Was data set successfully.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private Boolean setExtStorageValue(MagiProductProperty prop, String val)
        {
            Boolean result;
            String name = null;

            name = null;
            if (getSettingsPropertyName(prop, ref name) == true && !String.IsNullOrEmpty(name))
            {
                this.m_famSettings.SetValue(name, val);
            }
            else
            {
                ElementDataField field = extFieldByProperty(prop);

                this.m_extsData.setValue(field, val);
            }
            result = saveChanges();
            return result;
        }

        /// <summary>
        /// Sets the value of value por the product data property.
        /// </summary>
        /// <param name="prop">Magi product property.</param>
        /// <param name="val">Property value.</param>
        /// <returns>Was property storage complete.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private Boolean setValue(MagiProductProperty prop, Int32 val)
        {
            Boolean saved = false;

            // check is the data in legacy magi format or should we take the good
            // old way
            if (isPropertyParameterBased(prop))
            {
                saved = setParameterValue(getParameterSourceElement(), parameterByProperty(prop), val);
            }
            else
            {
                // The first write to a non-parameter property converts the whole element, so the
                // old values move to storage before the new one is written over them.
                if (dataInLegacyFormat == true)
                {
                    convertFromLegacyFormat();
                }
                saved = setExtStorageValue(prop, val);
            }
            if (saved)
            {
                // The cache holds the string form, so readValue returns it without another parse.
                this.m_dataCache[prop] = val.ToString();
            }
            return saved;
        }

        /// <summary>
        /// Sets the value of value por the product data property.
        /// </summary>
        /// <param name="prop">Magi product property.</param>
        /// <param name="val">Property value.</param>
        /// <returns>Was property storage complete.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private Boolean setValue(MagiProductProperty prop, String val)
        {
            Boolean saved = false;

            // check is the data in legacy magi format or should we take the good
            // old way
            if (isPropertyParameterBased(prop) == true)
            {
                saved = setParameterValue(this.getParameterSourceElement(), parameterByProperty(prop), val);
            }
            else
            {
                if (dataInLegacyFormat == true)
                {
                    convertFromLegacyFormat();
                }
                saved = setExtStorageValue(prop, val);
            }
            if (saved == true)
            {
                // Only a successful save updates the cache; a failed write leaves the previous
                // value readable.
                this.m_dataCache[prop] = val;
            }
            return saved;
        }
        #endregion UTILITY-METHODS
        #endregion CLASS-IMPLEMENTATION
    }
}

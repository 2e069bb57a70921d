/*
 * Reads, builds and edits XML documents through one shared XPath navigator, converts objects to
 * and from XML with XmlSerializer, and defines the serializable Ahu model classes with their
 * id-keyed property lists. CXmlParser holds either a read-only XPathDocument or an editable
 * XmlDocument; every open or create call first clears both documents, the navigator and the last
 * error, so later queries, inserts and changes act on the most recently opened document. Most of
 * its methods catch failures and store the message for errorDesc instead of throwing, so callers
 * check the boolean results. The model classes map their members to element and attribute names
 * for CXmlSerializeUtils, and getPropertyValueFromParam fills a CAhuProperty from a Revit element
 * parameter, choosing the conversion by the property's unit.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Welvidor.RevitCommonUtils;
using Welvidor.RevitCommonUtils.Plugins;

using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Wraps one XML document at a time behind a single navigator. Open or create first, then
    /// query, insert or change; XPath queries are evaluated from wherever the navigator currently
    /// stands, which insertStringValue moves.
    /// </summary>
    public class CXmlParser:IDisposable
    {
        /// <summary>
        /// Set only by the openXmlForRead overloads; such a document can be queried but not edited
        /// or saved.
        /// </summary>
        protected XPathDocument m_xmlDocRead;
        /// <summary>
        /// Set only by createXmlFile and openXmlFileForWrite; needed by the insert, change and save
        /// methods.
        /// </summary>
        protected XmlDocument m_xmlDocWrite;
        protected XPathNavigator m_navigator;
        /// <summary>
        /// Null means no failure since the last reset; insertStringValue refuses to run while it
        /// holds a message.
        /// </summary>
        protected string m_errorDesc;

        public CXmlParser()
        {
            reset();
        }

        public string errorDesc()
        {
            return m_errorDesc;
        }

        /// <summary>
        /// Rewinds the stream before parsing, so a stream that cannot seek fails here and the
        /// setter's exception message is kept in errorDesc.
        /// </summary>
        public bool openXmlForRead(Stream xmlStream)
        {
            reset();
            try {
                xmlStream.Position=0L;
                m_xmlDocRead=new XPathDocument(xmlStream);
                m_navigator=m_xmlDocRead.CreateNavigator();
                // Leaves the navigator on the document's first child, the root element when
                // nothing precedes it.
                moveToRoot();
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
                return false;
            }
            return true;
        }

        public bool openXmlForRead(string xmlFilePath)
        {
            reset();
            try {
                m_xmlDocRead=new XPathDocument(xmlFilePath);
                m_navigator=m_xmlDocRead.CreateNavigator();
                moveToRoot();
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
                return false;
            }
            return true;
        }

        public bool openXmlForRead(TextReader xmlTextReader)
        {
            reset();
            try {
                m_xmlDocRead=new XPathDocument(xmlTextReader);
                m_navigator=m_xmlDocRead.CreateNavigator();
                moveToRoot();
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// On no match or on failure the ref value keeps whatever the caller passed in; only a
        /// thrown exception also records an error message.
        /// </summary>
        public bool queryStringValue(string XPathQuery, ref string value)
        {
            try {
                XPathNavigator node=m_navigator.SelectSingleNode(XPathQuery);
                if(node!=null) {
                    value=node.Value;
                    return true;
                }
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
            }
            return false;
        }

        /// <summary>
        /// ValueAsDouble parses with XML Schema rules rather than the current culture, so text
        /// "1.5" gives 1.5 while "1,5" throws and is recorded as the error.
        /// </summary>
        public bool queryDoubleValue(string XPathQuery, ref double value)
        {
            try {
                XPathNavigator node=m_navigator.SelectSingleNode(XPathQuery);
                if(node!=null) {
                    value=node.ValueAsDouble;
                    return true;
                }
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
            }
            return false;
        }

        public bool queryIntValue(string XPathQuery, ref int value)
        {
            try {
                XPathNavigator node=m_navigator.SelectSingleNode(XPathQuery);
                if(node!=null) {
                    value=node.ValueAsInt;
                    return true;
                }
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Works on a clone so the caller's navigator is not moved. The empty namespace argument
        /// means only a direct child with that local name and no namespace matches; the first such
        /// child wins.
        /// </summary>
        public bool getChildValue(XPathNavigator parentElement, string childName, ref double value)
        {
            XPathNavigator child=parentElement.Clone();
            try {
                if(child.MoveToChild(childName, "")) {
                    value=child.ValueAsDouble;
                    return true;
                }
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
            }
            return false;
        }

        public bool getChildValue(XPathNavigator parentElement, string childName, ref int value)
        {
            XPathNavigator child=parentElement.Clone();
            try {
                if(child.MoveToChild(childName, "")) {
                    value=child.ValueAsInt;
                    return true;
                }
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
            }
            return false;
        }

        public bool getChildValue(XPathNavigator parentElement, string childName, ref string value)
        {
            XPathNavigator child=parentElement.Clone();
            try {
                if(child.MoveToChild(childName, "")) {
                    value=child.Value;
                    return true;
                }
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Starts a new editable document holding only an empty root element and leaves the
        /// navigator on that root.
        /// </summary>
        public bool createXmlFile(string rootElementName)
        {
            reset();
            try {
                m_xmlDocWrite=new XmlDocument();
                XmlDeclaration declaration=m_xmlDocWrite.CreateXmlDeclaration("1.0", "UTF-8", "yes");
                XmlElement root=m_xmlDocWrite.CreateElement(rootElementName);
                m_xmlDocWrite.AppendChild(root);
                // Placing the declaration ahead of the document element makes it the first line
                // when the document is saved.
                m_xmlDocWrite.InsertBefore(declaration, m_xmlDocWrite.DocumentElement);
                m_navigator=m_xmlDocWrite.CreateNavigator();
                moveToRoot();
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike the other open methods this does not call moveToRoot, so the navigator stays on
        /// the document node; insertStringValue repositions it itself, but relative queries start
        /// one level higher than after createXmlFile.
        /// </summary>
        public bool openXmlFileForWrite(string xmlFilePath)
        {
            reset();
            try {
                m_xmlDocWrite=new XmlDocument();
                m_xmlDocWrite.Load(xmlFilePath);
                m_navigator=m_xmlDocWrite.CreateNavigator();
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only a document from createXmlFile or openXmlFileForWrite can be saved; after a
        /// read-only open the write document is null and the call fails and records an error.
        /// </summary>
        public bool saveXmlFile(string xmlFilePath)
        {
            try {
                m_xmlDocWrite.Save(xmlFilePath);
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
                return false;
            }
            return true;
        }

        public bool saveXmlStream(Stream xmlStream)
        {
            try {
                m_xmlDocWrite.Save(xmlStream);
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Goes to the document node and then to its first child, which is where all relative
        /// queries begin.
        /// </summary>
        public void moveToRoot()
        {
            m_navigator.MoveToRoot();
            m_navigator.MoveToFirstChild();
        }

        /// <summary>
        /// Walks a slash-separated path of element names below the root element, creating every
        /// missing element on the way and writing the value only into a newly created last element.
        /// Example with root Data and path "Unit/Size": Unit is searched among Data's children and
        /// appended empty if absent, then Size is searched under Unit and, if absent, added with
        /// the value as its text.
        /// </summary>
        public bool insertStringValue(string elementNames, string value)
        {
            // Any earlier recorded failure, including a failed query, blocks inserts until the
            // next open or create clears the error.
            if(errorDesc()!=null)
                return false;

            string elementName=null;
            bool isLastElement=false;
            bool found=false;
            bool done=false;
            XPathNavigator parent=null;

            moveToRoot();
            while(!done) {
                found=false;
                // Only a slash after the first character splits the path, so a leading slash is
                // not taken as a separator and stays part of the name.
                int separatorPos=elementNames.IndexOf("/", 0);
                if(separatorPos>0) {
                    elementName=elementNames.Remove(separatorPos);
                    elementNames=elementNames.Substring(separatorPos+1);
                }
                else {
                    elementName=elementNames;
                    isLastElement=true;
                }

                // The clone keeps the level being searched so a new child can be appended there
                // after the scan has moved the navigator.
                parent=m_navigator.Clone();
                if(m_navigator.MoveToFirstChild()) {
                    do {
                        // Only element nodes are compared, and the first sibling with the name is
                        // followed when duplicates exist.
                        if(m_navigator.NodeType==XPathNodeType.Element && elementName==m_navigator.Name) {
                            found=true;
                            // When the last element already exists its current text is left as it
                            // is and the method still reports success.
                            if(isLastElement)
                                done=true;
                            break;
                        }
                    } while(m_navigator.MoveToNext());
                }

                if(!found) {
                    // The writer appends after the parent's existing children; it must be closed
                    // before the new node appears in the document.
                    XmlWriter writer=parent.AppendChild();
                    if(isLastElement) {
                        writer.WriteElementString(elementName, value);
                        writer.Close();
                        done=true;
                    }
                    else {
                        writer.WriteStartElement(elementName);
                        writer.WriteEndElement();
                        writer.Close();
                    }
                    // Re-scans the parent's children to place the navigator on the element just
                    // added, so the next path segment is searched beneath it.
                    m_navigator=parent;
                    m_navigator.MoveToFirstChild();
                    while(m_navigator.NodeType!=XPathNodeType.Element || elementName!=m_navigator.Name) {
                        if(!m_navigator.MoveToNext())
                            break;
                    }
                }
            }
            // The navigator is left on the last element of the path, not on the root, which shifts
            // the base of later relative queries.
            return done;
        }

        public bool insertIntValue(string elementNames, int value)
        {
            // The integer is formatted with the current culture, while insertDoubleValue uses the
            // invariant culture so the decimal point is always a dot.
            return insertStringValue(elementNames, value.ToString());
        }

        public bool insertDoubleValue(string elementNames, double value)
        {
            return insertStringValue(elementNames, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Replaces the text of the first node matched; nodes from a read-only open cannot be
        /// edited, so the attempt throws and is recorded as a failure.
        /// </summary>
        public bool changeStringValue(string XPathQuery, string value)
        {
            try {
                XPathNavigator node=m_navigator.SelectSingleNode(XPathQuery);
                if(node!=null) {
                    node.SetValue(value);
                    return true;
                }
            }
            catch(Exception ex) {
                m_errorDesc=ex.Message;
            }
            return false;
        }

        public bool changeIntValue(string XPathQuery, int value)
        {
            return changeStringValue(XPathQuery, value.ToString());
        }

        public bool changeDoubleValue(string XPathQuery, double value)
        {
            return changeStringValue(XPathQuery, value.ToString(CultureInfo.InvariantCulture));
        }

        public XPathNavigator navigator
        {
            get { return m_navigator; }
        }

        /// <summary>
        /// Has no exception handling: an invalid query throws to the caller, and no match returns
        /// null.
        /// </summary>
        public XPathNavigator navigatorToElement(string XPathQuery)
        {
            return m_navigator.SelectSingleNode(XPathQuery);
        }

        /// <summary>
        /// Called at the start of every open and create, which is the only place the stored error
        /// is cleared.
        /// </summary>
        protected void reset()
        {
            m_xmlDocRead=null;
            m_xmlDocWrite=null;
            m_navigator=null;
            m_errorDesc=null;
        }

        /// <summary>
        /// No resources are held, so disposing does nothing beyond satisfying IDisposable.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Each method builds a new XmlSerializer for T, adding extra_types when given so derived
    /// classes reachable through base-typed members can be written and read back.
    /// </summary>
    public class CXmlSerializeUtils
    {
        public static string SerializeObject<T>(T obj, Type[] extra_types)
        {
            string result=string.Empty;
            XmlSerializer serializer;
            if(extra_types!=null)
                serializer=new XmlSerializer(typeof(T), extra_types);
            else
                serializer=new XmlSerializer(typeof(T));

            MemoryStream stream=new MemoryStream();
            serializer.Serialize(stream, obj);
            stream.Position=0L;
            // StreamReader reads as UTF-8 and drops the byte-order mark the serializer writes, so
            // the string starts with the XML declaration.
            StreamReader reader=new StreamReader(stream);
            result=reader.ReadToEnd();
            stream.Close();
            return result;
        }

        public static void SerializeObject<T>(T obj, string file_name, Type[] extra_types)
        {
            // FileMode.Create replaces an existing file, and FileShare.None keeps others from
            // opening it while writing.
            FileStream stream=new FileStream(file_name, FileMode.Create, FileAccess.Write, FileShare.None);
            XmlSerializer serializer;
            if(extra_types!=null)
                serializer=new XmlSerializer(typeof(T), extra_types);
            else
                serializer=new XmlSerializer(typeof(T));

            serializer.Serialize(stream, obj);
            stream.Close();
        }

        public static T DeserializeObjectFromFile<T>(string file_name, Type[] extra_types)
        {
            // FileShare.ReadWrite lets the file be read while another process still holds it open
            // for writing.
            FileStream stream=new FileStream(file_name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            XmlSerializer serializer;
            if(extra_types!=null)
                serializer=new XmlSerializer(typeof(T), extra_types);
            else
                serializer=new XmlSerializer(typeof(T));

            T result=(T)serializer.Deserialize(stream);
            stream.Close();
            return result;
        }

        public static T DeserializeObject<T>(string xmlContent, Type[] extra_types)
        {
            // The text is re-encoded as UTF-8 bytes before parsing, so the content is read through
            // a stream like the file variant.
            MemoryStream stream=new MemoryStream(Encoding.UTF8.GetBytes(xmlContent));
            XmlSerializer serializer;
            if(extra_types!=null)
                serializer=new XmlSerializer(typeof(T), extra_types);
            else
                serializer=new XmlSerializer(typeof(T));

            return (T)serializer.Deserialize(stream);
        }
    }
}

namespace Welvidor.RevitCommonUtils.Plugins
{
    /// <summary>
    /// Fields shared by the plugin Ahu and its connections, each tied to the element name given in
    /// its attribute.
    /// </summary>
    public class CAHUBaseModel
    {
        [XmlElement("ID")]
        public string id { get; set; }

        [XmlElement("Name")]
        public string name { get; set; }

        [XmlElement("ModelParameters")]
        public string modelParameters { get; set; }

        /// <summary>
        /// Because the member is a list with XmlElement, each property is written as its own prop
        /// element directly under the model, with no wrapping element.
        /// </summary>
        [XmlElement("prop")]
        public CAhuProperties properties { get; set; }

        [XmlElement("ProductCode")]
        public string productCode { get; set; }
    }

    /// <summary>
    /// Holds model text as the element's content with the node count as an attribute.
    /// </summary>
    public class CGmModelForXmlSerialization
    {
        private string m_model;
        private int m_nNodes;

        public CGmModelForXmlSerialization()
        {
        }

        [XmlText]
        public string model
        {
            get { return m_model; }
            set { m_model=value; }
        }

        [XmlAttribute("nNodes")]
        public int nNodes
        {
            get { return m_nNodes; }
            set { m_nNodes=value; }
        }
    }

    /// <summary>
    /// XmlType sets the type name used in the XML for this class.
    /// </summary>
    [XmlType("BelviLixAhu") ]
    public class CPluginAhu : CAHUBaseModel
    {
        [XmlElement("ParentID")]
        public string parentId { get; set; }

        [XmlElement("Vendor")]
        public string vendor { get; set; }

        [XmlElement("Document")]
        public CAhuDocuments documents { get; set; }

        [XmlElement("SystemID")]
        public string systemID { get; set; }

        /// <summary>
        /// Public fields rather than properties, which XmlSerializer also reads and writes; each
        /// connection becomes a separate Connection element.
        /// </summary>
        [XmlElement("Connection")]
        public List<CAhuConnection> connections;

        /// <summary>
        /// Components are themselves full plugin Ahu records, so the structure nests to any depth.
        /// </summary>
        [XmlElement("Components")]
        public List<CPluginAhuComponent> components;

        [XmlElement("GmModel")]
        public CGmModelForXmlSerialization gmModel { get; set; }

        [XmlElement("IsComponent")]
        public bool isComponent { get; set; }

        [XmlElement("Width")]
        public double width { get; set; }

        [XmlElement("Height")]
        public double height { get; set; }

        [XmlElement("Length")]
        public double length { get; set; }

        [XmlElement("Weight")]
        public double weight { get; set; }

        [XmlElement("PressureRiseSupply")]
        public double pressureRiseSupply { get; set; }

        [XmlElement("PressureRiseExtract")]
        public double pressureRiseExtract { get; set; }
    }

    [XmlType("BelviLixAhuComponent")]
    public class CPluginAhuComponent:CPluginAhu
    {
        /// <summary>
        /// Written as a type attribute in the XML Schema instance namespace, always with the
        /// constant name; the empty setter lets deserialization accept the attribute and discard
        /// it.
        /// </summary>
        [XmlAttribute("type", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string xsiType
        {
            get { return "BelviLixAhuComponent"; }
            set { }
        }
    }

    /// <summary>
    /// Point with serializable coordinates named X, Y and Z, used for connection geometry.
    /// </summary>
    public class CPoint3D
    {
        private double m_x;
        private double m_z;
        private double m_y;

        public CPoint3D(double x, double y, double z)
        {
            m_x=x;
            m_y=y;
            m_z=z;
        }

        public CPoint3D()
        {
        }

        [XmlElement("X")]
        public double pointX
        {
            get { return m_x; }
            set { m_x=value; }
        }

        [XmlElement("Y")]
        public double pointY
        {
            get { return m_y; }
            set { m_y=value; }
        }

        [XmlElement("Z")]
        public double pointZ
        {
            get { return m_z; }
            set { m_z=value; }
        }

        /// <summary>
        /// Excluded from serialization; each read builds a new Revit XYZ from the three stored
        /// coordinates.
        /// </summary>
        [XmlIgnore]
        public XYZ pointXYZ
        {
            get { return new XYZ(m_x, m_y, m_z); }
        }
    }

    [XmlType("BelviLixAhuConnection")]
    public class CAhuConnection:CAHUBaseModel
    {
        [XmlAttribute("type", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string xsiType
        {
            get { return "BelviLixAhuConnection"; }
            set { }
        }

        [XmlElement("Dimension1")]
        public double dimension1 { get; set; }

        [XmlElement("Dimension2")]
        public double dimension2 { get; set; }

        [XmlElement("SystemID")]
        public string systemId { get; set; }

        [XmlElement("SystemType")]
        public string systemType { get; set; }

        /// <summary>
        /// Despite its name this value is read and written as the SystemTypeID element.
        /// </summary>
        [XmlElement("SystemTypeID")]
        public string connectionId { get; set; }

        [XmlElement("SystemDescription")]
        public string systemDescription { get; set; }

        [XmlElement("ConnectionType")]
        public string connectionType { get; set; }

        [XmlElement("PositionInMainPartCS")]
        public CPoint3D position { get; set; }

        [XmlElement("DirectionInMainPartCS")]
        public CPoint3D direction { get; set; }

        [XmlElement("NormalInMainPartCS")]
        public CPoint3D normal { get; set; }

        /// <summary>
        /// A second dimension below 0.001 in magnitude counts as circular, for example 0.0005
        /// returns true and 0.01 returns false.
        /// </summary>
        public bool isCircular()
        {
            return Math.Abs(dimension2)<0.001;
        }
    }

    public partial class CAhuProperty
    {
        /// <summary>
        /// The short attribute names id, d, v and u keep each prop element compact.
        /// </summary>
        [XmlAttribute("id")]
        public string id { get; set; }

        [XmlAttribute("d")]
        public string description { get; set; }

        [XmlAttribute("v")]
        public string value { get; set; }

        [XmlAttribute("u")]
        public string unit { get; set; }

        [XmlAttribute("visibility")]
        public bool visibility { get; set; }

        public CAhuProperty()
        {
        }

        public CAhuProperty(string id, string description, string value, string unit)
        {
            this.id=id;
            this.description=description;
            this.value=value;
            this.unit=unit;
        }

        /// <summary>
        /// Stores the value as text through the type's converter in invariant form, so a double
        /// 12.5 becomes "12.5" whatever the machine culture.
        /// </summary>
        public void setValue<T>(T val)
        {
            TypeConverter converter=null;
            converter=TypeDescriptor.GetConverter(typeof(T));
            if(converter!=null) {
                value=converter.ConvertToInvariantString(val);
            }
        }

        /// <summary>
        /// The default is returned only when no converter is found; otherwise the stored text is
        /// converted and any conversion error is thrown to the caller.
        /// </summary>
        public T getValue<T>(T default_value)
        {
            TypeConverter converter=null;
            T val=default_value;
            converter=TypeDescriptor.GetConverter(typeof(T));

            if(converter!=null) {
                val=(T)converter.ConvertFromInvariantString(value);
            }
            return val;
        }

        public T getValue<T>()
        {
            T default_value=default(T);
            return getValue<T>(default_value);
        }
    }

    /// <summary>
    /// Lookups scan the list in order and compare ids exactly, so every stored property needs a
    /// non-null id and the first of any duplicates is used.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    public class CAhuProperties:List<CAhuProperty>
    {
        public bool hasProperty(string id)
        {
            foreach(CAhuProperty prop in this) {
                if(prop.id.Equals(id))
                    return true;
            }
            return false;
        }

        public CAhuProperty getProperty(string id)
        {
            foreach(CAhuProperty prop in this) {
                if(prop.id.Equals(id))
                    return prop;
            }
            return null;
        }

        /// <summary>
        /// Creates the property with empty description and unit and appends it at the end when the
        /// id is not yet present, then stores the value.
        /// </summary>
        public void setPropertyValue<T>(string id, T val)
        {
            CAhuProperty prop=null;
            prop=getProperty(id);

            if(prop==null) {
                prop=new CAhuProperty(id, string.Empty, string.Empty, string.Empty);
                this.Add(prop);
            }
            prop.setValue<T>(val);
        }

        /// <summary>
        /// The default is used only when the id is missing; a present property with text that
        /// cannot be converted throws.
        /// </summary>
        public T getPropertyValue<T>(string id, T default_value)
        {
            CAhuProperty prop=null;
            prop=getProperty(id);
            T val=default_value;

            if(prop!=null) {
                val=prop.getValue<T>();
            }
            return val;
        }

        public T getPropertyValue<T>(string id)
        {
            CAhuProperty prop=null;
            prop=getProperty(id);
            T val=default(T);

            if(prop!=null) {
                val=prop.getValue<T>();
            }
            return val;
        }
    }

    /// <summary>
    /// A document reference whose text is the element content, with description and type as
    /// attributes.
    /// </summary>
    public class CAhuDocument
    {
        [XmlText]
        public string value { get; set; }

        [XmlAttribute("d")]
        public string description { get; set; }

        [XmlAttribute("documenttype")]
        public string type { get; set; }
    }

    [System.Reflection.DefaultMember("Item")]
    public class CAhuDocuments:List<CAhuDocument>
    {

    }
}

namespace Welvidor.RevitCommonUtils
{
    public partial class CPluginAhuCreator:CAhuFamilyCreatorBase
    {
        private string m_xmlData;

        /// <summary>
        /// Copies one element parameter into the property's value, reading it in the unit the
        /// property declares. The property's unit must be non-null, and the property is left
        /// unchanged when the parameter cannot be read, in which case false is returned.
        /// </summary>
        public static bool getPropertyValueFromParam(CElementParameters elemParams, string paramName, ref CAhuProperty prop)
        {
            double numVal=0.0;
            string strVal=null;
            if(prop.unit.Equals("l/s")) {
                if(elemParams.tryGetValue(paramName, ref numVal, UnitTypeId.LitersPerSecond)) {
                    // Rounds to two decimals before storing, so 12.3456 liters per second is
                    // stored as "12.35".
                    prop.setValue(Math.Round(numVal, 2));
                    return true;
                }
            }
            else if(prop.unit.Equals("Pa")) {
                if(elemParams.tryGetValue(paramName, ref numVal, UnitTypeId.Pascals)) {
                    prop.setValue(Math.Round(numVal, 2));
                    return true;
                }
            }
            else {
                strVal=null;
                if(elemParams.tryGetValue<string>(paramName, ref strVal)) {
                    if(string.IsNullOrEmpty(prop.unit)==false) {
                        // Strips the unit text with its leading space, so with unit "mm" the value
                        // "500 mm" is stored as "500"; every occurrence is removed, not only a
                        // trailing one.
                        strVal=strVal.Replace(" "+prop.unit, "");
                    }
                    prop.setValue(strVal);
                    return true;
                }
            }
            return false;
        }

    }
}

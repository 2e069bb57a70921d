/*
 * Defines the shape of an XML document for XmlSerializer. The QPDClass, QPD and DDQ elements map
 * to small wrapper classes that hold a Name or Filename child, and the other elements map directly
 * to strings.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Revit.CreateFamily
{
    [XmlType("CreateFamily")]
    public class CreateFamily
    {
        [XmlElement("QPDClass")]
        public QpdClass QpdClass { get; set; }

        [XmlElement("ProductID")]
        public string ProductId { get; set; }

        [XmlElement("QPD")]
        public QpdFile QpdFile { get; set; }

        [XmlElement("DDQ")]
        public DdqFile DdqFile { get; set; }

        [XmlElement("TemplateFolder")]
        public string TemplateFolder { get; set; }

        [XmlElement("QModelParams")]
        public string QmodelParams { get; set; }

        [XmlElement("RfaName")]
        public string RfaName { get; set; }
    }

    public class QpdClass
    {
        [XmlElement("Name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// QpdFile and DdqFile have the same shape, and both read a Filename element.
    /// </summary>
    public class QpdFile
    {
        [XmlElement("Filename")]
        public string FileName { get; set; }
    }

    public class DdqFile
    {
        [XmlElement("Filename")]
        public string FileName { get; set; }
    }
}

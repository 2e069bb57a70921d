/*
 * Serializes a set of attached products under an AttachedProducts root element. The root carries
 * App and Form attributes, and each list entry becomes one Product element. The constructor
 * presets App to "MRV" and Form to "201", so a new instance written unchanged carries those
 * values.
 */
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Xml.Serialization;
namespace Welvidor.RevitCommonUtils
{
    [
XmlRoot("AttachedProducts")
]
    public class CAttahedProducts
    {
        private string m_application;
        private string m_format;
        /// <summary>
        /// The constructor does not create this list, so it stays null until something assigns it.
        /// </summary>
        private List<CAttahedProduct> m_attachedProducts;

        public CAttahedProducts()
        {
            this.application = "MRV";
            this.format = "201";
        }

        [
        XmlAttribute(AttributeName = "App")
        ]
        public string application
        {
            get
            {
                return this.m_application;
            }
            set
            {
                this.m_application = value;
            }
        }
        [
        XmlAttribute(AttributeName = "Form")
        ]
        public string format
        {
            get
            {
                return this.m_format;
            }
            set
            {
                this.m_format = value;
            }
        }
        /// <summary>
        /// There is no wrapping array element, so each entry sits directly under the root as a
        /// Product element.
        /// </summary>
        [
        XmlElement(ElementName = "Product")
        ]
        public List<CAttahedProduct> attachedProducts
        {
            get
            {
                return this.m_attachedProducts;
            }
            set
            {
                this.m_attachedProducts = value;
            }
        }

    }
}

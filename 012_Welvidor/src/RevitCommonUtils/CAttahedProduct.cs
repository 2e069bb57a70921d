/*
 * Holds one attached-product record for XML. Its three values are written as the attributes Id,
 * PcId and ProductId. The public parameterless constructor lets XmlSerializer create instances
 * when it reads them back.
 */
using System.Runtime.ExceptionServices;
using System.Xml.Serialization;
namespace Welvidor.RevitCommonUtils
{
    public class CAttahedProduct
    {
        private int m_id;
        private int m_pcId;
        /// <summary>
        /// Stays null until it is set, and XmlSerializer writes no ProductId attribute for a null
        /// string.
        /// </summary>
        private string m_productId;

        [
        XmlAttribute(AttributeName = "Id")
        ]
        public int id
        {
            get
            {
                return this.m_id;
            }
            set
            {
                this.m_id = value;
            }
        }
        [
        XmlAttribute(AttributeName = "PcId")
        ]
        public int pcId
        {
            get
            {
                return this.m_pcId;
            }
            set
            {
                this.m_pcId = value;
            }
        }
        [
        XmlAttribute(AttributeName = "ProductId")
        ]
        public string productId
        {
            get
            {
                return this.m_productId;
            }
            set
            {
                this.m_productId = value;
            }
        }
        public CAttahedProduct()
        {
        }
    }
}

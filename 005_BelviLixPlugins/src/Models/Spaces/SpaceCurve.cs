using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Spaces
{
    /// <summary>
    /// Space curves
    /// </summary>
    public class SpaceCurve
    {
        /// <summary>
        /// Line type
        /// </summary>
        public const string TypeLine = "Line";

        /// <summary>
        /// Defines curve type.
        /// </summary>
        [XmlAttribute( "type" )]
        public string Type { get; set; }

        /// <summary>
        /// Start point as 3D point.
        /// </summary>
        [XmlElement( "sp" )]
        public Point3D StartPoint { get; set; }

        /// <summary>
        /// End point as 3D point.
        /// </summary>
        [XmlElement( "ep" )]
        public Point3D EndPoint { get; set; }
    }
}

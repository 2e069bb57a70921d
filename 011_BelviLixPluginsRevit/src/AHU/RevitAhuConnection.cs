/*
 * Extends the AHU connection model with a Revit handle and its own position, direction and normal.
 * Every constructor, and deserialization through OnDeserializing, runs InitializeProperties, so
 * these members start at fixed defaults.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media.Media3D;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Revit.AHU
{
    [DataContract]
    public class RevitAhuConnection : AhuConnection
    {
        public RevitAhuConnection(): base()
        {
            InitializeProperties();
        }

        public RevitAhuConnection(string id) : base(id)
        {
            InitializeProperties();
        }

        /// <summary>
        /// posMp, dirMp and norMp reach only the base constructor; this class's Position, Direction
        /// and Normal still get the defaults.
        /// </summary>
        public RevitAhuConnection(string id, string systemType, double dim1, double dim2, Point3D posMp, Vector3D dirMp, Vector3D norMp, string connectionType )
            : base(id, systemType, string.Empty, dim1, dim2, posMp, dirMp, norMp, connectionType)
        {
            InitializeProperties();
        }

        [DataMember]
        public string Handle { get; set; }
        /// <summary>
        /// Without DataMember, this and the next two properties are not written by
        /// DataContractSerializer and come back as the defaults.
        /// </summary>
        public Point3D Position { get; set; }
        public Vector3D Direction { get; set; }
        public Vector3D Normal { get; set; }

        [OnDeserializing()]
        void OnDeserializingMethod(StreamingContext context)
        {
            InitializeProperties();
        }

        private void InitializeProperties()
        {
            Handle = String.Empty;
            Position = new Point3D(0, 0, 0);
            Direction = new Vector3D(1, 0, 0);
            Normal = new Vector3D(0, 0, 1);
        }

    }
}

/*
 * Describes Revit connectors and compares them. ConnectorIdentifier records a connector's id,
 * direction, origin and owner. The two comparers either order these records by id or test whether
 * their directions are nearly equal. CompareTo hands the current record to whichever comparer it
 * is given. ConnectorExtension adds perimeter, system classification and connector type checks to
 * Revit's Connector.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Element
{
    public class ConnectorDirectionComparer : IConnectorComparer, IComparer<IConnectorIdentifier>
    {
        /// <summary>
        /// Returns 0 when the two directions are almost equal and 1 otherwise, whatever the
        /// argument order, so it only reports equality.
        /// </summary>
        public virtual int Compare(IConnectorIdentifier id1, IConnectorIdentifier id2)
        {
            if(id1.Direction.IsAlmostEqualTo(id2.Direction))
            {
                return 0;
            }
            return 1;
        }
    }

    public static class ConnectorExtension
    {
        public static double Perimeter(this Autodesk.Revit.DB.Connector con)
        {
            // A null or invalid connector throws rather than giving a perimeter of 0.
            if(con == null || !con.IsValidObject)
            {
                throw new System.ArgumentException("Null or invalid connector");
            }
            if(con.Shape == ConnectorProfileType.Round)
            {
                // Circumference from the radius: radius 1 gives about 6.28.
                return con.Radius * 2d * System.Math.PI;
            }
            else if (con.Shape == ConnectorProfileType.Oval)
            {
                // A flat oval: half circles as wide as the smaller side, joined by straight sides;
                // width 2 and height 1 give PI + 2.
                double minor = System.Math.Min(con.Width, con.Height), major = System.Math.Max(con.Width, con.Height);
                return System.Math.PI * minor + 2d * (major - minor);
            }
            else if (con.Shape != ConnectorProfileType.Invalid)
            {
                // Every other valid shape is measured as a rectangle: width 2 and height 1 give 6.
                return 2d * con.Width + 2d * con.Height;
            }
            // An invalid profile has no usable size, so it gives 0.
            return 0d;
        }

        public static MEPSystemClassification SystemClassification(this Autodesk.Revit.DB.Connector c)
        {
            // Stays 0 for any domain other than HVAC, piping or electrical.
            var systemType = 0;
            if (c.Domain == Domain.DomainHvac)
            {
                systemType = (int)c.DuctSystemType;
            }
            else if (c.Domain == Domain.DomainPiping)
            {
                systemType = (int)c.PipeSystemType;
            }
            else if (c.Domain == Domain.DomainElectrical)
            {
                systemType = (int)c.ElectricalSystemType;
            }
            // The domain's own system type enum is converted through its integer value.
            return (MEPSystemClassification)systemType;
        }

        public static bool IsTypeOf(this Autodesk.Revit.DB.Connector c, ConnectorType ct)
        {
            // HasFlag is true when every bit of the connector's type is also set in ct, so ct may
            // combine several connector types.
            return ct.HasFlag(c.ConnectorType);
        }
    }

    public class ConnectorIdComparer : IConnectorComparer, IComparer<IConnectorIdentifier>
    {
        public virtual int Compare(IConnectorIdentifier id1, IConnectorIdentifier id2)
        {
            // Sorts ascending by connector id: ids 3 and 5 give -1.
            if (id1.Id == id2.Id)
            {
                return 0;
            }
            if (id1.Id > id2.Id)
            {
                return 1;
            }
            return -1;
        }
    }

    public class ConnectorIdentifier : IConnectorIdentifier
    {
        public ConnectorIdentifier(int identifier, XYZ dir, XYZ loc)
        {
            Id = identifier;
            Direction = dir;
            Location = loc;
            // An identifier built from plain values is always valid.
            IsValid = true;
        }

        public ConnectorIdentifier(Autodesk.Revit.DB.Connector conn)
        {
            Id = conn.Id;
            IsValid = true;
            if (conn.IsValidObject)
            {
                try
                {
                    // The Z axis of the connector's coordinate system is taken as its direction.
                    Direction = conn.CoordinateSystem.BasisZ;
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                {
                    IsValid = false;
                }
            }
            // When BasisZ throws, the direction and location are set to the zero vector so they are never null.
            if (!IsValid)
            {
                Direction = new XYZ(0, 0, 0);
                Location = new XYZ(0, 0, 0);
            }
            else
            {
                Location = conn.Origin;
            }
            // The owner document and element id are read even when the direction lookup failed.
            OwnerDocument = conn.Owner.Document;
            OwnerElementId = conn.Owner.Id.IntegerValue;
        }

        public virtual int Id { get; }
        public virtual XYZ Direction { get; }
        public virtual XYZ Location { get; }

        public int OwnerElementId { get; }
        public bool IsValid { get; }
        public Document OwnerDocument { get; }

        public virtual int CompareTo(ConnectorIdentifier id2, IConnectorComparer comparer)
        {
            // This identifier is passed first, so with the id comparer a result of 1 means it
            // sorts after id2.
            return comparer.Compare(this, id2);
        }
    }
}

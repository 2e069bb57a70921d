using System;

using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitAPI.Parameter
{
    /// <summary>
    /// Representing parameter value as one of storage types.
    /// </summary>
    public class ParameterValue : IEquatable<ParameterValue>
    {
        /// <summary>
        /// Invariant: paramValue is null exactly when paramType is None, and otherwise holds a
        /// boxed value of the type named by paramType.
        /// </summary>
        private Autodesk.Revit.DB.StorageType paramType;
        private object paramValue;
        /// <summary>
        /// Only the double constructors can set a unit; every other kind keeps it null.
        /// </summary>
        private ForgeTypeId unit;

        /// <summary>
        /// Create no value parameter value.
        /// </summary>
        public ParameterValue()
        {
            this.paramType = Autodesk.Revit.DB.StorageType.None;
            this.paramValue = null;
            this.unit = null;
        }

        /// <summary>
        /// Create double parameter value.
        /// </summary>
        /// <param name="value"></param>
        public ParameterValue(double value)
        {
            this.paramType = Autodesk.Revit.DB.StorageType.Double;
            this.paramValue = value;
            this.unit = null;
        }

        /// <summary>
        /// Create double parameter value.
        /// </summary>
        /// <param name="value"></param>
        public ParameterValue(double value, ForgeTypeId unit)
        {
            this.paramType = Autodesk.Revit.DB.StorageType.Double;
            this.paramValue = value;
            this.unit = unit;
        }

        /// <summary>
        /// Create integer parameter value.
        /// </summary>
        /// <param name="value"></param>
        public ParameterValue(int value)
        {
            this.paramType = Autodesk.Revit.DB.StorageType.Integer;
            this.paramValue = value;
            this.unit = null;
        }

        /// <summary>
        /// Create string parameter value.
        /// </summary>
        /// <param name="value"></param>
        public ParameterValue(string value)
        {
            // A null string becomes an empty value rather than a String value holding null, so
            // ValueAsString never returns null.
            if (value == null)
            {
                this.paramType = Autodesk.Revit.DB.StorageType.None;
                this.paramValue = null;
            }
            else
            {
                this.paramType = Autodesk.Revit.DB.StorageType.String;
                this.paramValue = value;
            }

            this.unit = null;
        }

        /// <summary>
        /// Create element id parameter value.
        /// </summary>
        /// <param name="value"></param>
        public ParameterValue(Autodesk.Revit.DB.ElementId value)
        {
            // A null ElementId is likewise stored as None, so HasValue reports false.
            if (value == null)
            {
                this.paramType = Autodesk.Revit.DB.StorageType.None;
                this.paramValue = null;
            }
            else
            {
                this.paramType = Autodesk.Revit.DB.StorageType.ElementId;
                this.paramValue = value;
            }

            this.unit = null;
        }

        /// <summary>
        /// Check if this object has any value in it and can be converted to other data type.
        /// </summary>
        public bool HasValue
        {
            get { return this.ValueType != Autodesk.Revit.DB.StorageType.None; }
        }

        /// <summary>
        /// Type of the value in this instance.
        /// </summary>
        public Autodesk.Revit.DB.StorageType ValueType
        {
            get { return this.paramType; }
        }

        /// <summary>
        /// Object reference to the value in this instance.
        /// </summary>
        public object Value
        {
            get { return this.paramValue; }
        }

        /// <summary>
        /// Value as double
        /// </summary>
        public double ValueAsDouble
        {
            get
            {
                if (this.ValueType != Autodesk.Revit.DB.StorageType.Double)
                {
                    throw new InvalidOperationException("Invalid value type");
                }

                // Unboxing is safe because the type check above guarantees a boxed double.
                return (double)this.Value;
            }
        }

        /// <summary>
        /// Value as integer.
        /// </summary>
        public int ValueAsInteger
        {
            get
            {
                if (this.ValueType != Autodesk.Revit.DB.StorageType.Integer)
                {
                    throw new InvalidOperationException("Invalid value type");
                }

                return (int)this.Value;
            }
        }

        /// <summary>
        /// Value as string.
        /// </summary>
        public string ValueAsString
        {
            get
            {
                if (this.ValueType != Autodesk.Revit.DB.StorageType.String)
                {
                    throw new InvalidOperationException("Invalid value type");
                }

                return this.Value as string;
            }
        }

        /// <summary>
        /// Value as element id. Can return null reference.
        /// </summary>
        public Autodesk.Revit.DB.ElementId ValueAsElementId
        {
            get
            {
                if (this.ValueType != Autodesk.Revit.DB.StorageType.ElementId)
                {
                    throw new InvalidOperationException("Invalid value type");
                }

                return this.Value as Autodesk.Revit.DB.ElementId;
            }
        }

        /// <summary>
        /// Display unit for value.
        /// Returns null if not defined 
        /// </summary>
        public ForgeTypeId Unit
        {
            get { return this.unit; }
        }

        public static bool operator ==(ParameterValue o1, ParameterValue o2)
        {
            // Reference check first: covers the same instance and both-null, which are equal.
            if (o1 as Object == o2 as Object) return true;
            //also check for o1 != null because operator may be invoked with a null reference for o1 and Equals will fail
            if ((object)o1 == null) return false;
            // Delegates to Equals, so the unit takes no part in equality.
            return o1.Equals(o2);
        }

        public static bool operator !=(ParameterValue o1, ParameterValue o2)
        {
            // Mirror of operator ==, so the two operators always give opposite results.
            if (o1 as Object == o2 as Object) return false;
            //also check for o1 != null because operator may be invoked with a null reference for o1 and Equals will fail
            if ((object)o1 == null) return true;
            return !o1.Equals(o2);
        }

        /// <summary>
        /// Check if both objects have equal type and value.
        /// </summary>
        /// <param name="o1"></param>
        /// <param name="o2"></param>
        /// <returns></returns>
        public static bool AreAlmostEqual(ParameterValue o1, ParameterValue o2)
        {
            // Double.Epsilon is the smallest positive double, so this is in effect exact equality,
            // apart from NaN.
            return AreAlmostEqual(o1, o2, Double.Epsilon);
        }

        /// <summary>
        /// Check if both objects have equal type and value with given epsilon. Double parameter is the only one where it is applied.
        /// </summary>
        /// <param name="o1"></param>
        /// <param name="o2"></param>
        /// <param name="epsilon"></param>
        /// <returns></returns>
        public static bool AreAlmostEqual(ParameterValue o1, ParameterValue o2, double epsilon)
        {
            if (o1 as Object == o2 as Object) return true;
            //also check for o1 != null because operator may be invoked with a null reference for o1 and Equals will fail
            if ((object)o1 == null) return false;
            // Only the double comparison uses epsilon; all other kinds compare exactly.
            return o1.IsAlmostEqual(o2, epsilon);
        }

        /// <summary>
        /// Returns true if other object has the same type and same value as this instance. No epsilon is used.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public bool Equals(ParameterValue o)
        {
            if (object.ReferenceEquals(this, o))
            {
                return true;
            }
            if ((object)o == null)
            {
                return false;
            }
            // Values of different storage kinds are never equal, even when they look alike (an
            // Integer 1 and a Double 1.0).
            if (this.paramType != o.paramType)
            {
                return false;
            }
            switch (this.paramType)
            {
                case Autodesk.Revit.DB.StorageType.None:
                    {
                        // Two empty values are equal.
                        return true;
                    }
                case Autodesk.Revit.DB.StorageType.Double:
                    {
                        // Exact double comparison; the unit is ignored, so 1.0 in meters equals
                        // 1.0 with no unit.
                        return this.ValueAsDouble == o.ValueAsDouble;
                    }
                case Autodesk.Revit.DB.StorageType.Integer:
                    {
                        return this.ValueAsInteger == o.ValueAsInteger;
                    }
                case Autodesk.Revit.DB.StorageType.String:
                    {
                        // String == compares ordinally and is case sensitive.
                        return this.ValueAsString == o.ValueAsString;
                    }
                case Autodesk.Revit.DB.StorageType.ElementId:
                    {
                        // ElementId overloads ==, so this compares id values, not references.
                        return this.ValueAsElementId == o.ValueAsElementId;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Returns true if other object has the same type and same value as this instance. No epsilon is used.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Equals(object o)
        {
            if (o == null)
            {
                return false;
            }
            // The exact runtime type must match, so a subclass instance never equals a base
            // instance.
            if (!this.GetType().Equals(o.GetType()))
            {
                return false;
            }

            ParameterValue other = (ParameterValue)o;

            return this.Equals(other);
        }

        /// <summary>
        /// Returns true if other object has the same type and same value as this instance. Default epsilon is used.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public bool IsAlmostEqual(ParameterValue o)
        {
            return IsAlmostEqual(o, Double.Epsilon);
        }

        /// <summary>
        /// Returns true if other object has the same type and same value as this instance. Specified epsilon is used.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public bool IsAlmostEqual(ParameterValue o, double epsilon)
        {
            if (object.ReferenceEquals(this, o))
            {
                return true;
            }
            if ((object)o == null)
            {
                return false;
            }
            if (this.paramType != o.paramType)
            {
                return false;
            }
            switch (this.paramType)
            {
                case Autodesk.Revit.DB.StorageType.None:
                    {
                        return true;
                    }
                case Autodesk.Revit.DB.StorageType.Double:
                    {
                        // Strict less-than: a difference exactly equal to epsilon is not equal;
                        // for example with epsilon 0.01, values 1.00 and 1.01 may fail.
                        return Math.Abs(this.ValueAsDouble - o.ValueAsDouble) < epsilon;
                    }
                case Autodesk.Revit.DB.StorageType.Integer:
                    {
                        return this.ValueAsInteger == o.ValueAsInteger;
                    }
                case Autodesk.Revit.DB.StorageType.String:
                    {
                        return this.ValueAsString == o.ValueAsString;
                    }
                case Autodesk.Revit.DB.StorageType.ElementId:
                    {
                        return this.ValueAsElementId == o.ValueAsElementId;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Returns the hash code for this instance based on value.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the value only, matching Equals; near-equal doubles under IsAlmostEqual can
            // still hash differently.
            switch (this.paramType)
            {
                case Autodesk.Revit.DB.StorageType.Double:
                    {
                        return this.ValueAsDouble.GetHashCode();
                    }
                case Autodesk.Revit.DB.StorageType.Integer:
                    {
                        return this.ValueAsInteger.GetHashCode();
                    }
                case Autodesk.Revit.DB.StorageType.String:
                    {
                        return this.ValueAsString.GetHashCode();
                    }
                case Autodesk.Revit.DB.StorageType.ElementId:
                    {
                        return this.ValueAsElementId.GetHashCode();
                    }
                case Autodesk.Revit.DB.StorageType.None:
                default:
                    {
                        // Every empty value hashes to 0, consistent with all empty values being
                        // equal.
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Output looks like "ParameterValue (Type: Int, Value: 5)"; the unit is not shown.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.Append("ParameterValue (");
            switch (this.paramType)
            {
                case Autodesk.Revit.DB.StorageType.Double:
                    {
                        builder.Append("Type: Double, Value: ");
                        builder.Append(this.ValueAsDouble);
                        break;
                    }
                case Autodesk.Revit.DB.StorageType.Integer:
                    {
                        builder.Append("Type: Int, Value: ");
                        builder.Append(this.ValueAsInteger);
                        break;
                    }
                case Autodesk.Revit.DB.StorageType.String:
                    {
                        builder.Append("Type: String, Value: ");
                        builder.Append(this.ValueAsString);
                        break;
                    }
                case Autodesk.Revit.DB.StorageType.ElementId:
                    {
                        builder.Append("Type: ElementId, Value: ");
                        builder.Append(this.ValueAsElementId.ToString());
                        break;
                    }
                case Autodesk.Revit.DB.StorageType.None:
                    {
                        builder.Append("Type: None");
                        break;
                    }
            }
            builder.Append(")");
            return builder.ToString();
        }
    }
}

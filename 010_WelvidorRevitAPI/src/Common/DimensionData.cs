using System;
using Autodesk.Revit.DB;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Represents dimensions with parameters, that can be used when comparing MEP sizes.
    /// </summary>
    public class DimensionData : IComparable<DimensionData>
    {
        /// <summary>
        /// Diameter of round dimension (e.g. for pipes).
        /// </summary>
        double diameter;

        /// <summary>
        /// Width for rectangular dimension.
        /// </summary>
        double width;

        /// <summary>
        /// Height for rectangular dimension.
        /// </summary>
        double height;

        /// <summary>
        /// Shape of the dimension: round, rectangular, etc.
        /// </summary>
        ConnectorProfileType shape;

        /// <summary>
        /// Construct round dimensions.
        /// </summary>
        /// <param name="diam">Diameter of the connector. In feet!</param>
        public DimensionData(double diam)
        {
            // The diameter is kept in Revit internal units (feet), and width and height stay zero.
            diameter = diam;
            shape = ConnectorProfileType.Round;
        }

        /// <summary>
        /// Construct rectangular dimensions.
        /// </summary>
        /// <param name="w">Width of the connector.</param>
        /// <param name="h">Height of the connector.</param>
        public DimensionData(double w, double h)
        {
            // Diameter stays zero for rectangular dimensions.
            width = w;
            height = h;
            shape = ConnectorProfileType.Rectangular;
        }

        public DimensionData(DimensionData dim)
        {
            width = dim.width;
            height = dim.height;
            diameter = dim.diameter;
            shape = dim.shape;
        }

        /// <summary>
        /// Only reachable through ZeroDimension. It gives an Invalid shape, so Perimeter throws and
        /// Area returns 0.
        /// </summary>
        DimensionData()
        {
            diameter = 0;
            width = 0;
            height = 0;
            shape = ConnectorProfileType.Invalid;
        }

        /// <summary>
        /// Create dimension with zeros.
        /// </summary>
        public static DimensionData ZeroDimension => new DimensionData();

        /// <summary>
        /// Diameter of the connector. In feet!
        /// </summary>
        public double Diameter => diameter;

        /// <summary>
        /// Width of the connector.
        /// </summary>
        public double Width => width;

        /// <summary>
        /// Height of the connector.
        /// </summary>
        public double Height => height;

        /// <summary>
        /// Diameter of the connector. In Milimeters
        /// </summary>
        public int DiameterMM => (int) Math.Round(
            UnitUtils.ConvertFromInternalUnits(
                diameter,
                Unit.ForgeEmulate.UnitTypeId.Millimeters
            )
        );

        /// <summary>
        /// Width of the connector. In Milimeters
        /// </summary>
        public int WidthMM => (int) Math.Round(
            UnitUtils.ConvertFromInternalUnits(
                width,
                Unit.ForgeEmulate.UnitTypeId.Millimeters
            )
        );

        /// <summary>
        /// Height of the connector. In Milimeters
        /// </summary>
        public int HeightMM => (int) Math.Round(
            UnitUtils.ConvertFromInternalUnits(
                height,
                Unit.ForgeEmulate.UnitTypeId.Millimeters
            )
        );

        /// <summary>
        /// Determines perimeter of <see cref="DimensionData"/>.
        /// </summary>
        /// <exception cref="InvalidOperationException">Shape is invalid.</exception>
        public double Perimeter
        {
            get
            {
                // An Invalid shape, such as ZeroDimension, has no meaningful perimeter, so it
                // throws instead of returning 0.
                if (Shape == ConnectorProfileType.Invalid)
                {
                    throw new InvalidOperationException("Shape is invalid thus can't calculate perimeter.");
                }

                double result = 0;
                if (IsRound())
                {
                    result = Diameter * Math.PI;
                }
                else
                {
                    // Every shape that is not round and not Invalid is treated as a rectangle
                    // here.
                    result = 2 * Width + 2 * Height;
                }

                return result;
            }
        }

        /// <summary>
        /// True if dimension is rectangle, false otherwise.
        /// </summary>
        public bool IsRectangle => Shape == ConnectorProfileType.Rectangular;

        /// <summary>
        /// Returns shape of the dimension.
        /// </summary>
        public ConnectorProfileType Shape => shape;

        /// <summary>
        /// True if all dimensions are zero.
        /// </summary>
        public bool IsZero => diameter < 1e-05 && width < 1e-05
                                                && height < 1e-05;

        /// <summary>
        /// Calculates area of the shape in ImperialUnits.
        /// </summary>
        public double Area()
        {
            double result = 0;
            if (shape == ConnectorProfileType.Round)
            {
                // The constant is pi/4, so this is pi*d^2/4. For example, d = 2 gives about
                // 3.1416.
                result = 0.7853981633974483 * Diameter * Diameter;
            }
            else if (shape != ConnectorProfileType.Invalid)
            {
                result = Width * Height;
            }

            return result;
        }
        

        /// <summary>
        /// Convert <see cref="DimensionData"/> from one units to another.
        /// </summary>
        /// <param name="current">Current units.</param>
        /// <param name="target">Target units.</param>
        /// <returns>Dimensions in new units.</returns>
        public DimensionData Converted(Welvidor.RevitAPI.Unit.ForgeEmulate.ForgeTypeId current, Welvidor.RevitAPI.Unit.ForgeEmulate.ForgeTypeId target)
        {
            if (shape == ConnectorProfileType.Round)
            {
                return new DimensionData(UnitUtils.Convert(Diameter, current, target));
            }
            
            if (shape != ConnectorProfileType.Invalid)
            {
                double w = UnitUtils.Convert(Width, current, target);
                double h = UnitUtils.Convert(Height, current, target); 
                
                return new DimensionData(w, h);
            }

            // An Invalid shape converts to a new zero dimension instead of throwing.
            return ZeroDimension;
        }
        
        /// <summary>
        /// Swap width and height.
        /// </summary>
        public void Swap()
        {
            // The diameter and the shape stay unchanged, so this has no visible effect on a round
            // dimension.
            double hold = height;
            height = width;
            width = hold;
        }
        
        /// <summary>
        /// Return copy to this with swapped width and height.
        /// </summary>
        /// <returns>Copy with swapped width and height.</returns>
        public DimensionData SwapCopy()
        {
            // This always returns a rectangular dimension, even when this one is round. For a
            // round one it gives 0x0.
            return new DimensionData(height, width);
        }

        /// <summary>
        /// Retain ratio but enlarge width and height by a value.
        /// </summary>
        /// <param name="val">Value to enlarge width and height.</param>
        /// <returns>Copy of this dimensions enlarged by value keeping ratio.</returns>
        public DimensionData EnlargeCopy(double val)
        {
            if (IsRectangle)
            {
                // The same value is added to both sides, so the ratio does not actually stay the
                // same. For example, 2x1 enlarged by 1 becomes 3x2.
                return new DimensionData(width + val, height + val);
            }
            
            return new DimensionData(diameter + val);
        }


        /// <summary>
        /// Compares if other dimension is this one swapped width to height.
        /// </summary>
        /// <param name="dim">Other dimension.</param>
        /// <returns>True if dimensions are same by value swapped width to height. False otherwise.</returns>
        public bool IsSwapped(DimensionData dim)
        {
            // Throws if dim is null.
            DimensionData swappedOther = dim.SwapCopy();
            // The comparison uses the ToString form, so values match when rounded to 5 decimals. A
            // square always counts as swapped with itself.
            if (Equals(swappedOther))
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public virtual int CompareTo(DimensionData size)
        {
            if (size == null)
            {
                // A null argument sorts after this instance.
                return -1;
            }
            
            // Ordering is by area only. Round d=2 (about 3.14) and rectangle 3.14159x1 can compare
            // as 0 and still not be Equals.
            if (IsBiggerThan(size))
            {
                return 1;
            }
            
            if (size.IsBiggerThan(this))
            {
                return -1;
            }

            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            DimensionData dim = obj as DimensionData;
            if (dim == null)
            {
                return false;
            }

            // Equality is by the rounded string, so round 1 and rectangle 1x1 differ ("1" vs
            // "1x1"). Invalid zero and rectangle 0x0 are equal, because both print "0x0".
            return ToString().Equals(dim.ToString());
        }
        
        public override int GetHashCode()
        {
            // Built from the same string as Equals, so equal instances always share a hash.
            return ToString().GetHashCode();
        }
        
        /// <summary>
        /// Compares this dimension with other.
        /// </summary>
        /// <param name="otherSize">Other dimension.</param>
        /// <returns>True if this dimension is bigger than other. False otherwise.</returns>
        public bool IsBiggerThan(DimensionData otherSize)
        {
            if (Area() > otherSize.Area())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if dimension is round.
        /// </summary>
        public bool IsRound()
        {
            if (shape == ConnectorProfileType.Round)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get string representation of the dimension.
        /// </summary>
        public override string ToString()
        {
            if (shape == ConnectorProfileType.Round)
            {
                return Convert.ToString(Math.Round(diameter, 5));
            }
            
            // Invalid shapes also go down this branch, so ZeroDimension prints as "0x0".
            return Convert.ToString(Math.Round(width, 5)) + "x" + Convert.ToString(Math.Round(height, 5));
        }
    }
}

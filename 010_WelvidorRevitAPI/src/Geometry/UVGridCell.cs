using System;

namespace Welvidor.RevitAPI.Geometry
{
    /// <summary>
    /// A cell of a UV grid, given by its row and column.
    /// Note that UVGridCell is 1-based and its zero value is invalid.
    /// </summary>
    public struct UVGridCell : IEquatable<UVGridCell>, IComparable<UVGridCell>, IComparable
    {
        private int u;
        private int v;

        /// <summary>
        /// Creates a grid cell.
        /// </summary>
        /// <param name="u">The row in a grid.</param>
        /// <param name="v">The column in a grid.</param>
        public UVGridCell(int u, int v)
        {
            // input validation
            if (u == 0)
            {
                // Zero is rejected, so any constructed cell is valid; only default(UVGridCell) has
                // zero indices and fails IsValid.
                throw new ArgumentException("u must not be zero.");
            }

            if (v == 0)
            {
                throw new ArgumentException("v must not be zero.");
            }

            // fields assignment
            this.u = u;
            this.v = v;
        }

        public int U
        {
            get
            {
                return this.u;
            }
        }

        public int V
        {
            get
            {
                return this.v;
            }
        }

        /// <summary>
        /// Checks whether two cells are equal.
        /// </summary>
        /// <param name="o1">The first cell.</param>
        /// <param name="o2">The second cell.</param>
        /// <returns>A result of the check.</returns>
        public static bool operator == (UVGridCell o1, UVGridCell o2)
        {
            return o1.Equals(o2);
        }

        /// <summary>
        /// Checks whether two cells differ.
        /// </summary>
        /// <param name="o1">The first cell.</param>
        /// <param name="o2">The second cell.</param>
        /// <returns>A result of the check.</returns>
        public static bool operator != (UVGridCell o1, UVGridCell o2)
        {
            return !o1.Equals(o2);
        }

        /// <summary>
        /// A predicate determining whether cell is valid.
        /// </summary>
        /// <returns>A result of the check.</returns>
        public bool IsValid()
        {
            // Detects the default struct, which skips the constructor check.
            if (this.U == 0)
            {
                return false;
            }

            if (this.V == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether instance is equal to given cell.
        /// </summary>
        /// <param name="o">Second cell.</param>
        /// <returns></returns>
        public bool Equals(UVGridCell o)
        {
            if (!U.Equals(o.U))
            {
                return false;
            }

            if (!V.Equals(o.V))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether instance is equal to object.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Equals(object o)
        {
            // A boxed cell of another type, or null, is never equal.
            if (o is null)
            {
                return false;
            }

            if (this.GetType() != o.GetType())
            {
                return false;
            }

            UVGridCell other = (UVGridCell)o;
            return Equals(other);
        }

        /// <summary>
        /// Combines instance's hash codes.
        /// </summary>
        /// <returns>Combined hash codes.</returns>
        public override int GetHashCode()
        {
            // XOR of the indices means (a,b) and (b,a) share a hash, and so does every (n,n) pair;
            // equality still sets them apart.
            return this.U.GetHashCode() ^ this.V.GetHashCode();
        }

        /// <summary>
        /// Compares instance to given cell.
        /// </summary>
        /// <param name="o">Second cell.</param>
        /// <returns>An order of instance depending on its position relative to second cell.</returns>
        public int CompareTo(UVGridCell o)
        {
            // Orders by U first, then V, the same as row-major order.
            if (U < o.U)
            {
                return -1;
            }

            if (U > o.U)
            {
                return 1;
            }

            if (V < o.V)
            {
                return -1;
            }

            if (V > o.V)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Compares instance to given object.
        /// </summary>
        /// <param name="o">Second object.</param>
        /// <returns>An order of instance depending on its position relative to second object.</returns>
        public int CompareTo(object o)
        {
            if (o is null)
            {
                // Null sorts before every cell, as IComparable requires.
                return 1;
            }

            if (this.GetType() != o.GetType())
            {
                throw new ArgumentException("o is not the same type");
            }

            UVGridCell other = (UVGridCell)o;
            return CompareTo(other);
        }

        /// <summary>
        /// A string representation of this grid cell.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return String.Format("u: {0}, v: {1}", this.U, this.V);
        }
    }
}

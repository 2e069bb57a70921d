using Autodesk.Revit.DB;
using System;

namespace Welvidor.RevitAPI.Geometry
{
    /// <summary>
    /// A 2D grid of cells along two normalized, non-parallel directions from an origin; cells are
    /// 1-based in each direction and have no cell 0.
    /// </summary>
    public class UVGrid
    {
        private UV origin;
        private UV vecU;
        private UV vecV;
        private double stepU;
        private double stepV;

        /// <summary>
        /// Grid constructor that initializes the new grid instance.
        /// The new grid functions as a 2D plane with constant distribution of UV points.
        /// It is especially usefull when working with Revit planar faces.
        /// 
        /// Note that the grid should be built with linearly independent direction vectors, so that its cells
        /// have a regular shape.
        /// </summary>
        /// <param name="origin">UV point of origin</param>
        /// <param name="vecU">U projection direction vector</param>
        /// <param name="vecV">V projection direction vector</param>
        /// <param name="stepU">U step</param>
        /// <param name="stepV">V step</param>
        public UVGrid(UV origin, UV vecU, UV vecV, double stepU, double stepV)
        {
            // input validation
            if (origin == null)
            {
                // ArgumentException, not ArgumentNullException, is thrown for null input
                // throughout this class.
                throw new ArgumentException("origin is null");
            }

            if (vecU == null || vecU.IsZeroLength())
            {
                throw new ArgumentException("vecU is null or invalid");
            }

            if (vecV == null || vecV.IsZeroLength())
            {
                throw new ArgumentException("vecV is null or invalid");
            }

            // Zero or negative steps are rejected, which keeps the divisions in GetCell finite.
            if (stepU <= 0)
            {
                throw new ArgumentException("stepU is invalid");
            }

            if (stepV <= 0)
            {
                throw new ArgumentException("stepV is invalid");
            }

            UV vecUnit = vecU.Normalize();
            UV vecVUnit = vecV.Normalize();

            // Parallel or opposite directions would make the projections in GetCell impossible, so
            // they are rejected.
            if (vecUnit.IsAlmostEqualTo(vecVUnit)
                || vecUnit.IsAlmostEqualTo(vecVUnit.Negate()))
            {
                throw new ArgumentException("vecU and vecV are parallel");
            }

            // assignment
            this.origin = origin;
            // The directions are stored normalized, so steps are measured in the grid's own units
            // and not in the input vectors' lengths.
            this.vecU = vecUnit;
            this.vecV = vecVUnit;
            this.stepU = stepU;
            this.stepV = stepV;
        }

        /// <summary>
        /// The origin of this grid.
        /// </summary>
        public UV Origin
        {
            get
            {
                return this.origin;
            }
        }

        /// <summary>
        /// The U direction vector. Normalized; never null.
        /// </summary>
        public UV U
        {
            get
            {
                return this.vecU;
            }
        }

        /// <summary>
        /// The V direction vector. Normalized; never null.
        /// </summary>
        public UV V
        {
            get
            {
                return this.vecV;
            }
        }

        /// <summary>
        /// Step by U direction vector.
        /// </summary>
        public double StepU
        {
            get
            {
                return this.stepU;
            }
        }

        /// <summary>
        /// Step by V direction vector.
        /// </summary>
        public double StepV
        {
            get
            {
                return this.stepV;
            }
        }

        /// <summary>
        /// Retrieves the center of the grid cell which the chosen point belongs to.
        /// </summary>
        /// <param name="point">A point located at arbitraty place on the grid.</param>
        /// <returns>A center of the corresponding grid cell.</returns>
        public UV GetCellCenter(UV point)
        {
            // input validation
            if (point == null)
            {
                throw new ArgumentException("point is null");
            }

            UVGridCell cell = this.GetCell(point);
            return this.GetCellCenter(cell);
        }

        /// <summary>
        /// Retrieves the center of the chosen grid cell.
        /// </summary>
        /// <param name="cellU">Cell row number.</param>
        /// <param name="cellV">Cell column number.</param>
        /// <returns>A center of the corresponding grid cell.</returns>
        public UV GetCellCenter(int cellU, int cellV)
        {
            // input validation
            if (cellU == 0 || cellV == 0)
            {
                throw new ArgumentException("Cell indices are 1-based and cannot be 0");
            }

            // Cell 1 is centered at half a step and cell n at (n-0.5) steps; for a step of 2, cell
            // 3 centers at 5 and cell -3 at -5.
            double cellCenterU = (System.Math.Abs(cellU) - 1) * this.stepU + this.stepU / 2.0;
            double cellCenterV = (System.Math.Abs(cellV) - 1) * this.stepV + this.stepV / 2.0;

            if (cellU < 0)
            {
                cellCenterU = -cellCenterU;
            }

            if (cellV < 0)
            {
                cellCenterV = -cellCenterV;
            }

            // With skewed directions the center is an oblique combination, not a perpendicular
            // offset.
            return this.origin + (this.vecU * cellCenterU) + (this.vecV * cellCenterV);
        }

        /// <summary>
        /// Retrieves the center of the chosen grid cell.
        /// </summary>
        /// <param name="cell">Cell to find center of.</param>
        /// <returns>A center of the corresponding grid cell.</returns>
        public UV GetCellCenter(UVGridCell cell)
        {
            return this.GetCellCenter(cell.U, cell.V);
        }

        /// <summary>
        /// Retrieves the grid cell which the chosen point belongs to.
        /// </summary>
        /// <param name="point">A point located at arbitraty place on the grid.</param>
        /// <returns>An instance of the corresponding UVGridCell.</returns>
        public UVGridCell GetCell(UV point)
        {
            // input validation
            if (point == null)
            {
                throw new ArgumentException("point is null");
            }

            // computing possible projections of the point
            UV projU = this.ProjectPointOnLineAlong(point, this.origin, this.vecU, this.vecV);
            UV projV = this.ProjectPointOnLineAlong(point, this.origin, this.vecV, this.vecU);
            // Projection returns null for parallel lines, which the constructor rules out; a null
            // here would fail on the subtraction.
            UV projVecU = projU - this.origin;
            UV projVecV = projV - this.origin;
            double projLengthU = projVecU.GetLength();
            double projLengthV = projVecV.GetLength();

            // computing grid cell numbers
            if (projVecU.Normalize().IsAlmostEqualTo(this.vecU.Negate()))
            {
                projLengthU = -projLengthU;
            }

            if (projVecV.Normalize().IsAlmostEqualTo(this.vecV.Negate()))
            {
                projLengthV = -projLengthV;
            }

            // adding +1, because the grid cell enumeration starts from 1, not 0
            int cellU = (int)(projLengthU / this.stepU) + (projLengthU >= 0 ? 1 : -1);
            // A point exactly on the V axis, at length 0, falls in cell 1 and not -1.
            int cellV = (int)(projLengthV / this.stepV) + (projLengthV >= 0 ? 1 : -1);

            return new UVGridCell(cellU, cellV);
        }

        /// <summary>
        /// Computes a projection of the chosen point on a line along specified direction.
        /// </summary>
        /// <param name="point">Point to compute projection of.</param>
        /// <param name="lineOrigin">Line origin.</param>
        /// <param name="lineDir">Line direction.</param>
        /// <param name="alongDir">Along direction.</param>
        /// <returns>Projection of the point on the line.</returns>
        protected UV ProjectPointOnLineAlong(UV point, UV lineOrigin, UV lineDir, UV alongDir)
        {
            // input validation
            if (point == null)
            {
                throw new ArgumentException("point is null");
            }

            if (lineOrigin == null)
            {
                throw new ArgumentException("lineOrigin is null");
            }

            if (lineDir == null || lineDir.IsZeroLength())
            {
                throw new ArgumentException("lineDir is null or invalid");
            }

            if (alongDir == null || alongDir.IsZeroLength())
            {
                throw new ArgumentException("alongDir is null or invalid");
            }

            // The 2D values are lifted to z = 0 so that Revit's 3D line intersection can be used.
            XYZ p  = new XYZ(point.U, point.V, 0);
            XYZ o  = new XYZ(lineOrigin.U, lineOrigin.V, 0);
            XYZ d  = new XYZ(lineDir.U, lineDir.V, 0);
            XYZ pd = new XYZ(alongDir.U, alongDir.V, 0);

            // Unbound lines avoid missing intersections that lie beyond any segment length.
            Line l1 = Line.CreateUnbound(p, pd);
            Line l2 = Line.CreateUnbound(o, d);

            IntersectionResultArray results = null;
            SetComparisonResult isIntersecting = l1.Intersect(l2, out results);

            if (isIntersecting != SetComparisonResult.Overlap)
            {
                return null;
            }

            // Only a single crossing point is accepted; coincident lines return null.
            if (results == null || results.Size != 1)
            {
                return null;
            }

            IntersectionResult result = results[0];
            if (result == null || result.XYZPoint == null)
            {
                return null;
            }

            return new UV(result.XYZPoint.X, result.XYZPoint.Y);
        }
    }
}

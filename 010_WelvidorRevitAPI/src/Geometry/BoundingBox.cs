/*
 * Keeps an axis-aligned box as six doubles, a minimum and a maximum per axis, built from two
 * corners, one point, a point sequence or a Revit BoundingBoxXYZ. The constructors set min to the
 * smaller and max to the larger coordinate of each axis. Merge, Add and Inflate then widen the
 * same fields in place, so one instance can be grown step by step. Min, Max, Center and
 * CornerPoints build new XYZ values from the fields on each call, and BoundingBoxInCs passes the
 * eight corners through a Transform to get a new box. Intersects and IsPointInBoundingBox compare
 * the fields of two boxes, or of a box and a point.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.RevitAPI.Geometry
{
    public class BoundingBox
    {
        /// <summary>
        /// Merge, Add and Inflate change these extents after construction, so every holder of the
        /// same instance sees the change.
        /// </summary>
        private double minX;
        private double minY;
        private double minZ;
        private double maxX;
        private double maxY;
        private double maxZ;
        public BoundingBox(XYZ pt1, XYZ pt2)
        {
            if (pt1 == null)
            {
                throw new System.ArgumentException("pt1 is null");
            }
            if (pt2 == null)
            {
                throw new System.ArgumentException("pt2 is null");
            }
            // Taking Min and Max per axis lets the two corners come in any order: (3,0,5) and
            // (1,2,4) give min (1,0,4) and max (3,2,5).
            this.minX = System.Math.Min(pt1.X, pt2.X);
            this.minY = System.Math.Min(pt1.Y, pt2.Y);
            this.minZ = System.Math.Min(pt1.Z, pt2.Z);

            this.maxX = System.Math.Max(pt1.X, pt2.X);
            this.maxY = System.Math.Max(pt1.Y, pt2.Y);
            this.maxZ = System.Math.Max(pt1.Z, pt2.Z);
        }
        /// <summary>
        /// A null bbox fails with NullReferenceException when Min is read, before the null checks
        /// of the two-point constructor run; that constructor reorders the two corners like any
        /// other pair of points.
        /// </summary>
        public BoundingBox(BoundingBoxXYZ bbox) : this(bbox.Min, bbox.Max)
        { }
        public BoundingBox(XYZ pt)
        {
            if (pt == null)
            {
                throw new System.ArgumentException("pt is null");
            }
            this.minX = pt.X;
            this.minY = pt.Y;
            this.minZ = pt.Z;

            this.maxX = pt.X;
            this.maxY = pt.Y;
            this.maxZ = pt.Z;
        }

        public BoundingBox(IEnumerable<XYZ> pts)
        {
            if (pts == null)
            {
                throw new System.ArgumentException("pts is null");
            }

            // The first point seeds both min and max, so later points are compared against real
            // coordinates rather than the fields' default 0. For X values 4, 7 and 2 this gives
            // minX 2 and maxX 7, where seeding from 0 would give minX 0. An empty sequence leaves
            // all six fields at 0.
            bool firstPt = false;

            foreach (XYZ pt in pts)
            {
                if (pt == null)
                {
                    throw new System.ArgumentException("Null object in pts");
                }

                if (!firstPt)
                {
                    this.minX = pt.X;
                    this.minY = pt.Y;
                    this.minZ = pt.Z;

                    this.maxX = pt.X;
                    this.maxY = pt.Y;
                    this.maxZ = pt.Z;

                    firstPt = true;
                    continue;
                }
                this.minX = System.Math.Min(this.minX, pt.X);
                this.minY = System.Math.Min(this.minY, pt.Y);
                this.minZ = System.Math.Min(this.minZ, pt.Z);

                this.maxX = System.Math.Max(this.maxX, pt.X);
                this.maxY = System.Math.Max(this.maxY, pt.Y);
                this.maxZ = System.Math.Max(this.maxZ, pt.Z);
            }
        }
        public double MinX { get { return this.minX; } }
        public double MinY { get { return this.minY; } }
        public double MinZ { get { return this.minZ; } }

        public double MaxX { get { return this.maxX; } }
        public double MaxY { get { return this.maxY; } }
        public double MaxZ { get { return this.maxZ; } }
        public XYZ Min { get { return new XYZ(this.MinX, this.MinY, this.MinZ); } }
        public XYZ Max { get { return new XYZ(this.MaxX, this.MaxY, this.MaxZ); } }

        public XYZ Center { get { return new XYZ((this.MinX + this.MaxX) / 2, (this.MinY + this.MaxY) / 2, (this.MinZ + this.MaxZ) / 2); } }


        /// <summary>
        /// Widens this box to cover bbox, using its Min and Max as given; the comparisons give the
        /// same result as Math.Min and Math.Max. A null bbox throws NullReferenceException at the
        /// first line.
        /// </summary>
        public void Merge(BoundingBoxXYZ bbox)
        {
            XYZ min = bbox.Min;
            XYZ max = bbox.Max;
            if (max.X >= this.maxX)
            {
                this.maxX = max.X;
            }
            if (min.X < this.minX)
            {
                this.minX = min.X;
            }
            if (max.Y >= this.maxY)
            {
                this.maxY = max.Y;
            }
            if (min.Y < this.minY)
            {
                this.minY = min.Y;
            }
            if (max.Z >= this.maxZ)
            {
                this.maxZ = max.Z;
            }
            if (min.Z < this.minZ)
            {
                this.minZ = min.Z;
            }

        }
        public void Merge(BoundingBox bbox)
        {
            if (bbox == null)
            {
                throw new System.ArgumentException("bbox is null");
            }

            this.minX = System.Math.Min(this.minX, bbox.minX);
            this.maxX = System.Math.Max(this.maxX, bbox.maxX);
            this.minY = System.Math.Min(this.minY, bbox.minY);
            this.maxY = System.Math.Max(this.maxY, bbox.maxY);
            this.minZ = System.Math.Min(this.minZ, bbox.minZ);
            this.maxZ = System.Math.Max(this.maxZ, bbox.maxZ);
        }
        /// <summary>
        /// Grows the box just enough to contain point; a point already inside changes nothing.
        /// </summary>
        public void Add(XYZ point)
        {
            if (point == null)
            {
                throw new System.ArgumentException("point is null");
            }
            this.minX = System.Math.Min(this.minX, point.X);
            this.maxX = System.Math.Max(this.maxX, point.X);
            this.minY = System.Math.Min(this.minY, point.Y);
            this.maxY = System.Math.Max(this.maxY, point.Y);
            this.minZ = System.Math.Min(this.minZ, point.Z);
            this.maxZ = System.Math.Max(this.maxZ, point.Z);
        }

        /// <summary>
        /// pt1 is the minimum corner and pt4 the maximum; the other six cover the remaining min/max
        /// combinations, so the list holds each of the eight corners once.
        /// </summary>
        public List<XYZ> CornerPoints()
        {
            var pt1 = new XYZ(this.MinX, this.MinY, this.MinZ);
            var pt2 = new XYZ(this.MaxX, this.MinY, this.MinZ);
            var pt3 = new XYZ(this.MaxX, this.MaxY, this.MinZ);
            var pt4 = new XYZ(this.MaxX, this.MaxY, this.MaxZ);
            var pt5 = new XYZ(this.MaxX, this.MinY, this.MaxZ);
            var pt6 = new XYZ(this.MinX, this.MaxY, this.MaxZ);
            var pt7 = new XYZ(this.MinX, this.MinY, this.MaxZ);
            var pt8 = new XYZ(this.MinX, this.MaxY, this.MinZ);

            return new List<XYZ>() { pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt8 };
        }
        /// <summary>
        /// Maps all eight corners through cs and takes the extremes per axis, giving an
        /// axis-aligned box in the target frame that encloses the mapped box; under a rotation it
        /// can be larger than the original. Example: X 0..2 and Y 0..1 turned 90 degrees about Z
        /// maps (x,y) to (-y,x), giving X -1..0 and Y 0..2. Each of the six passes calls OfPoint on
        /// the corners again.
        /// </summary>
        public BoundingBox BoundingBoxInCs(Transform cs)
        {
            var pts = this.CornerPoints();

            double ptMinX = pts.Min(c => cs.OfPoint(c).X);
            double ptMinY = pts.Min(c => cs.OfPoint(c).Y);
            double ptMinZ = pts.Min(c => cs.OfPoint(c).Z);

            double ptMaxX = pts.Max(c => cs.OfPoint(c).X);
            double ptMaxY = pts.Max(c => cs.OfPoint(c).Y);
            double ptMaxZ = pts.Max(c => cs.OfPoint(c).Z);


            return new BoundingBox(new XYZ(ptMinX, ptMinY, ptMinZ), new XYZ(ptMaxX, ptMaxY, ptMaxZ));
        }
        /// <summary>
        /// Boxes are disjoint only if one lies wholly beyond the other on some axis. The
        /// comparisons are strict, so boxes that only touch count as intersecting: this.MaxX 5 and
        /// other.MinX 5 pass the X tests.
        /// </summary>
        public bool Intersects(BoundingBox other)
        {
            if (this.MinX > other.MaxX) return false;
            if (this.MaxX < other.MinX) return false;
            if (this.MinY > other.MaxY) return false;
            if (this.MaxY < other.MinY) return false;
            if (this.MinZ > other.MaxZ) return false;
            if (this.MaxZ < other.MinZ) return false;
            return true;
        }
        /// <summary>
        /// Every comparison is strict, so a point on a face, edge or corner counts as outside. For
        /// a box spanning 0..1 on X, point X = 1 makes MaxX.CompareTo(1) return 0 and the method
        /// returns false. This differs from Intersects, which counts touching as overlap.
        /// </summary>
        public bool IsPointInBoundingBox(XYZ point)
        {
            if (this.MinX.CompareTo(point.X) < 0)
            {
                if (this.MinY.CompareTo(point.Y) < 0)
                {
                    if (this.MinZ.CompareTo(point.Z) < 0)
                    {
                        if (this.MaxX.CompareTo(point.X) > 0)
                        {
                            if (this.MaxY.CompareTo(point.Y) > 0)
                            {
                                if (this.MaxZ.CompareTo(point.Z) > 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Moves each minimum down and each maximum up by the same amount per axis: minX 0 and maxX
        /// 4 with dx 1 become -1 and 5, so the width grows by twice dx. Negative values shrink the
        /// box.
        /// </summary>
        public void Inflate(double dx, double dy, double dz)
        {
            this.minX -= dx;
            this.minY -= dy;
            this.minZ -= dz;
            this.maxX += dx;
            this.maxY += dy;
            this.maxZ += dz;
        }
        public void Inflate(double d)
        {
            Inflate(d, d, d);
        }

    }
}

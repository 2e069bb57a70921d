// Stand-in for the DXF library netDxf: the entities a DXF file's ENTITIES and BLOCKS sections hold,
// with the properties read from their group codes.
using System;
using System.Collections.Generic;
using netDxf.Blocks;

namespace netDxf.Entities
{
    /// <summary>
    /// EntityObject here has no members at all, unlike netDxf's, which gives every entity common
    /// properties such as its layer, colour and line type.
    /// </summary>
    public abstract class EntityObject
    {
    }

    public class Line : EntityObject
    {
        public Vector3 StartPoint { get; set; }
        public Vector3 EndPoint { get; set; }
    }

    public class Face3d : EntityObject
    {
        public Vector3 FirstVertex { get; set; }
        public Vector3 SecondVertex { get; set; }
        public Vector3 ThirdVertex { get; set; }
        public Vector3 FourthVertex { get; set; }
    }

    public class Circle : EntityObject
    {
        public Vector3 Center { get; set; }
        public Vector3 Normal { get; set; } = Vector3.UnitZ;
        public double Radius { get; set; }
    }

    public class Insert : EntityObject
    {
        public Block Block { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Normal { get; set; } = Vector3.UnitZ;
        internal string BlockName;
    }

    public class LwPolylineVertex
    {
        public Vector2 Position { get; set; }
    }

    public class LwPolyline : EntityObject
    {
        public List<LwPolylineVertex> Vertexes { get; } = new List<LwPolylineVertex>();
    }

    public class PolylineVertex
    {
        public Vector3 Position { get; set; }
    }

    public class Polyline : EntityObject
    {
        public List<PolylineVertex> Vertexes { get; } = new List<PolylineVertex>();
    }

    /// <summary>A POLYLINE with the polyface flag (64): Vertexes are its position vertexes, not its face records.</summary>
    public class PolyfaceMesh : EntityObject
    {
        public List<PolylineVertex> Vertexes { get; } = new List<PolylineVertex>();
    }

    public class Spline : EntityObject
    {
        public int Degree { get; set; } = 3;
        public List<double> Knots { get; } = new List<double>();
        public List<double> Weights { get; } = new List<double>();
        public List<Vector3> ControlPoints { get; } = new List<Vector3>();
        public List<Vector3> FitPoints { get; } = new List<Vector3>();

        /// <summary>
        /// Evaluates the (rational) B-spline at <paramref name="precision"/> evenly spaced parameters
        /// over its knot domain; a spline given by fit points only gives those points.
        /// </summary>
        public Polyline ToPolyline(int precision)
        {
            var polyline = new Polyline();
            int n = ControlPoints.Count;
            if (n == 0)
            {
                foreach (var p in FitPoints) polyline.Vertexes.Add(new PolylineVertex { Position = p });
                return polyline;
            }
            int p0 = Math.Max(1, Math.Min(Degree, n - 1));
            var knots = Knots.Count == n + p0 + 1 ? Knots.ToArray() : ClampedKnots(n, p0);
            double start = knots[p0], end = knots[n];
            int count = Math.Max(2, precision);
            for (int i = 0; i < count; i++)
            {
                double u = start + (end - start) * i / (count - 1);
                polyline.Vertexes.Add(new PolylineVertex { Position = Evaluate(u, p0, knots) });
            }
            return polyline;
        }

        private static double[] ClampedKnots(int n, int p)
        {
            var k = new double[n + p + 1];
            for (int i = 0; i < k.Length; i++)
                k[i] = i <= p ? 0 : i >= n ? 1 : (double)(i - p) / (n - p);
            return k;
        }

        private Vector3 Evaluate(double u, int p, double[] knots)
        {
            int n = ControlPoints.Count;
            int span = p;
            while (span < n - 1 && u >= knots[span + 1]) span++;
            // de Boor on homogeneous points (x*w, y*w, z*w, w)
            var d = new double[p + 1][];
            for (int j = 0; j <= p; j++)
            {
                var c = ControlPoints[span - p + j];
                double w = Weights.Count == n ? Weights[span - p + j] : 1;
                d[j] = new[] { c.X * w, c.Y * w, c.Z * w, w };
            }
            for (int r = 1; r <= p; r++)
                for (int j = p; j >= r; j--)
                {
                    int i = span - p + j;
                    double den = knots[i + p - r + 1] - knots[i];
                    double a = den == 0 ? 0 : (u - knots[i]) / den;
                    for (int k = 0; k < 4; k++) d[j][k] = (1 - a) * d[j - 1][k] + a * d[j][k];
                }
            var h = d[p];
            return new Vector3(h[0] / h[3], h[1] / h[3], h[2] / h[3]);
        }
    }
}

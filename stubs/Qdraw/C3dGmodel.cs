// Stand-in for the geometry-model library Qdraw (the maker's own, not to be had here): the "Gm" model.
// It holds polylines, polyfaces and circular faces with surface colours, moves/rotates them, and
// writes them to / reads them from a stream in a small binary form of its own.
using System;
using System.Collections.Generic;
using System.IO;

namespace Qdraw
{
    public partial class C3dGmodel
    {
        private const int Magic = 0x4C444D47; // "GMDL"
        private const int PolyLine = 0, PolyFace = 1, CircularFace = 2;

        private class Element
        {
            public int Kind;
            public int Color;
            public double[] Data; // x,y,z triplets; a circular face: centre, normal, radius1, radius2
        }

        private readonly List<int[]> surfaceColors = new List<int[]>();
        private readonly List<Element> elements = new List<Element>();

        public void addSurfaceColor(int colorNo, int red, int green, int blue)
        {
            surfaceColors.Add(new[] { colorNo, red, green, blue });
        }

        public void addPolyLine(C3dPoint[] points, int colorNo)
        {
            elements.Add(new Element { Kind = PolyLine, Color = colorNo, Data = Flatten(points) });
        }

        public void addPolyFace(C3dPoint[] points, int colorNo)
        {
            elements.Add(new Element { Kind = PolyFace, Color = colorNo, Data = Flatten(points) });
        }

        public void addCircularFace(C3dPoint center, C3dVector normal, double radius1, double radius2, int colorNo)
        {
            elements.Add(new Element
            {
                Kind = CircularFace, Color = colorNo,
                Data = new[] { center.x, center.y, center.z, normal.dx, normal.dy, normal.dz, radius1, radius2 }
            });
        }

        /// <summary>Number of geometry elements (polylines, polyfaces, circular faces) in the model.</summary>
        public int nmbOfNodes()
        {
            return elements.Count;
        }

        public void reset()
        {
            surfaceColors.Clear();
            elements.Clear();
        }

        public void appendModeldataFrom(C3dGmodel other)
        {
            surfaceColors.AddRange(other.surfaceColors);
            foreach (var e in other.elements)
                elements.Add(new Element { Kind = e.Kind, Color = e.Color, Data = (double[])e.Data.Clone() });
        }

        /// <summary>
        /// Moves the frame (fromOrigin, fromX, fromZ) onto the frame (toOrigin, toX, toZ): every point is
        /// taken into the first frame's coordinates and put back out in the second one's.
        /// </summary>
        public void moveAndRotate(C3dPoint fromOrigin, C3dVector fromX, C3dVector fromZ, C3dPoint toOrigin, C3dVector toX, C3dVector toZ)
        {
            double[][] from = Frame(fromX, fromZ), to = Frame(toX, toZ);
            double[] o1 = { fromOrigin.x, fromOrigin.y, fromOrigin.z }, o2 = { toOrigin.x, toOrigin.y, toOrigin.z };
            foreach (var e in elements)
            {
                int points = e.Kind == CircularFace ? 1 : e.Data.Length / 3;
                for (int i = 0; i < points; i++)
                    Map(e.Data, i * 3, from, to, o1, o2);
                if (e.Kind == CircularFace)
                    Map(e.Data, 3, from, to, null, null);
            }
        }

        private static void Map(double[] d, int at, double[][] from, double[][] to, double[] o1, double[] o2)
        {
            var p = new double[3];
            for (int k = 0; k < 3; k++) p[k] = d[at + k] - (o1 == null ? 0 : o1[k]);
            var local = new double[3];
            for (int a = 0; a < 3; a++) local[a] = Dot(from[a], p);
            for (int k = 0; k < 3; k++)
                d[at + k] = (o2 == null ? 0 : o2[k]) + local[0] * to[0][k] + local[1] * to[1][k] + local[2] * to[2][k];
        }

        private static double[][] Frame(C3dVector xAxis, C3dVector zAxis)
        {
            var z = Unit(new[] { zAxis.dx, zAxis.dy, zAxis.dz }) ?? new double[] { 0, 0, 1 };
            var x = new[] { xAxis.dx, xAxis.dy, xAxis.dz };
            double d = Dot(x, z);
            x = Unit(new[] { x[0] - d * z[0], x[1] - d * z[1], x[2] - d * z[2] });
            if (x == null) // the x axis lies along z: take any axis square to z
                x = Unit(Math.Abs(z[0]) < 0.9 ? Cross(new double[] { 1, 0, 0 }, z) : Cross(new double[] { 0, 1, 0 }, z));
            return new[] { x, Cross(z, x), z };
        }

        private static double Dot(double[] a, double[] b) => a[0] * b[0] + a[1] * b[1] + a[2] * b[2];

        private static double[] Cross(double[] a, double[] b) =>
            new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };

        private static double[] Unit(double[] v)
        {
            double l = Math.Sqrt(Dot(v, v));
            return l < 1e-12 ? null : new[] { v[0] / l, v[1] / l, v[2] / l };
        }

        private static double[] Flatten(C3dPoint[] points)
        {
            var d = new double[points.Length * 3];
            for (int i = 0; i < points.Length; i++)
            {
                d[i * 3] = points[i].x;
                d[i * 3 + 1] = points[i].y;
                d[i * 3 + 2] = points[i].z;
            }
            return d;
        }

        /// <summary>Writes the model to the stream (a new one when null).</summary>
        public bool getGmModel(ref MemoryStream ms)
        {
            if (ms == null) ms = new MemoryStream();
            using (var w = new BinaryWriter(ms, System.Text.Encoding.UTF8, true))
            {
                w.Write(Magic);
                w.Write(surfaceColors.Count);
                foreach (var c in surfaceColors)
                    foreach (var v in c) w.Write(v);
                w.Write(elements.Count);
                foreach (var e in elements)
                {
                    w.Write(e.Kind);
                    w.Write(e.Color);
                    w.Write(e.Data.Length);
                    foreach (var v in e.Data) w.Write(v);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a model written by getGmModel from the start of the stream; false (and the model kept
        /// as it was) when the stream holds none.
        /// </summary>
        public bool setGmModel(Stream ms)
        {
            if (ms == null) return false;
            try
            {
                if (ms.CanSeek) ms.Position = 0;
                var colors = new List<int[]>();
                var read = new List<Element>();
                using (var r = new BinaryReader(ms, System.Text.Encoding.UTF8, true))
                {
                    if (r.ReadInt32() != Magic) return false;
                    int n = r.ReadInt32();
                    for (int i = 0; i < n; i++)
                        colors.Add(new[] { r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32() });
                    n = r.ReadInt32();
                    for (int i = 0; i < n; i++)
                    {
                        var e = new Element { Kind = r.ReadInt32(), Color = r.ReadInt32() };
                        e.Data = new double[r.ReadInt32()];
                        for (int k = 0; k < e.Data.Length; k++) e.Data[k] = r.ReadDouble();
                        read.Add(e);
                    }
                }
                reset();
                surfaceColors.AddRange(colors);
                elements.AddRange(read);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

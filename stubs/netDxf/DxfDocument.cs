// Stand-in for the DXF library netDxf (not served by the package feed here): loads an ASCII DXF file's
// BLOCKS and ENTITIES sections (INSERT, 3DFACE, LINE, LWPOLYLINE, POLYLINE incl. polyface meshes,
// SPLINE, CIRCLE); other sections and entity types are passed over.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using netDxf.Blocks;
using netDxf.Entities;

namespace netDxf
{
    public class DxfDocument
    {
        public List<Insert> Inserts { get; } = new List<Insert>();
        public List<Face3d> Faces3d { get; } = new List<Face3d>();
        public List<Line> Lines { get; } = new List<Line>();
        public List<Spline> Splines { get; } = new List<Spline>();
        public List<Circle> Circles { get; } = new List<Circle>();

        private readonly Dictionary<string, Block> blocks = new Dictionary<string, Block>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Insert> allInserts = new List<Insert>();

        /// <summary>Null when the file is missing, binary or not a well-formed ASCII DXF.</summary>
        public static DxfDocument Load(string file)
        {
            if (!File.Exists(file)) return null;
            var lines = File.ReadAllLines(file);
            // A binary DXF fails this pair check or the code parse below and gives null here,
            // while netDxf reads binary DXF files as well.
            if (lines.Length == 0 || lines.Length % 2 != 0 && lines[lines.Length - 1].Trim().Length != 0) return null;
            var codes = new List<KeyValuePair<int, string>>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                if (!int.TryParse(lines[i].Trim(), out int code)) return null;
                codes.Add(new KeyValuePair<int, string>(code, lines[i + 1].Trim()));
            }
            var doc = new DxfDocument();
            try
            {
                doc.Read(codes);
            }
            catch (FormatException)
            {
                return null;
            }
            foreach (var insert in doc.allInserts)
                insert.Block = insert.BlockName != null && doc.blocks.TryGetValue(insert.BlockName, out var b) ? b : null;
            return doc;
        }

        private void Read(List<KeyValuePair<int, string>> c)
        {
            string section = null;
            Block block = null;
            int i = 0;
            while (i < c.Count)
            {
                if (c[i].Key != 0) { i++; continue; }
                string type = c[i].Value;
                int end = Next(c, i);
                if (type == "SECTION") section = end > i + 1 && c[i + 1].Key == 2 ? c[i + 1].Value : null;
                else if (type == "ENDSEC") section = null;
                else if (type == "EOF") break;
                else if (section == "BLOCKS" && type == "BLOCK")
                {
                    block = new Block(Find(c, i, end, 2));
                    blocks[block.Name] = block;
                }
                else if (section == "BLOCKS" && type == "ENDBLK") block = null;
                else if (section == "ENTITIES" || section == "BLOCKS" && block != null)
                {
                    if (type == "POLYLINE")
                    {
                        var entity = ReadPolyline(c, i, end, ref end);
                        if (block != null) block.Entities.Add(entity);
                    }
                    else
                    {
                        var entity = ReadEntity(type, c, i, end);
                        if (entity != null)
                        {
                            if (block != null) block.Entities.Add(entity);
                            else Add(entity);
                        }
                    }
                }
                i = end;
            }
        }

        private void Add(EntityObject e)
        {
            // Only these five types reach the document lists. Top-level LWPOLYLINE and POLYLINE
            // entities are read and then dropped, while netDxf keeps them in their own
            // collections.
            if (e is Insert ins) Inserts.Add(ins);
            else if (e is Face3d f) Faces3d.Add(f);
            else if (e is Line l) Lines.Add(l);
            else if (e is Spline s) Splines.Add(s);
            else if (e is Circle ci) Circles.Add(ci);
        }

        private static int Next(List<KeyValuePair<int, string>> c, int i)
        {
            int j = i + 1;
            while (j < c.Count && c[j].Key != 0) j++;
            return j;
        }

        private static string Find(List<KeyValuePair<int, string>> c, int from, int to, int code)
        {
            for (int j = from + 1; j < to; j++)
                if (c[j].Key == code) return c[j].Value;
            return null;
        }

        private static double Num(List<KeyValuePair<int, string>> c, int from, int to, int code, double def = 0)
        {
            var v = Find(c, from, to, code);
            return v == null ? def : double.Parse(v, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static Vector3 Point(List<KeyValuePair<int, string>> c, int from, int to, int code) =>
            new Vector3(Num(c, from, to, code), Num(c, from, to, code + 10), Num(c, from, to, code + 20));

        private static Vector3 Normal(List<KeyValuePair<int, string>> c, int from, int to) =>
            new Vector3(Num(c, from, to, 210), Num(c, from, to, 220), Num(c, from, to, 230, 1));

        private EntityObject ReadEntity(string type, List<KeyValuePair<int, string>> c, int i, int end)
        {
            switch (type)
            {
                case "LINE":
                    return new Line { StartPoint = Point(c, i, end, 10), EndPoint = Point(c, i, end, 11) };
                case "3DFACE":
                    return new Face3d
                    {
                        FirstVertex = Point(c, i, end, 10), SecondVertex = Point(c, i, end, 11),
                        ThirdVertex = Point(c, i, end, 12), FourthVertex = Point(c, i, end, 13)
                    };
                case "CIRCLE":
                {
                    var n = Normal(c, i, end);
                    return new Circle { Center = ToWorld(Point(c, i, end, 10), n), Normal = n, Radius = Num(c, i, end, 40) };
                }
                case "INSERT":
                {
                    var n = Normal(c, i, end);
                    // Only the block name, insertion point and normal are read. The scale and
                    // rotation that netDxf's Insert holds are ignored.
                    var insert = new Insert { BlockName = Find(c, i, end, 2), Position = ToWorld(Point(c, i, end, 10), n), Normal = n };
                    allInserts.Add(insert);
                    return insert;
                }
                case "LWPOLYLINE":
                {
                    var pl = new LwPolyline();
                    for (int j = i + 1; j < end; j++)
                    {
                        // Only the vertex positions are kept. The bulges and the closed flag that
                        // netDxf's lightweight polyline carries are ignored.
                        if (c[j].Key == 10) pl.Vertexes.Add(new LwPolylineVertex { Position = new Vector2(D(c[j].Value), 0) });
                        else if (c[j].Key == 20 && pl.Vertexes.Count > 0)
                        {
                            var v = pl.Vertexes[pl.Vertexes.Count - 1];
                            v.Position = new Vector2(v.Position.X, D(c[j].Value));
                        }
                    }
                    return pl;
                }
                case "SPLINE":
                {
                    var s = new Spline { Degree = (int)Num(c, i, end, 71, 3) };
                    for (int j = i + 1; j < end; j++)
                    {
                        int k = c[j].Key;
                        if (k == 40) s.Knots.Add(D(c[j].Value));
                        else if (k == 41) s.Weights.Add(D(c[j].Value));
                        else if (k == 10) s.ControlPoints.Add(Coords(c, j));
                        else if (k == 11) s.FitPoints.Add(Coords(c, j));
                    }
                    return s;
                }
            }
            return null;
        }

        /// <summary>Reads a POLYLINE with its VERTEX entities up to SEQEND; <paramref name="next"/> is set past them.</summary>
        private static EntityObject ReadPolyline(List<KeyValuePair<int, string>> c, int i, int end, ref int next)
        {
            bool polyface = ((int)Num(c, i, end, 70) & 64) != 0;
            var vertexes = new List<PolylineVertex>();
            int j = end;
            while (j < c.Count && c[j].Value == "VERTEX")
            {
                int e = Next(c, j);
                int flags = (int)Num(c, j, e, 70);
                // a polyface mesh's face records (flag 128 without 64) hold indexes, not positions
                if (!polyface || (flags & 64) != 0)
                    vertexes.Add(new PolylineVertex { Position = Point(c, j, e, 10) });
                j = e;
            }
            if (j < c.Count && c[j].Value == "SEQEND") j = Next(c, j);
            next = j;
            if (polyface)
            {
                // The mesh holds only the vertex positions. netDxf's PolyfaceMesh also holds the
                // face records, whose vertex indexes are skipped in the loop above.
                var mesh = new PolyfaceMesh();
                mesh.Vertexes.AddRange(vertexes);
                return mesh;
            }
            var pl = new Polyline();
            pl.Vertexes.AddRange(vertexes);
            return pl;
        }

        private static Vector3 Coords(List<KeyValuePair<int, string>> c, int j)
        {
            double x = D(c[j].Value), y = 0, z = 0;
            if (j + 1 < c.Count && c[j + 1].Key == c[j].Key + 10) y = D(c[j + 1].Value);
            if (j + 2 < c.Count && c[j + 2].Key == c[j].Key + 20) z = D(c[j + 2].Value);
            return new Vector3(x, y, z);
        }

        private static double D(string v) => double.Parse(v, NumberStyles.Float, CultureInfo.InvariantCulture);

        /// <summary>Object (OCS) to world coordinates by the DXF arbitrary-axis rule.</summary>
        private static Vector3 ToWorld(Vector3 p, Vector3 n)
        {
            double l = Math.Sqrt(n.X * n.X + n.Y * n.Y + n.Z * n.Z);
            if (l == 0 || Math.Abs(n.X / l) < 1e-12 && Math.Abs(n.Y / l) < 1e-12 && n.Z > 0) return p;
            double nx = n.X / l, ny = n.Y / l, nz = n.Z / l;
            double ax, ay, az;
            if (Math.Abs(nx) < 1.0 / 64 && Math.Abs(ny) < 1.0 / 64) { ax = nz; ay = 0; az = -nx; } // Wy x N
            else { ax = -ny; ay = nx; az = 0; } // Wz x N
            double al = Math.Sqrt(ax * ax + ay * ay + az * az);
            ax /= al; ay /= al; az /= al;
            double bx = ny * az - nz * ay, by = nz * ax - nx * az, bz = nx * ay - ny * ax;
            return new Vector3(p.X * ax + p.Y * bx + p.Z * nx, p.X * ay + p.Y * by + p.Z * ny, p.X * az + p.Y * bz + p.Z * nz);
        }
    }
}

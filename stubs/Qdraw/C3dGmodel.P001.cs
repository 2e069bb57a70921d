// Stand-in for the geometry-model library Qdraw: what a drawing control (001's QmdControl) reads
// from a Gm model to draw it.
using System;
using System.Collections.Generic;

namespace Qdraw
{
    public partial class C3dGmodel
    {
        /// <summary>
        /// The model's elements as point lists to draw: polylines as they are, polyfaces closed,
        /// circular faces as 24-sided polygons of their outer radius.
        /// </summary>
        public List<C3dPoint[]> getOutlines()
        {
            var outlines = new List<C3dPoint[]>();
            foreach (var e in elements)
            {
                if (e.Kind == CircularFace)
                {
                    var frame = Frame(new C3dVector { dx = 1 }, new C3dVector { dx = e.Data[3], dy = e.Data[4], dz = e.Data[5] });
                    var circle = new C3dPoint[25];
                    for (int i = 0; i <= 24; i++)
                    {
                        double a = i * Math.PI / 12, c = Math.Cos(a) * e.Data[6], s = Math.Sin(a) * e.Data[6];
                        circle[i] = new C3dPoint { x = e.Data[0] + c * frame[0][0] + s * frame[1][0], y = e.Data[1] + c * frame[0][1] + s * frame[1][1], z = e.Data[2] + c * frame[0][2] + s * frame[1][2] };
                    }
                    outlines.Add(circle);
                    continue;
                }
                int n = e.Data.Length / 3;
                var points = new C3dPoint[e.Kind == PolyFace && n > 0 ? n + 1 : n];
                for (int i = 0; i < points.Length; i++)
                    points[i] = new C3dPoint { x = e.Data[i % n * 3], y = e.Data[i % n * 3 + 1], z = e.Data[i % n * 3 + 2] };
                outlines.Add(points);
            }
            return outlines;
        }
    }
}

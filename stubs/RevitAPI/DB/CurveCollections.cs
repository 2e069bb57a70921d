// Stand-in for the host's (Autodesk Revit) curve and result collections: CurveArray, CurveLoop,
// IntersectionResult(Array) and their iterators.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class CurveArray : IEnumerable
    {
        /// <summary>
        /// Unlike the host's CurveArray, this stub has no indexer, Insert, ForwardIterator or
        /// ReverseIterator; curves can only be appended, cleared and enumerated.
        /// </summary>
        private readonly List<Curve> items = new List<Curve>();

        public int Size => items.Count;

        public bool IsEmpty => items.Count == 0;

        public void Append(Curve item) => items.Add(item);

        public void Clear() => items.Clear();

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> curves = new List<Curve>();

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (var c in curves)
            {
                loop.Append(c);
            }
            return loop;
        }

        public void Append(Curve curve)
        {
            if (curves.Count > 0 && !curves[curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), 1e-6))
            {
                throw new Exceptions.ArgumentException("The curve does not continue the loop.");
            }
            curves.Add(curve);
        }

        public bool IsOpen() => curves.Count == 0 || !curves[0].GetEndPoint(0).IsAlmostEqualTo(curves[curves.Count - 1].GetEndPoint(1), 1e-6);

        public CurveLoopIterator GetCurveLoopIterator() => new CurveLoopIterator(curves);

        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class CurveLoopIterator : IEnumerator<Curve>
    {
        private readonly List<Curve> curves;
        private int index = -1;

        internal CurveLoopIterator(List<Curve> curves)
        {
            this.curves = curves;
        }

        public Curve Current => curves[index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++index < curves.Count;

        public void Reset() => index = -1;

        /// <summary>
        /// Dispose does nothing here, while the host's iterator releases its native object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public partial class IntersectionResult
    {
        public XYZ XYZPoint { get; internal set; }

        public UV UVPoint { get; internal set; }

        public double Parameter { get; internal set; }

        public double Distance { get; internal set; }
    }

    public partial class IntersectionResultArray : IEnumerable
    {
        private readonly List<IntersectionResult> items = new List<IntersectionResult>();

        public int Size => items.Count;

        public IntersectionResult this[int index] => items[index];

        public void Append(IntersectionResult item) => items.Add(item);

        public IntersectionResultArrayIterator ForwardIterator() => new IntersectionResultArrayIterator(items);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class IntersectionResultArrayIterator : IEnumerator
    {
        private readonly List<IntersectionResult> items;
        private int index = -1;

        internal IntersectionResultArrayIterator(List<IntersectionResult> items)
        {
            this.items = items;
        }

        public object Current => items[index];

        public bool MoveNext() => ++index < items.Count;

        public void Reset() => index = -1;
    }
}

/*
 * Finds grids in a document by their intersections. It can find the grid pair whose intersection
 * lies nearest a point, and, for a given grid crossing, the next grid crossing each of the two
 * grids in the direction of a reference point. AdjacentGrids first locates the crossing of the two
 * given grids nearest the reference point, then calls AdjacentGrid once per grid with that
 * crossing as the start. Grids come from ElementIter.Grids, and each search is a linear scan that
 * keeps the best candidate so far.
 */
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Element;

using System;



namespace Welvidor.RevitAPI.Geometry
{
    public static class GridUtils
    {
        /// <summary>
        /// Find two Grids which are nearest from given Grids and their point of intersection with given Grids intersection.
        /// </summary>
        public static Tuple<Grid, Grid> AdjacentGrids(Document doc,
            Grid refGrid, Grid refGrid2, XYZ refPoint)
        {
            if (refPoint == null)
                return null;

            if (refGrid == null)
                return null;

            if (refGrid2 == null)
                return null;

            XYZ interPt = CurveUtils.NearestIntersection(refGrid.Curve, refGrid2.Curve, refPoint);
            if (interPt == null)
                return null;

            // Find adjacents
            Grid adjG1 = AdjacentGrid(doc, refGrid, interPt, refPoint);
            Grid adjG2 = AdjacentGrid(doc, refGrid2, interPt, refPoint);

            // A result is returned when either side found a neighbour, so one item of the tuple
            // can be null.
            if (adjG1 != null ||
                adjG2 != null)
                return Tuple.Create(adjG1, adjG2);

            return null;
        }

        public static Grid AdjacentGrid(Document doc,
            Grid refGrid, XYZ startPoint, XYZ refPoint)
        {
            if (refPoint == null)
                return null;

            if (refGrid == null)
                return null;

            // Define offset direction
            var inter = refGrid.Curve.Project(refPoint);
            if (inter == null)
                return null;

            // The search direction runs from the start point toward the projection of refPoint on
            // the grid. When the two coincide, a straight grid falls back to its own direction,
            // while a curved one leaves dir zero and every candidate is skipped below.
            var dir = inter.XYZPoint - startPoint;

            if (dir != null && dir.IsZeroLength())
            {
                var line = refGrid.Curve as Line;
                if (line != null)
                    dir = line.Direction;
            }

            // Find adjacents
            var grids = ElementIter.Grids(doc);

            double dist = double.MaxValue;
            Grid g = null;

            foreach (var gI in grids)
            {
                // Skip compared grid
                if (gI.Id.IntegerValue == refGrid.Id.IntegerValue)
                    continue;

                if (dir == null || dir.IsZeroLength())
                    continue;
              
                var interPt = CurveUtils.NearestIntersection(gI.Curve, refGrid.Curve, startPoint);
                if (interPt != null)
                {
                    var pos = PlaneExtension.Create(dir, startPoint, doc);
                    var offd = GeometryUtils.SignedDistanceTo(pos, interPt);
                    // Only grids crossing refGrid at a positive signed distance from the plane
                    // built from dir and startPoint are kept, and the smallest such distance wins.
                    // A grid through the start point itself or on the negative side is never
                    // chosen.
                    if (offd < dist)
                    {
                        if (offd > 0)
                        {
                            dist = offd;
                            g = gI;
                        }
                    }
                }
            }

            return g;
        }

        public static Tuple< Grid, Grid> NearestGridsIntersections(Document doc, XYZ refPoint)
        {
            if (refPoint == null)
                return null;

            double dist = double.MaxValue;

            Grid gNearest1 = null;
            Grid gNearest2 = null;

            var grids = ElementIter.Grids(doc);

            foreach (Grid g1 in grids)
            {
                foreach (Grid g2 in grids)
                {
                    // Every ordered pair is tried, so each pair of grids is checked twice. With a
                    // strict less-than, the first pair reaching the least distance is kept.
                    if (g1.Id.IntegerValue != g2.Id.IntegerValue)
                    {
                        XYZ interPt = CurveUtils.NearestIntersection(g1.Curve, g2.Curve, refPoint);

                        if (interPt != null)
                        {
                            var d = interPt.DistanceTo(refPoint);
                            if (d < dist)
                            {
                                dist = d;
                                gNearest1 = g1;
                                gNearest2 = g2;
                            }
                        }
                    }
                }
            }

            if (gNearest1 != null && gNearest2 != null)
                return Tuple.Create(gNearest1, gNearest2);

            return null;
        }
    }
}

/*
 * Tests geometric helpers. Box projects a point onto its nearest face. GridUtils finds the grid
 * pair crossing nearest a point and the next grid along a grid. PointMarker draws a circle in a
 * given view. ProjectCoordinateSystem builds the shared and project coordinate transforms from the
 * project location and base point.
 */
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Common;
using Welvidor.RevitAPI.Geometry;
using Welvidor.RevitAPI.GeometryUtils;
using Xunit;

namespace Security.Tests.P010
{
    public class GeometryTests
    {
        [Fact]
        public void ProjectsOntoTheNearestBoxFace()
        {
            // A 2 by 2 by 2 box centred on the origin, so its faces lie at ±1.
            var box = new Box(2, 2, 2, XYZ.Zero, XYZ.BasisX, XYZ.BasisY);

            // From (1, 0, 5) the nearest face is the top at z = 1, giving (1, 0, 1) with normal
            // +Z.
            Assert.True(box.ProjectedPoint(new XYZ(1, 0, 5), out var projected, out var face));
            Assert.True(projected.IsAlmostEqualTo(new XYZ(1, 0, 1)));
            Assert.True(face.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ));
            // (9, 9, 9) lies outside the reach of every face, and projection reports false.
            Assert.False(box.ProjectedPoint(new XYZ(9, 9, 9), out _, out _));
        }

        [Fact]
        public void FindsTheNearestGridCrossing()
        {
            var m = new Model();
            var x0 = Model.Change(m.Doc, () => Grid.Create(m.Doc, Line.CreateBound(new XYZ(0, -20, 0), new XYZ(0, 20, 0))));
            var x10 = Model.Change(m.Doc, () => Grid.Create(m.Doc, Line.CreateBound(new XYZ(10, -20, 0), new XYZ(10, 20, 0))));
            var y0 = Model.Change(m.Doc, () => Grid.Create(m.Doc, Line.CreateBound(new XYZ(-20, 0, 0), new XYZ(20, 0, 0))));

            // From (9, 1), x10 at distance 1 is nearer than x0 at 9, and y0 is the only horizontal
            // grid.
            var nearest = GridUtils.NearestGridsIntersections(m.Doc, new XYZ(9, 1, 0));

            Assert.Same(x10, nearest.Item1);
            Assert.Same(y0, nearest.Item2);
            // From the crossing of x0 and y0 towards the point, the next grid along y0 is x10.
            Assert.Same(x10, GridUtils.AdjacentGrid(m.Doc, y0, XYZ.Zero, new XYZ(9, 1, 0)));
        }

        [Fact]
        public void PointMarkerDrawsTheCircleInItsOwnView()
        {
            var m = new Model();
            m.Doc.ActiveView = Model.Change(m.Doc, () => new View(m.Doc, ViewType.FloorPlan));
            var section = Model.Change(m.Doc, () => new View(m.Doc, ViewType.Section) { RightDirection = XYZ.BasisX, UpDirection = XYZ.BasisZ });

            // 304.8 mm is one foot, the document's internal length unit, so the radius comes out
            // as 1.0.
            var circle = new PointMarker(section).DrawCirle(XYZ.Zero, 304.8, true);

            Assert.Equal(section.Id, circle.OwnerViewId);
            var arc = (Arc)circle.GeometryCurve;
            Assert.Equal(1.0, arc.Radius, 9);
            // In a section looking with right +X and up +Z, the circle lies in that plane and its
            // normal points along −Y.
            Assert.True(arc.Normal.IsAlmostEqualTo(XYZ.BasisY.Negate()));
        }

        [Fact]
        public void GivesTheSharedAndProjectCoordinateTransforms()
        {
            var m = new Model();
            double a = System.Math.PI / 6;
            // The project location sits at (100, 50, 10) with an angle of π/6, that is 30°.
            m.Doc.ActiveProjectLocation = Model.Change(m.Doc, () => new ProjectLocation(m.Doc, new ProjectPosition(100, 50, 10, a)));
            Model.Change(m.Doc, () => new BasePoint(m.Doc, false) { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(5, 5, 0), Max = new XYZ(5, 5, 0) } });

            var shared = ProjectCoordinateSystem.GetTransform(m.Doc, ProjectCoordinateSystem.Type.Shared, false);
            var trueNorth = ProjectCoordinateSystem.GetTransform(m.Doc, ProjectCoordinateSystem.Type.Shared, true);
            var project = ProjectCoordinateSystem.GetTransform(m.Doc, ProjectCoordinateSystem.Type.Project, false);

            // Without true north, (1, 0, 0) only moves by the offset, giving (101, 50, 10).
            Assert.True(shared.OfPoint(XYZ.BasisX).IsAlmostEqualTo(new XYZ(101, 50, 10)));
            // With true north the axis also turns by 30°, giving (100 + cos a, 50 − sin a, 10).
            Assert.True(trueNorth.OfPoint(XYZ.BasisX).IsAlmostEqualTo(new XYZ(100 + System.Math.Cos(a), 50 - System.Math.Sin(a), 10)));
            // The project transform takes the origin to the base point's (5, 5) and to minus the
            // location's elevation of 10.
            Assert.True(project.OfPoint(XYZ.Zero).IsAlmostEqualTo(new XYZ(5, 5, -10)));
        }
    }
}

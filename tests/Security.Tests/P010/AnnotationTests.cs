/*
 * Tests two annotation helpers against a model document. DimensionInstance creates a linear
 * dimension with a dimension type and arrow type of its own, copied from existing ones, and
 * deletes the reference curves when removed. ElementsTemporaryGraphicOverride applies a colour
 * override to elements of a view and clears it on dispose. Both tests work inside one open
 * transaction.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Annotation;
using Welvidor.RevitAPI.Element;
using Xunit;

namespace Security.Tests.P010
{
    public class AnnotationTests
    {
        [Fact]
        public void TemporaryDimensionGetsItsOwnTypeAndRemovesItsTargets()
        {
            // Model supplies the document; elements here are created inside the transaction t.
            var m = new Model();
            var t = new Transaction(m.Doc, "dim");
            t.Start();
            var view = new View(m.Doc, ViewType.FloorPlan);
            // The arrow type is the source that the new arrow type is copied from. The parameters
            // added here are ones the copy may touch.
            var arrow = new ElementType(m.Doc) { Name = "Arrow" };
            arrow.AddParameter((BuiltInParameter)(-1006413), StorageType.Integer);
            arrow.AddParameter((BuiltInParameter)(-1006414), StorageType.Integer);
            arrow.AddParameter(BuiltInParameter.SYMBOL_ARROW_SIZE_PARAM, StorageType.Double);
            // The existing linear dimension type, which points at the arrow type. Its colour of 0
            // must survive the copy.
            var linear = new DimensionType(m.Doc) { Name = "Linear", StyleType = DimensionStyleType.Linear };
            linear.AddParameter(BuiltInParameter.SPOT_SLOPE_SYMBOL, StorageType.ElementId).Set(arrow.Id);
            linear.AddParameter(BuiltInParameter.LINE_COLOR, StorageType.Integer);
            var p1 = m.Doc.Create.NewDetailCurve(view, Line.CreateBound(XYZ.Zero, XYZ.BasisY));
            var p2 = m.Doc.Create.NewDetailCurve(view, Line.CreateBound(XYZ.BasisX, new XYZ(1, 1, 0)));
            var refs = new ReferenceArray();
            refs.Append(new Reference(p1));
            refs.Append(new Reference(p2));

            var dim = new DimensionInstance(m.Doc, XYZ.Zero, XYZ.BasisX);
            // Requests a new dimension type named "Temp" and a new arrow type named "TempArrow".
            Assert.True(dim.CreateLinear(view, refs, DimensionStyleType.Linear, "Temp", "TempArrow"));

            // The new type can be found by style and name and is the one the created dimension
            // uses.
            var type = m.Doc.DimensionType(DimensionStyleType.Linear, "Temp");
            Assert.Same(type, dim.Dimension.DimensionType);
            // The colour is set on the new type only. The source type keeps 0, as the next lines
            // check.
            Assert.Equal(12401408, type.get_Parameter(BuiltInParameter.LINE_COLOR).AsInteger());
            Assert.Equal("TempArrow", m.Doc.GetElement(type.get_Parameter(BuiltInParameter.SPOT_SLOPE_SYMBOL).AsElementId()).Name);
            Assert.Equal(0, linear.get_Parameter(BuiltInParameter.LINE_COLOR).AsInteger());
            // Removal deletes the dimension and the two detail curves it measured, so none of them
            // stays valid.
            dim.Remove();
            Assert.False(dim.Created);
            Assert.False(p1.IsValidObject || p2.IsValidObject);
            t.Commit();
        }

        [Fact]
        public void GraphicOverrideIsRestoredOnDispose()
        {
            var m = new Model();
            var t = new Transaction(m.Doc, "colour");
            t.Start();
            var view = new View(m.Doc, ViewType.FloorPlan);
            var red = new Color(255, 0, 0);
            // Overrides the projection line colour of element A in this view for the length of the
            // using block.
            using (var o = new ElementsTemporaryGraphicOverride(OverrideType.ProjectionLineColor, red, view, m.A))
            {
                Assert.Equal(255, view.GetElementOverrides(m.A.Id).ProjectionLineColor.Red);
                Assert.Equal(new[] { m.A.Id }, o.AppliedElements());
            }
            // After dispose the colour is no longer valid, so the override was cleared rather than
            // left red.
            Assert.False(view.GetElementOverrides(m.A.Id).ProjectionLineColor.IsValid);
            t.Commit();
        }
    }
}

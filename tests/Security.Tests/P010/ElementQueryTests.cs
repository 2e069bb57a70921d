/*
 * Queries elements of the small host model that Model builds: symbols and instances by category
 * and name, an element by its IFC export GUID, instances inside a cylinder, and a tree of
 * instances grouped by their types.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitAPI.Geometry;
using Welvidor.RevitAPI.IFC;
using Xunit;

namespace Security.Tests.P010
{
    public class ElementQueryTests
    {
        [Fact]
        public void FindsSymbolsAndInstancesByCategoryAndName()
        {
            var m = new Model();
            using (var t = new Transaction(m.Doc, "place"))
            {
                t.Start();
                var placed = m.Doc.NewFamilyInstance(XYZ.Zero, m.B, StructuralType.NonStructural);
                t.Commit();

                // The family "Unit" and symbol "B" are found as "unit" and "b", but the same exact
                // names under the duct terminal category give null.
                Assert.Same(m.B, m.Doc.FamilySymbol(BuiltInCategory.OST_MechanicalEquipment, "unit", "b"));
                Assert.Null(m.Doc.FamilySymbol(BuiltInCategory.OST_DuctTerminal, "Unit", "B"));
                Assert.Equal(new[] { placed.Id }, m.Doc.ElementInstances(BuiltInCategory.OST_MechanicalEquipment).Select(e => e.Id));
                Assert.Same(placed, m.Doc.FirstInstanceOfFamily(m.Family));
            }
        }

        // An IFC export names the element by its compressed export id.
        [Fact]
        public void IfcGuidMapFindsTheElementByItsExportedGuid()
        {
            var m = new Model();
            var a = Model.Change(m.Doc, () => new FamilyInstance(m.Doc, m.A));

            // The element's export id is compressed with IfcGuid, and the map finds the element
            // from that compressed string.
            Assert.Same(a, new ElementIfcGuidMap(m.Doc).GetElement(IfcGuid.Compress(ExportUtils.GetExportId(m.Doc, a.Id))));
        }

        [Fact]
        public void SearchCircleKeepsOnlyElementsInsideTheCylinder()
        {
            var m = new Model();
            // Gives a new instance a box 0.1 on each side, starting at the given corner.
            FamilyInstance Boxed(double x, double y, double z)
            {
                var i = new FamilyInstance(m.Doc, m.A);
                i.BoundingBox = new BoundingBoxXYZ { Min = new XYZ(x, y, z), Max = new XYZ(x + 0.1, y + 0.1, z + 0.1) };
                return i;
            }
            var inside = Model.Change(m.Doc, () => Boxed(0.2, 0, 0.5));
            // The corner nearest the axis, (0.85, 0.85), lies about 1.20 from it, beyond the
            // radius of 1.
            Model.Change(m.Doc, () => Boxed(0.85, 0.85, 1));   // within the cylinder's box, outside its circle
            Model.Change(m.Doc, () => Boxed(10, 10, 0));

            // The box at (10, 10) lies outside even the cylinder's box, and only the box at (0.2,
            // 0) is within 1 of the axis.
            var found = m.Doc.ElementInstancesInSearchCircle(new Cylinder(XYZ.Zero, XYZ.BasisZ, 1, 2), BuiltInCategory.OST_MechanicalEquipment);

            // In the next query the axis is at (1.7, 1.7): the box from 0.85 to 0.95 overlaps the
            // cylinder's box from 0.7 to 2.7, but its nearest corner lies about 1.06 from the
            // axis.
            Assert.Equal(new[] { inside }, found);
            // A lone box-check candidate is tested against the cylinder too.
            Assert.Empty(m.Doc.ElementInstancesInSearchCircle(new Cylinder(new XYZ(1.7, 1.7, 0), XYZ.BasisZ, 1, 2), BuiltInCategory.OST_MechanicalEquipment));
        }

        [Fact]
        public void TypeTreeGroupsInstancesUnderTheirTypesWithoutDirectShapes()
        {
            var m = new Model();
            var a = Model.Change(m.Doc, () => new FamilyInstance(m.Doc, m.A));
            var shape = Model.Change(m.Doc, () => DirectShape.CreateElement(m.Doc, new ElementId(BuiltInCategory.OST_MechanicalEquipment)));

            // The tree is built for one category, and the direct shape of that category stays out
            // of TypeInstanceDict.
            var tree = new FamilyTreeManager(m.Doc, BuiltInCategory.OST_MechanicalEquipment);

            Assert.Equal(new[] { a }, tree.InstancesByType<FamilyInstance>(m.A));
            Assert.False(tree.TypeInstanceDict.ContainsKey(shape.Id));
            // A category added after a query is found by the next one.
            Assert.Equal(new[] { m.Family }, tree.Families(m.Doc, BuiltInCategory.OST_MechanicalEquipment));
            // The duct terminal family and its symbol exist before Add is called for their
            // category.
            var grille = Model.Change(m.Doc, () => new Family(m.Doc, "Grille") { FamilyCategory = m.Doc.Settings.Categories[BuiltInCategory.OST_DuctTerminal] });
            Model.Change(m.Doc, () => new FamilySymbol(m.Doc, grille, "G"));
            tree.Add(m.Doc, BuiltInCategory.OST_DuctTerminal);
            Assert.Equal(new[] { grille }, tree.Families(m.Doc, BuiltInCategory.OST_DuctTerminal));
        }
    }
}

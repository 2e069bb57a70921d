using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Welvidor.RevitAPI.Element;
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

                Assert.Same(m.B, m.Doc.FamilySymbol(BuiltInCategory.OST_MechanicalEquipment, "unit", "b"));
                Assert.Null(m.Doc.FamilySymbol(BuiltInCategory.OST_DuctTerminal, "Unit", "B"));
                Assert.Equal(new[] { placed.Id }, m.Doc.ElementInstances(BuiltInCategory.OST_MechanicalEquipment).Select(e => e.Id));
                Assert.Same(placed, m.Doc.FirstInstanceOfFamily(m.Family));
            }
        }
    }
}

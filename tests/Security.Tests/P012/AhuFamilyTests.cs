using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils;
using Welvidor.RevitCommonUtils.Plugins;
using Xunit;

namespace Security.Tests.P012
{
    [Collection("P012")]
    public class AhuFamilyTests
    {
        [Fact]
        public void UnitAndComponentFamiliesAreMadeAndCarryTheirXml()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "P012Templates")).FullName;
            File.WriteAllText(Path.Combine(folder, "Metric Mechanical Equipment.rft"), "template");
            var project = new Document(new Application(), "Project");
            var unit = new CPluginAhu
            {
                id = "U1", name = "AHU 1", width = 1200, height = 900, length = 3000,
                components = new List<CPluginAhuComponent> { new CPluginAhuComponent { id = "C1", name = "Supply fan", width = 600, height = 600, length = 800 } }
            };
            var types = new[] { typeof(CPluginAhuComponent) };
            var xml = CXmlSerializeUtils.SerializeObject(unit, types);

            var symbols = new CPluginAhuCreator(project.Application, project, folder, xml).CreateFamilies();

            Assert.Equal(2, symbols.Count);
            Assert.Equal((int)BuiltInCategory.OST_MechanicalEquipment, symbols[0].Family.FamilyCategory.Id.IntegerValue);
            Assert.Equal("AHU 1", symbols[0].Family.Name);
            Assert.Equal(xml, CPluginAhuCreator.getXmlData(symbols[0].Family));
            var component = CXmlSerializeUtils.DeserializeObject<CPluginAhuComponent>(CPluginAhuCreator.getXmlData(symbols[1].Family), types);
            Assert.Equal("C1", component.id);
        }

        [Fact]
        public void InstanceKeepsItsRelatedUnitAndComponents()
        {
            var m = new Document(new Application(), "Project");
            var t = new Transaction(m, "ids");
            t.Start();
            var family = new Family(m, "AHU") { FamilyCategory = m.Settings.Categories[BuiltInCategory.OST_MechanicalEquipment] };
            var symbol = new FamilySymbol(m, family, "A");
            var a = new FamilyInstance(m, symbol);
            var b = new FamilyInstance(m, symbol);
            ElementId related = null;
            var children = new List<ElementId>();
            CPluginAhuCreator.getRelatedInstanceIds(a, ref related, ref children);
            Assert.Null(related);
            Assert.Empty(children);
            CPluginAhuCreator.setRelatedAhuId(a, b.Id);
            CPluginAhuCreator.setComponentIds(a, new List<ElementId> { b.Id, symbol.Id });
            t.Commit();

            CPluginAhuCreator.getRelatedInstanceIds(a, ref related, ref children);
            Assert.Equal(b.Id, related);
            Assert.Equal(new[] { b.Id, symbol.Id }, children);
        }
    }
}

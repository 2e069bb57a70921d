/*
 * Checks that a unit serialized to XML, with its properties, components and duct connections, is
 * turned into Revit families by CPluginAhuCreator. It also checks that the related-id helpers
 * store links on an instance. The first test serializes the unit and creates the families twice in
 * one project. It then places the unit family to inspect its parameters and connectors. The second
 * test writes the ids on an instance inside a transaction and reads them back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Welvidor.RevitCommonUtils;
using Welvidor.RevitCommonUtils.Plugins;
using Xunit;

namespace Security.Tests.P012
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these tests, which write fixed temp
    /// folders and register the shared parameter file, never run in parallel with each other.
    /// </summary>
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
                properties = new CAhuProperties { new CAhuProperty("SFP", "Specific fan power", "1.6", "kW/(m3/s)") { visibility = true }, new CAhuProperty("Hidden", "Hidden", "1", "") },
                components = new List<CPluginAhuComponent> { new CPluginAhuComponent { id = "C1", name = "Supply fan", width = 600, height = 600, length = 800 } },
                // A round supply connection on the casing's far end, a rectangular extract one on its near end.
                connections = new List<CAhuConnection> { Connection("221", 3000, 1, 315, 0), Connection("241", 0, -1, 500, 300) }
            };
            // The component type is passed when serializing, and the same array is used to read a
            // component back below.
            var types = new[] { typeof(CPluginAhuComponent) };
            var xml = CXmlSerializeUtils.SerializeObject(unit, types);

            var symbols = new CPluginAhuCreator(project.Application, project, folder, xml).CreateFamilies();
            // A second run on the same project keeps the first families, and the new unit family
            // gets the suffix " (2)", giving "AHU 1 (2)".
            var again = new CPluginAhuCreator(project.Application, project, folder, xml).CreateFamilies();

            // There is one symbol for the unit, first, and one for each component, here a single
            // one.
            Assert.Equal(2, symbols.Count);
            Assert.Equal((int)BuiltInCategory.OST_MechanicalEquipment, symbols[0].Family.FamilyCategory.Id.IntegerValue);
            Assert.Equal("AHU 1", symbols[0].Family.Name);
            Assert.Equal("AHU 1 (2)", again[0].Family.Name);
            // The whole unit XML is stored on the unit family and read back unchanged; the
            // component family holds the XML of its component.
            Assert.Equal(xml, CPluginAhuCreator.getXmlData(symbols[0].Family));
            var component = CXmlSerializeUtils.DeserializeObject<CPluginAhuComponent>(CPluginAhuCreator.getXmlData(symbols[1].Family), types);
            Assert.Equal("C1", component.id);
            // Each connector sits where its connection is, on the end of the casing (3000 x 1200 x 900) that
            // it points out of, of the connection's size.
            var t = new Transaction(project, "Place");
            t.Start();
            symbols[0].Activate();
            var instance = project.Create.NewFamilyInstance(XYZ.Zero, symbols[0], StructuralType.NonStructural);
            var connectors = instance.MEPModel.ConnectorManager.Connectors.Cast<Connector>().ToList();
            t.Commit();
            // It carries the parameters the plug-in writes on it by name.
            Assert.Equal(ParameterType.HVACPressure, instance.LookupParameter("Pressure rise, supply").Definition.ParameterType);
            Assert.Equal(ParameterType.Text, instance.LookupParameter("Specific fan power").Definition.ParameterType);
            // A property whose visibility is not set gets no parameter, unlike "Specific fan
            // power", which is stored as text.
            Assert.Null(instance.LookupParameter("Hidden"));
            // Connection properties become parameters named by the kind of connection and the
            // property's description, such as "Supply air Airflow" from "Airflow".
            Assert.Equal(ParameterType.HVACAirflow, instance.LookupParameter("Supply air Airflow").Definition.ParameterType);
            Assert.Equal(ParameterType.HVACPressure, instance.LookupParameter("Extract air Pressure drop").Definition.ParameterType);
            // The first connection is at x 3000 mm, on the far end; y 600 and z 450 are half the
            // 1200 width and the 900 height, and dividing by 304.8 gives feet. Direction (1, 0, 0)
            // gives BasisZ along +X, and the radius is half the 315 mm diameter.
            Assert.True(connectors[0].Origin.IsAlmostEqualTo(new XYZ(3000, 600, 450) / 304.8) && connectors[0].CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisX));
            Assert.Equal(315 / 2.0 / 304.8, connectors[0].Radius, 9);
            Assert.Equal(FlowDirectionType.Out, connectors[0].Direction);
            // The second connection points along -X from the near end and keeps its dimensions as
            // a width of 500 mm and a height of 300 mm.
            Assert.True(connectors[1].Origin.IsAlmostEqualTo(new XYZ(0, 600, 450) / 304.8) && connectors[1].CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisX));
            Assert.Equal(new[] { 500 / 304.8, 300 / 304.8 }, new[] { connectors[1].Width, connectors[1].Height });
        }

        /// <summary>
        /// Builds a duct connection centred on the 1200 x 900 end face at x, pointing along x by
        /// dx, with the two given dimensions and fixed properties of 400 l/s airflow and 50 Pa
        /// pressure drop.
        /// </summary>
        private static CAhuConnection Connection(string code, double x, double dx, double dimension1, double dimension2)
        {
            return new CAhuConnection
            {
                connectionId = code, connectionType = "duct", dimension1 = dimension1, dimension2 = dimension2,
                properties = new CAhuProperties { new CAhuProperty("Qv_ls", "Airflow", "400", "l/s"), new CAhuProperty("Dp_Pa", "Pressure drop", "50", "Pa") },
                position = new CPoint3D(x, 600, 450), direction = new CPoint3D(dx, 0, 0)
            };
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
            // Before anything is set, reading leaves related null and children empty.
            CPluginAhuCreator.getRelatedInstanceIds(a, ref related, ref children);
            Assert.Null(related);
            Assert.Empty(children);
            CPluginAhuCreator.setRelatedAhuId(a, b.Id);
            // The component ids keep their given order, and any element id is stored, here a
            // symbol's.
            CPluginAhuCreator.setComponentIds(a, new List<ElementId> { b.Id, symbol.Id });
            t.Commit();

            CPluginAhuCreator.getRelatedInstanceIds(a, ref related, ref children);
            Assert.Equal(b.Id, related);
            Assert.Equal(new[] { b.Id, symbol.Id }, children);
        }
    }
}

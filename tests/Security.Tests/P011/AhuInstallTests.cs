/*
 * Takes an air handling unit through its install life cycle in a host model. A first unit takes
 * the place of a placeholder instance, a second unit then replaces the first at the same point,
 * and that unit is finally removed. Each installed unit is checked for its supply connector in the
 * supply system and its open extract connector plugged. Its model parameter must name the family,
 * and its documents map in extensible storage must hold the manual.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using BelviLix.Plugins;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.AHU;
using Xunit;
using EWA = BelviLix.Plugins.MagiDefines.EWA_SystemType;

namespace Security.Tests.P011
{
    public class AhuInstallTests
    {
        // The units hold CustomerData (WPF colours).
        [P005Models.WpfFact]
        public void UnitIsPlacedJoinedAndPluggedThenReplacedAndRemoved()
        {
            var h = new Host();
            string templates = InstallationInfo.GetInstance().GetInstallationDirectory() + @"\FamilyTemplates";
            // The install is given a mechanical equipment template by that file name in the
            // installation's FamilyTemplates folder.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(templates).FullName, "Metric Mechanical Equipment.rft"), "template");
            // A cap fitting type is made available in the model before the open extract connector
            // is plugged.
            h.Symbol(BuiltInCategory.OST_DuctFitting, (int)PartType.Cap);
            var supply = h.Air(DuctSystemType.SupplyAir, "SA");
            supply.TypeId = h.Change(() => new MechanicalSystemType(h.Doc) { SystemClassification = MEPSystemClassification.SupplyAir }).Id;
            var placeholder = h.Instance(h.Symbol(BuiltInCategory.OST_MechanicalEquipment), Host.Mm(5000));
            var ahu = Unit(h, "AHU 1", supply);
            // Placing a new unit needs the user's clicks (Windows messages); a unit put in place of another does not.
            new BelviLixAhu { Instance = placeholder }.Replace(ahu);

            Assert.True(ahu.Install());

            FamilyInstance first = ahu.Instance;
            // The placeholder is deleted once the unit stands in its place.
            Assert.Null(h.Doc.GetElement(placeholder.Id));
            AssertJoinedAndPlugged(first, supply);
            Assert.Equal("AHU 1", first.Symbol.Family.Name);
            // PressureRiseSupply = 250, set in Unit, must come back as 250 Pa on the placed
            // instance, with written true.
            Assert.Equal(250, first.GetNamedParameter("Pressure rise, supply", out bool written, Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId.Pascals), 6);
            Assert.True(written);

            var newAhu = Unit(h, "AHU 2", supply);
            ahu.Replace(newAhu);
            Assert.True(newAhu.Install());

            // The first unit's instance is deleted when the second one is installed in its place.
            Assert.Null(h.Doc.GetElement(first.Id));
            AssertJoinedAndPlugged(newAhu.Instance, supply);
            // The replacement keeps the point at 5000 mm that the first unit took from the
            // placeholder.
            Assert.True(((LocationPoint)newAhu.Instance.Location).Point.IsAlmostEqualTo(Host.Mm(5000)));

            newAhu.Remove();
            Assert.Null(h.Doc.GetElement(newAhu.Instance.Id));
        }

        // A supply connection in the system and an open extract connection.
        private static BelviLixAhu Unit(Host h, string name, MechanicalSystem supply)
        {
            var ahu = new BelviLixAhu { Name = name, CustomerData = new CustomerData { Customer = "Acme", ApplicationName = "AHU" }, Length = 1000, Width = 600, Height = 600, PressureRiseSupply = 250 };
            ahu.AddRevitCommandData(h.UiDoc, h.App);
            // The supply connection at x 1000 mm is tied to the system by its unique id. The
            // extract connection at x 0 is marked not connected, and after install it is the one
            // found plugged.
            AhuTests.Connection(ahu, EWA.ESTYPE_SUPPLYAIR, 1000).SystemID = supply.UniqueId;
            AhuTests.Connection(ahu, EWA.ESTYPE_EXTRACTAIR, 0).ConnectionStatus = false;
            // After install this entry is read as "pdf|<family name>.pdf" under the key Manual in
            // the storage map.
            ahu.Documents.Add(new DocumentProperty { Type = "pdf", Description = "Manual", Content = name + ".pdf" });
            return ahu;
        }

        private static void AssertJoinedAndPlugged(FamilyInstance unit, MechanicalSystem supply)
        {
            // Connectors are read in manager order: the first is taken as the supply one and the
            // second as the extract one.
            Connector[] connectors = unit.MEPModel.ConnectorManager.Connectors.Cast<Connector>().ToArray();
            Assert.Same(supply, connectors[0].MEPSystem);
            Assert.Null(connectors[1].MEPSystem);
            Assert.False(new Plug().IsPlugged(connectors[0]));
            Assert.True(new Plug().IsPlugged(connectors[1]));
            Assert.Equal(unit.Symbol.Family.Name, unit.Symbol.get_Parameter(BuiltInParameter.ALL_MODEL_MODEL).AsString());
            // Single() requires the instance to carry entities of exactly one schema.
            var storage = unit.GetEntity(Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(unit.GetEntitySchemaGuids().Single()));
            Assert.Equal("pdf|" + unit.Symbol.Family.Name + ".pdf", storage.Get<IDictionary<string, string>>("documents")["Manual"]);
        }
    }
}

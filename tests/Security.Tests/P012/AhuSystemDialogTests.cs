/*
 * Checks that choosing a supply system in the unit's system dialog makes the unit that system's
 * base equipment. The test builds a supply-air system with one terminal, plus a mechanical
 * equipment element whose single connector is in no system. It reads the systems through
 * CAhuSystems and drives the dialog's private combo boxes and OK handler by reflection. Finally it
 * applies the choice with setSystems.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests.P012
{
    [Collection("P012")]
    public class AhuSystemDialogTests
    {
        /// <summary>
        /// Creates a family, a symbol and an instance of the given category with one HVAC end
        /// connector of duct type supply air, carrying the given direction, description and system;
        /// a null system leaves it unconnected.
        /// </summary>
        private static FamilyInstance device(Document doc, BuiltInCategory category, FlowDirectionType direction, string description, MechanicalSystem system)
        {
            var family = new Family(doc, category.ToString()) { FamilyCategory = doc.Settings.Categories[category] };
            var instance = new FamilyInstance(doc, new FamilySymbol(doc, family, "T"));
            instance.MEPModel = new MEPModel();
            instance.MEPModel.ConnectorManager.Connectors.Insert(new Connector(instance, 1, Domain.DomainHvac, ConnectorType.End, Transform.Identity)
            {
                DuctSystemType = DuctSystemType.SupplyAir, Direction = direction, Description = description, MEPSystem = system
            });
            return instance;
        }

        [Fact]
        public void SupplySystemPickedInTheDialogGetsTheUnitAsBaseEquipment()
        {
            ParameterTests.InstallSharedParameterFile();
            var doc = new Document(new Application(), "Project");
            var type = P010.Model.Change(doc, () => new MechanicalSystemType(doc) { SystemClassification = MEPSystemClassification.SupplyAir });
            var system = P010.Model.Change(doc, () => new MechanicalSystem(doc) { Name = "SA 1", SystemType = DuctSystemType.SupplyAir, TypeId = type.Id });
            P010.Model.Change(doc, () => device(doc, BuiltInCategory.OST_DuctTerminal, FlowDirectionType.In, null, system));
            // The unit's only connector points out and belongs to no system.
            var ahu = P010.Model.Change(doc, () => device(doc, BuiltInCategory.OST_MechanicalEquipment, FlowDirectionType.Out, "SA;250;0;51", null));
            var systems = new CAhuSystems(doc, new List<Element> { ahu });
            systems.readSystems();

            using (var dialog = new CAhuSystemDialog("AHU systems", null))
            {
                dialog.init(systems);
                // The combo boxes are private fields, so they are read by reflection under their
                // field names; renaming the fields breaks this test.
                var supply = (ComboBox)typeof(CAhuSystemDialog).GetField("m_comboSupply", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                var outdoor = (ComboBox)typeof(CAhuSystemDialog).GetField("m_comboOutdoor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                // The supply list offers the project's supply system and "Undefined", which is
                // selected at the start; the outdoor list is disabled.
                Assert.Equal(new[] { "SA 1", "Undefined" }, supply.Items.Cast<string>().OrderBy(s => s));
                Assert.False(outdoor.Enabled);
                Assert.Equal("Undefined", supply.SelectedItem);
                supply.SelectedItem = "SA 1";
                // The OK handler is invoked directly with null sender and arguments in place of a
                // button click, and it sets DialogResult to OK.
                typeof(CAhuSystemDialog).GetMethod("buttonOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, null });
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
            Assert.Same(system, systems.selectedSupplySystem);
            // setSystems returns true and makes the unit's connector the chosen system's base
            // equipment connector.
            Assert.True(systems.setSystems(systems));
            Assert.Same(ahu, system.BaseEquipmentConnector.Owner);
        }
    }
}

/*
 * Tests how devices and air handling units take their data from picked ducts and bends, and how a
 * device built from a product database takes the place of a picked bend. Sizes come from the
 * picked duct or from the bend's connectors. A round duct gives its diameter and flow, and a bend
 * gives its width and height, or its diameter when round, and becomes the element to replace. A
 * unit takes supply and extract airflows and system ids from two picked ducts. The last test
 * builds a bend silencer from a catalogue database and checks that it replaces the bend with both
 * ducts joined to it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using BelviLix.Plugins;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.QPD;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Models.Device;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.AHU;
using BelviLix.Plugins.Revit.Device;

using Xunit;
using Welvidor.RevitCommonUtils;
using EWA = BelviLix.Plugins.MagiDefines.EWA_SystemType;
using S = Welvidor.RevitCommonUtils.CSharedParamId;

namespace Security.Tests.P011
{
    public class DuctDataTests
    {
        /// <summary>
        /// A subclass with only a name given, so the test has an application on which to run the
        /// base class's insert command.
        /// </summary>
        private class CustomerDeviceApplication : RevitDevicePluginApplication
        {
            public CustomerDeviceApplication() : base("Device", null)
            {
            }
        }

        [P005Models.WpfFact]
        public void DeviceInsertTakesSizeAndFlowFromThePickedDuct()
        {
            var h = new Host();
            // Duct(…, 400, 250) is read as 400 L/s of airflow and a 250 mm diameter.
            var duct = h.Duct(h.Air(DuctSystemType.SupplyAir, "SA"), 400, 250);
            h.UiDoc.Selection.PickClicks.Enqueue(duct.Id);
            var app = new CustomerDeviceApplication();
            // The application takes the host's command data before its insert command runs.
            app.InitCommand(h.Command);
            bool validate = true;

            DeviceProject project = app.CommandInsertDevice(ref validate, new CustomerData { ApplicationName = "Devices" });

            ModelProperties properties = project.Devices.Single().Properties;
            Assert.False(validate);
            Assert.Equal((int)DeviceShape.Round, properties.GetPropertyValue<int>("Shape_ID"));
            Assert.Equal(250, properties.GetPropertyValue<double>("Diameter_mm"));
            Assert.Equal(400, properties.GetPropertyValue<double>("AirFlow_ls"));
        }

        [P005Models.WpfFact]
        public void BendGivesRectangularSizeAndIsToBeReplaced()
        {
            var h = new Host();
            var system = h.Air(DuctSystemType.SupplyAir, "SA");
            var bend = h.Instance(h.Symbol(BuiltInCategory.OST_DuctFitting, (int)PartType.Elbow), XYZ.Zero);
            foreach (var at in new[] { XYZ.BasisX, XYZ.BasisY })
            {
                var c = h.Add(bend.MEPModel.ConnectorManager, bend, Domain.DomainHvac, at, system);
                // Each connector is 500 × 300 mm, set in feet as the internal unit; the device
                // reads both back in millimetres.
                c.Shape = ConnectorProfileType.Rectangular;
                c.Width = 500 / 304.8;
                c.Height = 300 / 304.8;
            }
            h.UiDoc.Selection.PickClicks.Enqueue(bend.Id);
            var device = new PluginDevice();

            BelviLixMgr.GetDataFromDuctOrBend(h.UiDoc, "Pick", device, new CustomerData(), false);

            Assert.Equal((int)DeviceShape.RectangularBend, device.Properties.GetPropertyValue<int>("Shape_ID"));
            Assert.Equal(500, device.Properties.GetPropertyValue<double>("Width_mm"));
            Assert.Equal(300, device.Properties.GetPropertyValue<double>("Height_mm"));
            // The picked bend is kept as the element the device will replace.
            Assert.Same(bend, device.ReplacableElement);

            // A round bend gives its diameter, not a width.
            var round = h.Instance(h.Symbol(BuiltInCategory.OST_DuctFitting, (int)PartType.Elbow), XYZ.Zero);
            foreach (var at in new[] { XYZ.BasisX, XYZ.BasisY })
            {
                var c = h.Add(round.MEPModel.ConnectorManager, round, Domain.DomainHvac, at, system);
                c.Shape = ConnectorProfileType.Round;
                // A radius of 125 mm gives a diameter of 250, while the width stays 0.
                c.Radius = 125 / 304.8;
            }
            h.UiDoc.Selection.PickClicks.Enqueue(round.Id);
            device = new PluginDevice();

            BelviLixMgr.GetDataFromDuctOrBend(h.UiDoc, "Pick", device, new CustomerData(), false);

            Assert.Equal(new[] { 250d, 0 }, new[] { device.Properties.GetPropertyValue<double>("Diameter_mm"), device.Properties.GetPropertyValue<double>("Width_mm") });
        }

        [P005Models.WpfFact]
        public void AhuTakesAirflowsAndSystemsFromThePickedDucts()
        {
            var h = new Host();
            var supply = h.Air(DuctSystemType.SupplyAir, "SA");
            var extract = h.Air(DuctSystemType.ReturnAir, "EA");
            // Picks are answered in queue order: the supply duct first, then the extract duct.
            h.UiDoc.Selection.PickClicks.Enqueue(h.Duct(supply, 500, 315).Id);
            h.UiDoc.Selection.PickClicks.Enqueue(h.Duct(extract, 450, 315).Id);
            var ahu = new BelviLixAhu();

            // Airflows go to AirFlowSupply_ls and AirFlowExtract_ls, and each duct's system id
            // goes to a connection of the matching type. The unit had no connections before the
            // call.
            BelviLixMgr.GetAirFlowsAndPressureDrops(h.UiDoc, "Pick the ducts", ahu, false);

            Assert.Equal(500, ahu.Properties.GetPropertyValue<double>("AirFlowSupply_ls"), 6);
            Assert.Equal(450, ahu.Properties.GetPropertyValue<double>("AirFlowExtract_ls"), 6);
            Assert.Equal(supply.UniqueId, ahu.Connections.Single(c => c.GetSystemTypeEWA() == EWA.ESTYPE_SUPPLYAIR).SystemID);
            Assert.Equal(extract.UniqueId, ahu.Connections.Single(c => c.GetSystemTypeEWA() == EWA.ESTYPE_EXTRACTAIR).SystemID);
        }

        // A customer's device installs itself in the host as the plug-in's devices do.
        private class CustomerDevice : BelviLixDevice
        {
            /// <summary>
            /// Exposes the base class's install so the test can call it with an XML string.
            /// </summary>
            public bool InstallXml(string xml) => InstallToPureRevit(xml);
        }

        // The bend picked for the device is swapped for the bend silencer made from its product data: the ducts join the silencer.
        [P005Models.WpfFact]
        public void PickedBendIsSwappedForTheBendSilencerTheDuctsJoin()
        {
            var h = new Host();
            var system = h.Air(DuctSystemType.SupplyAir, "SA");
            // The device reads its dictionary from the installation directory and its database
            // from the application's temp path for "Silencers". Both files are copied there from
            // the folder of the assembly holding QPDManager.
            string dir = InstallationInfo.GetInstance().GetInstallationDirectory(), qpdDir = Path.GetDirectoryName(typeof(QPDManager).Assembly.Location);
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "FamilyTemplates")).FullName, "Metric Duct Accessory.rft"), "template");
            // The copy is skipped when both folders are the same, as File.Copy onto the same path
            // throws even with overwrite.
            if (dir != qpdDir) File.Copy(Path.Combine(qpdDir, "MagiQPD.ddq"), Path.Combine(dir, "MagiQPD.ddq"), true);
            File.Copy(Path.Combine(qpdDir, "Databases", "Catalogue.qpd"), Utils.GetApplicationTempPath("Silencers") + "/BS.qpd", true);
            P012.ParameterTests.InstallSharedParameterFile();
            // Binds the device's shared parameters to duct accessories in one transaction before
            // the silencer is built.
            using (var t = new Transaction(h.Doc, "Device parameters"))
            {
                t.Start();
                // The device parameters, bound to the category in the project.
                foreach (var id in new[] { S.AirFlowId, S.MDTPowerContributedHeatingId, S.MDTPowerContributedCoolingId, S.MDTVentilationOverAirflowId, S.MDTVentilationFreeAreaId,
                    S.MDTAvailableFanStaticPressureId, S.MDTDamperPrimarySideBottomUpdateId, S.MDTDamperPrimarySideTopBottomId, S.MDTDamperSecondarySideBottomUpdateId })
                    CParamDefs.instance(h.App).definition(id).bindToCategories(h.Doc, new List<BuiltInCategory> { BuiltInCategory.OST_DuctAccessory });
                t.Commit();
            }
            var bend = h.Instance(h.Symbol(BuiltInCategory.OST_DuctFitting, (int)PartType.Elbow), XYZ.Zero);
            var ducts = new List<Duct>();
            // Two ducts meet the bend: one ends at -300 mm on x facing +x, the other at 300 mm on
            // y facing -y. The bend's connector at each point faces the opposite way.
            foreach (var (at, dir2) in new[] { (Host.Mm(-300), XYZ.BasisX), (Host.Mm(0, 300), -XYZ.BasisY) })
            {
                var duct = h.Duct(system, 200, 250);
                Connector end = duct.ConnectorManager.Connectors.Cast<Connector>().Single(), b = h.Add(bend.MEPModel.ConnectorManager, bend, Domain.DomainHvac, at, system);
                end.CoordinateSystem = Transform.CreateTranslation(at);
                end.CoordinateSystem.BasisZ = dir2;
                b.CoordinateSystem.BasisZ = -dir2;
                // Both ends are round with a 125 mm radius, matching the 250 mm duct.
                b.Radius = end.Radius = 125 / 304.8;
                h.Change(() => b.ConnectTo(end));
                ducts.Add(duct);
            }
            // DatabaseFileName and DictionaryFileName match the files copied above, and
            // ApplicationName "Silencers" matches the temp folder the database went to.
            var device = new CustomerDevice { ID = "BS1", Name = "BS1", ClassName = "dSilencerType", DatabaseFileName = "/BS.qpd", DictionaryFileName = "MagiQPD.ddq", CustomerData = new CustomerData { Customer = "Acme", ApplicationName = "Silencers" } };
            device.AddRevitCommandData(h.UiDoc, h.App);
            h.UiDoc.Selection.PickClicks.Enqueue(bend.Id);
            // Reads the bend's size and marks the bend for replacement before install.
            BelviLixMgr.GetDataFromDuctOrBend(h.UiDoc, "Pick", device, device.CustomerData, false);
            // A further pick is queued for the install and is answered with the first duct.
            h.UiDoc.Selection.PickClicks.Enqueue(ducts[0].Id);

            // Installs from XML of a device named BS1, serialized with the device's known types.
            Assert.True(device.InstallXml(XmlSerializeUtils.SerializeObject<BelviLixDevice>(new BelviLixDevice { Name = "BS1" }, BelviLixDevice.GetKnownTypes().ToArray())));

            // The bend is deleted, and the only instance left is the silencer, whose family is
            // named BS1.
            Assert.Null(h.Doc.GetElement(bend.Id));
            var silencer = new FilteredElementCollector(h.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
            Assert.Equal("BS1", silencer.Symbol.Family.Name);
            // The single connector of each duct must count the silencer among the connectors it is
            // joined to.
            Assert.All(ducts, d => Assert.Contains(d.ConnectorManager.Connectors.Cast<Connector>().Single().AllRefs.Cast<Connector>(), c => c.Owner == silencer));
        }
    }
}

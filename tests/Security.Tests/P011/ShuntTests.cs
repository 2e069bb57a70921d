using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Application.Shunt;
using BelviLix.Plugins.McRevClient;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Shunt;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.Shunt;
using Welvidor.RevitCommonUtils;
using Xunit;
using S = Welvidor.RevitCommonUtils.CSharedParamId;
using ShuntUnit = BelviLix.Plugins.Models.Shunt.Shunt;

namespace Security.Tests.P011
{
    public class ShuntTests
    {
        /// <summary>
        /// A concrete subclass of ShuntRevitApplication, built with "Shunts" and null.
        /// </summary>
        private class CustomerShunts : ShuntRevitApplication
        {
            public CustomerShunts() : base("Shunts", null) { }
        }

        // The add-in reads its customer's data (CustomerData, which holds WPF colours).
        [P005Models.WpfFact]
        public void ShuntIsInsertedReadBackUpdatedAndReplaced()
        {
            var h = new Host();
            P012.ParameterTests.InstallSharedParameterFile();
            // All eight parameters are bound to mechanical equipment in one transaction, so the
            // placed unit can be read and written through them.
            using (var t = new Transaction(h.Doc, "Shunt parameters"))
            {
                t.Start();
                // The shunt parameters, bound to the category in the project (the family made here carries none yet).
                foreach (var id in new[] { S.HvacMeasuredFlowA, S.HvacMeasuredFlowB, S.HvacMeasuredPressureDropA, S.HvacMeasuredPressureDropB, S.HvacControlValveKv, S.HvacAdjustableValveKvMinPressureDrop, S.HvacAdjustableValveKvMaxPressureDrop, S.HvacTemperatureDifferenceSetpoint })
                    CParamDefs.instance(h.App).definition(id).bindToCategories(h.Doc, new List<BuiltInCategory> { BuiltInCategory.OST_MechanicalEquipment });
                t.Commit();
            }
            // The template folder is created beside the assembly that holds ShuntRevitService.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(typeof(ShuntRevitService).Assembly.Location), "FamilyTemplates")).FullName, "Metric Mechanical Equipment.rft"), "template");
            // The ids of the two hydronic pipe systems, as strings, become the circuits' system
            // ids below.
            string supply = h.Pipe(PipeSystemType.SupplyHydronic, "HW supply", 80).Id.ToString();
            string ret = h.Pipe(PipeSystemType.ReturnHydronic, "HW return", 60).Id.ToString();
            var app = new CustomerShunts { CustomerData = CustomerData.CreateCustomerData("Acme", "Acme shunts") };
            app.OnStartup(new UIControlledApplication(new ControlledApplication(h.App)));
            app.InitCommand(h.Command);
            // The service is taken from a static of ShuntApplication after OnStartup and
            // InitCommand have run.
            var service = (ShuntRevitService)ShuntApplication.ShuntService;
            var shunt = new ShuntUnit
            {
                ProductID = "SH1", ProductCode = "SH-20", Manufacturer = "Maker", DescriptionGBR = "Shunt", DescriptionSWE = "Shunt", MarketArea = "ALL",
                ProductURL = "", SizingMode = 1, GeometryModelID = "qm_ts", QModelParams = "D=20;", CValve = new ControlValve { Type = 1, Position = 1, KV = 2.5 },
                PrimCircuit = new PrimaryCircuit { SystemId1 = supply, SystemId2 = ret, Flow_ls = 0.2, DrivingPressure_Pa = 12000 },
                SecCircuit = new SecondaryCircuit { SystemId1 = supply, SystemId2 = ret, Flow_ls = 0.3, PressureDrop_pa = 8000 }
            };
            // ApiAccessGranted is static, so its value is kept here and put back in the finally
            // block, whatever the asserts do.
            bool granted = McRevApiClient.ApiAccessGranted;
            McRevApiClient.ApiAccessGranted = true;
            try
            {
                h.Doc.ActiveView.GenLevel = h.Level;
                // A unit whose primary supply system is not in the project fails to insert, and says so.
                shunt.PrimCircuit.SystemId1 = "-1";
                // Each insert attempt takes one queued placement click at XYZ.BasisX, and the
                // failed attempt leaves no family instance behind.
                h.UiDoc.PlacementClicks.Enqueue(XYZ.BasisX);
                Assert.False(service.InsertShunt(shunt));
                Assert.Empty(new FilteredElementCollector(h.Doc).OfClass(typeof(FamilyInstance)));
                shunt.PrimCircuit.SystemId1 = supply;
                h.UiDoc.PlacementClicks.Enqueue(XYZ.BasisX);
                Assert.True(service.InsertShunt(shunt));
                // Only one family instance exists, so Single finds the unit that was just placed.
                var placed = new FilteredElementCollector(h.Doc).OfClass(typeof(FamilyInstance)).Single();
                // A temperature difference of 20 K, which the user sets on the unit.
                P010.Model.Change(h.Doc, () => placed.LookupParameter("HvacTemperatureDifferenceSetpoint").Set(20.0));
                h.UiDoc.Selection.PickClicks.Enqueue(placed.Id);
                ShuntUnit read = service.ShuntSelection("Select shunt");
                // When read back, the unit carries the instance's UniqueId as its Handle, and the
                // setpoint of 20 comes back as the secondary return temperature "20".
                Assert.Equal(placed.UniqueId, read.Handle);
                Assert.Equal("20", read.SecCircuit.TempReturn);
                Assert.Equal(new[] { 0.2, 0.3, 8000 }, new[] { read.PrimCircuit.Flow_ls, read.SecCircuit.Flow_ls, read.SecCircuit.PressureDrop_pa });
                Assert.Equal(2.5, read.CValve.KV);
                // The update keeps the secondary circuit that was read and changes the primary
                // flow to 0.4 and the valve's KV to 4, and a second pick shows both.
                var updated = new ShuntUnit { PrimCircuit = new PrimaryCircuit { Flow_ls = 0.4, DrivingPressure_Pa = 9000 }, CValve = new ControlValve { Type = 1, KV = 4 }, SecCircuit = read.SecCircuit };
                Assert.True(service.UpdateShuntUnit(read, updated));
                h.UiDoc.Selection.PickClicks.Enqueue(placed.Id);
                read = service.ShuntSelection("Select shunt");
                Assert.Equal(new[] { 0.4, 4 }, new[] { read.PrimCircuit.Flow_ls, read.CValve.KV });
                // A unit that cannot be updated in place is replaced by a new one where it stood.
                shunt.PrimCircuit.Flow_ls = 0.5;
                Assert.True(service.ReplaceShuntUnit(read, shunt));
                // After the replace only one family instance remains: it has a new id, stands at
                // the old point XYZ.BasisX and carries the primary flow of 0.5 set on the shunt
                // just before.
                var replacing = new FilteredElementCollector(h.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
                Assert.NotEqual(placed.Id, replacing.Id);
                Assert.True(((LocationPoint)replacing.Location).Point.IsAlmostEqualTo(XYZ.BasisX));
                Assert.Equal(0.5, replacing.GetPrimaryFlow(out _), 6);
            }
            finally
            {
                McRevApiClient.ApiAccessGranted = granted;
            }
        }
    }
}

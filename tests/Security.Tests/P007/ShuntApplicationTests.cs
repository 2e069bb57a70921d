/*
 * Runs the shunt application's recalculate command and then its copy command against a fake
 * drawing service. The fake can insert and replace shunts but refuses every in-place update. The
 * test checks that recalculation works on a copy of the placed shunt and writes it back by
 * replacement. It also checks that both commands queue plugin statistics entries. The service is a
 * static property of ShuntApplication, so the fake must be installed before the commands run.
 */
using System.Collections.Generic;
using BelviLix.Plugins;
using BelviLix.Plugins.Application.Shunt;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Shunt;
using Security.Tests.P005Models;
using Xunit;
using ShuntUnit = BelviLix.Plugins.Models.Shunt.Shunt;

namespace Security.Tests.P007
{
    public class ShuntApplicationTests
    {
        /// <summary>A drawing whose placed shunts cannot be updated in place.</summary>
        private class Drawing : ShuntService
        {
            /// <summary>
            /// Placed holds what the selection calls return. Replaced records every shunt handed to
            /// ReplaceShuntUnit.
            /// </summary>
            public List<ShuntUnit> Placed = new List<ShuntUnit>(), Replaced = new List<ShuntUnit>();
            public override bool InsertShunt(ShuntUnit shunt) { return true; }
            /// <summary>
            /// Returning false forces the application onto the replace path.
            /// </summary>
            public override bool UpdateShuntUnit(ShuntUnit belviLixShunt, ShuntUnit updatedShunt) { return false; }
            public override bool ReplaceShuntUnit(ShuntUnit belviLixShunt, ShuntUnit updatedShunt) { Replaced.Add(updatedShunt); return true; }
            /// <summary>
            /// Sets a supply temperature of 60 so the test can tell the recalculated copy from the
            /// placed shunt, which has 55.
            /// </summary>
            public override void UpdateShuntData(ref ShuntUnit shunt, List<BelviLixProjectSystem> supplySystems, List<BelviLixProjectSystem> returnSystems) { shunt.PrimCircuit.TempSupply = "60"; }
            /// <summary>
            /// Copies whatever pressure it receives into the shunt, making that value visible to
            /// the test.
            /// </summary>
            public override void UpdateShuntPressureReq(ref ShuntUnit shunt, double? primaryPressure) { shunt.PrimCircuit.DrivingPressure_Pa = primaryPressure.Value; }
            public override PrimaryCircuit ReadPrimaryCircuitDataFromSystem(List<BelviLixProjectSystem> supplySystems, List<BelviLixProjectSystem> returnSystems, List<string> systemIds) { return null; }
            public override SecondaryCircuit ReadSecCircuitPipeData(List<BelviLixProjectSystem> supplySystems, List<BelviLixProjectSystem> returnSystems) { return null; }
            /// <summary>
            /// This fixed 18000 is the primary pressure the test later finds on the replaced shunt.
            /// </summary>
            public override double? ReadPrimCircuitPipeData(List<BelviLixProjectSystem> systems) { return 18000; }
            public override ShuntUnit ShuntSelection(string prompt) { return Placed[0]; }
            public override List<ShuntUnit> ShuntSelections(string prompt) { return Placed; }
        }

        /// <summary>
        /// A minimal application with no heating or cooling systems and no primary system choice.
        /// This lets the commands run without any platform.
        /// </summary>
        private class App : ShuntApplication
        {
            public App() : base("Test plugin", null) { }
            public override void GetHeatingAndCoolingSystems(ref List<BelviLixProjectSystem> supplySystems, ref List<BelviLixProjectSystem> returnSystems) { }
            public override List<string> PrimarySystemSelection(List<BelviLixProjectSystem> systems1, List<BelviLixProjectSystem> systems2) { return new List<string>(); }
            public override string GetPlatformName() { return "Revit"; }
            public override string GetPlatformVersion() { return "2021"; }
        }

        [WpfFact]
        public void RecalculatedShuntIsReplacedWhenItCannotBeUpdatedAndCopiesAreCounted()
        {
            var drawing = new Drawing();
            drawing.Placed.Add(new ShuntUnit { ProductCode = "SH-1", Handle = "h1", PrimCircuit = new PrimaryCircuit { TempSupply = "55" }, SecCircuit = new SecondaryCircuit() });
            // Static assignment: every ShuntApplication in the process now uses this fake until
            // another one is set.
            ShuntApplication.ShuntService = drawing;
            var app = new App { CustomerData = new CustomerData { ApplicationName = "App" } };

            // Recalculation selects through ShuntSelections, so it acts on every shunt in Placed.
            app.CommandRecalculate(null, "Select shunts");
            app.CommandCopy("Select shunt");

            var replaced = Assert.Single(drawing.Replaced);
            Assert.NotSame(drawing.Placed[0], replaced);
            // The replaced shunt keeps the handle h1 and carries the new 60, while the placed
            // original still reads 55. The recalculation therefore changed a copy, not the
            // selected object.
            Assert.Equal(new[] { "h1", "60", "55" }, new[] { replaced.Handle, replaced.PrimCircuit.TempSupply, drawing.Placed[0].PrimCircuit.TempSupply });
            // The 18000 returned by ReadPrimCircuitPipeData reaches this field. The fake's
            // UpdateShuntPressureReq is the only override that writes it.
            Assert.Equal(18000, replaced.PrimCircuit.DrivingPressure_Pa);
            // Recalculation queues an "update" statistics entry and the copy queues an "insert",
            // in call order.
            Assert.Equal(new[] { "update", "insert" }, new[] { app.DBPluginStats.Pending[0].Kind, app.DBPluginStats.Pending[1].Kind });
        }
    }
}

/*
 * Checks how the project's duct and piping systems reach the plug-in's system lists. Project
 * builds the model that both tests share: supply and return air systems, each with a terminal, and
 * hot-water supply and return piping systems, both connected to one coil. The first test reads the
 * general system list and the shunt dialog's water list from that model. The second fills the
 * shunt application's heating and cooling lists after InitCommand has given it the command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using BelviLix.Plugins;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.Shunt;

using Xunit;
using EWA = BelviLix.Plugins.MagiDefines.EWA_SystemType;

namespace Security.Tests.P011
{
    public class SystemListTests
    {
        // Supply and return air terminals, and a heating coil between 80 °C supply and 60 °C return water.
        private static Host Project(out MechanicalSystem supplyAir, out PipingSystem supplyWater, out PipingSystem returnWater)
        {
            var h = new Host();
            supplyAir = h.Air(DuctSystemType.SupplyAir, "SA");
            var returnAir = h.Air(DuctSystemType.ReturnAir, "RA");
            var terminal = h.Symbol(BuiltInCategory.OST_DuctTerminal);
            var t1 = h.Instance(terminal, XYZ.Zero);
            // The supply terminal's connector takes air in and the return terminal's lets it out,
            // each joined to its own system.
            h.Add(t1.MEPModel.ConnectorManager, t1, Domain.DomainHvac, XYZ.Zero, supplyAir, DuctSystemType.SupplyAir, FlowDirectionType.In);
            var t2 = h.Instance(terminal, XYZ.BasisX);
            h.Add(t2.MEPModel.ConnectorManager, t2, Domain.DomainHvac, XYZ.BasisX, returnAir, DuctSystemType.ReturnAir, FlowDirectionType.Out);

            // The last argument is the water temperature, which comes back as Temp1 on the plug-in
            // system: 80 for supply, 60 for return.
            supplyWater = h.Pipe(PipeSystemType.SupplyHydronic, "HW supply", 80);
            returnWater = h.Pipe(PipeSystemType.ReturnHydronic, "HW return", 60);
            var coil = h.Instance(h.Symbol(BuiltInCategory.OST_MechanicalEquipment), XYZ.BasisY);
            // Add returns the connector, so its pipe system type is set on it directly; both coil
            // connectors sit at the same point.
            h.Add(coil.MEPModel.ConnectorManager, coil, Domain.DomainPiping, XYZ.BasisY, supplyWater).PipeSystemType = PipeSystemType.SupplyHydronic;
            h.Add(coil.MEPModel.ConnectorManager, coil, Domain.DomainPiping, XYZ.BasisY, returnWater).PipeSystemType = PipeSystemType.ReturnHydronic;
            return h;
        }

        [Fact]
        public void DialogListsHoldTheAirAndCoilSystemsOfTheProject()
        {
            var h = Project(out var supplyAir, out var supplyWater, out var returnWater);

            List<BelviLixProjectSystem> systems = BelviLixMgr.GetBelviLixSystems(h.UiDoc);

            // Air systems come first in the list, supply before extract, and the return-air system
            // is reported as extract air.
            Assert.Equal(new[] { EWA.ESTYPE_SUPPLYAIR, EWA.ESTYPE_EXTRACTAIR }, systems.Take(2).Select(s => s.SystemTypeID).ToArray());
            Assert.Equal(supplyAir.UniqueId, systems[0].ID);
            // The general list identifies systems by UniqueId, while the shunt lists below use the
            // element id as a string.
            var supply = systems.Single(s => s.ID == supplyWater.UniqueId);
            var ret = systems.Single(s => s.ID == returnWater.UniqueId);
            Assert.Equal(EWA.SupplyPipe, supply.SystemTypeID);
            Assert.Equal(EWA.ReturnPipe, ret.SystemTypeID);
            Assert.Equal(Utils.PipeSystemType.HotWater, supply.PipeSystemType);
            Assert.Equal(80, supply.Temp1, 6);
            Assert.Equal(60, ret.Temp1, 6);
            // The shunt dialog's copy: supply and return water under the names the shunt filters on.
            var water = RevitSystemsService.GetHeatingCoolingSystems(h.Doc);
            Assert.Equal(supplyWater.Id.ToString(), water.Single(s => s.SystemTypeID == EWA.SupplyPipe).ID);
            Assert.Equal(returnWater.Id.ToString(), water.Single(s => s.SystemTypeID == EWA.ReturnPipe).ID);
        }

        private class CustomerShuntApplication : ShuntRevitApplication
        {
            public CustomerShuntApplication() : base("Shunt", null)
            {
            }
        }

        [Fact]
        public void ShuntHeatingAndCoolingListsFill()
        {
            var h = Project(out _, out var supplyWater, out var returnWater);
            var app = new CustomerShuntApplication();
            // InitCommand comes before GetHeatingAndCoolingSystems, which fills both lists passed
            // by ref starting from null.
            app.InitCommand(h.Command);
            List<BelviLixProjectSystem> supply = null, ret = null;

            app.GetHeatingAndCoolingSystems(ref supply, ref ret);

            Assert.Equal(supplyWater.Id.ToString(), supply.Single().ID);
            Assert.Equal(returnWater.Id.ToString(), ret.Single().ID);
            // The supply entry also carries a fluid density of 1000 for the hot water.
            Assert.Equal(1000, supply[0].FluidDensity, 6);
        }
    }
}

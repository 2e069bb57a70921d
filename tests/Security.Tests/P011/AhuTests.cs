/*
 * Tests the connection logic of the air handling unit model against a placed unit with hand-made
 * connectors. One test checks when the unit counts as connected to ducts and when as calculated.
 * It counts as connected once each duct connection meets a duct or a cap, and as calculated once a
 * connected duct's total pressure drop is 40 Pa rather than 0. The other test has a new unit take
 * over the old unit's systems, after which the new unit's child components and the old unit are
 * removed. Connection builds the unit-side connection descriptions both tests rely on.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit.AHU;
using Welvidor.RevitCommonUtils;
using Xunit;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using EWA = BelviLix.Plugins.MagiDefines.EWA_SystemType;

namespace Security.Tests.P011
{
    public class AhuTests
    {
        [P005Models.WpfFact]
        public void AhuIsConnectedWhenEachDuctConnectionMeetsADuctOrAPlugAndCalculatedWhenItsDuctsGiveAPressureDrop()
        {
            var h = new Host();
            var supply = h.Air(DuctSystemType.SupplyAir, "SA");
            var unit = h.Instance(h.Symbol(BuiltInCategory.OST_MechanicalEquipment), XYZ.Zero);
            var outlet = h.Add(unit.MEPModel.ConnectorManager, unit, Domain.DomainHvac, Host.Mm(1000), supply, DuctSystemType.SupplyAir, FlowDirectionType.Out);
            // The return-air inlet at -1000 mm is in no system, and nothing is joined to it yet.
            var inlet = h.Add(unit.MEPModel.ConnectorManager, unit, Domain.DomainHvac, Host.Mm(-1000), null, DuctSystemType.ReturnAir);
            var duct = h.Duct(supply, 500, 315);
            h.Change(() => duct.ConnectorManager.Connectors.Cast<Connector>().Single().ConnectTo(outlet));
            var ahu = new BelviLixAhu { Instance = unit };
            ahu.AddRevitCommandData(h.UiDoc, h.App);
            AhuConnection supplyConnection = Connection(ahu, EWA.ESTYPE_SUPPLYAIR, 1000);
            AhuConnection extractConnection = Connection(ahu, EWA.ESTYPE_EXTRACTAIR, -1000);

            // Still false: the extract connection faces the inlet at -1000 mm, which meets neither
            // a duct nor a cap.
            Assert.False(ahu.IsConnectedToDucts());

            // A cap placed at the inlet's origin is what makes the extract side count as closed.
            h.Change(() => new FamilyInstance(h.Doc, h.Symbol(BuiltInCategory.OST_DuctFitting, (int)PartType.Cap)) { Location = new LocationPoint(inlet.Origin) });

            Assert.True(ahu.IsConnectedToDucts());
            // The capped extract connection is still not connected to a system, while the supply
            // one takes the duct's 500 L/s and its system's unique id.
            Assert.False(extractConnection.ConnectionStatus);
            Assert.Equal(500, ahu.GetAirflowFromDuct(supplyConnection), 6);
            Assert.Equal(supply.UniqueId, supplyConnection.SystemID);

            // Calculated when the connected duct gives its pressure drop.
            P012.ParameterTests.InstallSharedParameterFile();
            var drop = duct.AddParameter(new InternalDefinition("Total pressure drop", BuiltInParameter.INVALID), StorageType.Double,
                CParamDefs.instance(h.App).definition(CSharedParamId.DuctingTotalPressureDrop).guid);
            // A drop of 0 does not count as calculated, while 40 Pa, stored in internal units,
            // does.
            h.Change(() => drop.Set(0.0));
            Assert.False(ahu.IsCalculated());
            h.Change(() => drop.Set(UnitUtils.ConvertToInternalUnits(40, UnitTypeId.Pascals)));
            Assert.True(ahu.IsCalculated());
        }

        [P005Models.WpfFact]
        public void NewUnitTakesOverTheSystemsThenTheOldUnitAndComponentsAreRemoved()
        {
            var h = new Host();
            var supply = h.Air(DuctSystemType.SupplyAir, "SA");
            var symbol = h.Symbol(BuiltInCategory.OST_MechanicalEquipment);
            var oldUnit = h.Instance(symbol, XYZ.Zero);
            h.Add(oldUnit.MEPModel.ConnectorManager, oldUnit, Domain.DomainHvac, Host.Mm(1000), supply, DuctSystemType.SupplyAir, FlowDirectionType.Out);
            var oldAhu = new BelviLixAhu { Instance = oldUnit };
            oldAhu.AddRevitCommandData(h.UiDoc, h.App);
            Connection(oldAhu, EWA.ESTYPE_SUPPLYAIR, 1000);
            var component = h.Instance(h.Symbol(BuiltInCategory.OST_DuctAccessory), XYZ.BasisX);
            var newAhu = new BelviLixAhu();
            newAhu.AddRevitCommandData(h.UiDoc, h.App);
            newAhu.Childs.Add(new BelviLixAhuComponent { ID = "C1", Instance = component });
            AhuConnection supplyConnection = Connection(newAhu, EWA.ESTYPE_SUPPLYAIR, 1000);
            AhuConnection extractConnection = Connection(newAhu, EWA.ESTYPE_EXTRACTAIR, -1000);

            // Returns false here; even so, the supply connection takes the old unit's supply
            // system id. The extract connection is left with an empty id, and the old unit has
            // only a supply connector.
            Assert.False(newAhu.CopyConnectionSystems(oldAhu));
            Assert.Equal(supply.UniqueId, supplyConnection.SystemID);
            Assert.Equal(string.Empty, extractConnection.SystemID);

            // Children are cleared from the list and deleted from the model, then the old unit's
            // instance is deleted.
            newAhu.RemoveChildren(h.UiDoc, h.App);
            oldAhu.Remove();
            Assert.Empty(newAhu.Childs);
            Assert.Null(h.Doc.GetElement(component.Id));
            Assert.Null(h.Doc.GetElement(oldUnit.Id));
        }

        /// <summary>
        /// Adds a 315 mm duct connection of the given system type to the unit and returns it. It
        /// sits at xMm along the casing's x axis and at half the unit's width and height. It faces
        /// +x when xMm is positive and -x otherwise, so an xMm of 0 faces -x.
        /// </summary>
        internal static AhuConnection Connection(BelviLixAhu ahu, EWA systemType, double xMm)
        {
            string systemTypeId = ConnectionDescription.GetSystemTypeId(systemType);
            // On the end of the unit's casing (when it has one) that it faces.
            var connection = new AhuConnection(systemTypeId) { SystemTypeID = systemTypeId, ConnectionType = "duct", Dimension1 = 315,
                PositionInMainPartCS = new ConnectionVector(xMm, ahu.Width / 2, ahu.Height / 2), DirectionInMainPartCS = new ConnectionVector(xMm > 0 ? 1 : -1, 0, 0) };
            ahu.Connections.Add(connection);
            return connection;
        }
    }
}

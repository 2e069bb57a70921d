/*
 * Builds an air handling unit's family from serialized unit data, places it, and reads the unit
 * back from that family the way a pick would. The data travels as XML serialized with the unit's
 * known types, is given to the family creator, and is read back from the placed instance. A duct
 * of 500 L/s joined to the outlet then gives the picked unit its supply airflow.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using BelviLix.Plugins;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Revit.AHU;
using Welvidor.RevitCommonUtils;
using Xunit;

namespace Security.Tests.P011
{
    public class AhuPickTests
    {
        // The unit and the customer hold CustomerData (WPF colours).
        [P005Models.WpfFact]
        public void PickedUnitIsReadFromItsFamilyAndTakesTheAirflowOfItsDuct()
        {
            var h = new Host();
            // The templates folder is given straight to the creator, here a temporary folder
            // holding a mechanical equipment template.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "P011Templates")).FullName;
            File.WriteAllText(Path.Combine(folder, "Metric Mechanical Equipment.rft"), "template");
            var customer = new CustomerData { Customer = "Acme", ApplicationName = "AHU" };
            var ahu = new BelviLixAhu { Name = "AHU 1", Vendor = "Acme", CustomerData = customer, Length = 1000, Width = 600, Height = 600 };
            AhuTests.Connection(ahu, BelviLix.Plugins.MagiDefines.EWA_SystemType.ESTYPE_SUPPLYAIR, 1000);
            string xml = XmlSerializeUtils.SerializeObject(ahu, BelviLixAhu.GetKnownTypes().ToArray());
            // The first family the creator returns is placed at the origin.
            var unit = h.Instance(new CPluginAhuCreator(h.App, h.Doc, folder, xml).CreateFamilies()[0], XYZ.Zero);
            var supply = h.Air(DuctSystemType.SupplyAir, "SA");
            // The supply outlet sits at x 1000 mm on the unit and flows out into the supply
            // system.
            var outlet = h.Add(unit.MEPModel.ConnectorManager, unit, Domain.DomainHvac, Host.Mm(1000, 300, 300), supply, DuctSystemType.SupplyAir, FlowDirectionType.Out);
            // Duct of 500 L/s and 315 mm, joined by its single connector to the unit's outlet.
            h.Change(() => h.Duct(supply, 500, 315).ConnectorManager.Connectors.Cast<Connector>().Single().ConnectTo(outlet));

            // As SelectBelviLixAhuOrComponent reads the picked unit (it holds WPF message boxes, so it can't run here).
            Assert.True(XmlSerializeUtils.TryDeserialize(CPluginAhuCreator.getXmlData(unit), BelviLixAhu.GetKnownTypes().ToArray(), out BelviLixAhu picked));
            picked.AddRevitCommandData(h.UiDoc, h.App);
            picked.Instance = unit;
            // Reads the connected ducts into the unit's properties, so the duct's 500 lands in
            // AirFlowSupply_ls.
            picked.GetDataFromConnections(false);

            Assert.Equal("AHU 1", picked.Name);
            Assert.Same(unit, picked.Instance);
            Assert.Equal(500, picked.Properties.GetPropertyValue<double>("AirFlowSupply_ls"), 6);
        }
    }
}

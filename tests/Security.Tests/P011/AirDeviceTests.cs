using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BelviLix.Plugins;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.Ventilation;
using Xunit;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Security.Tests.P011
{
    public class AirDeviceTests
    {
        internal static VentilationRevitService Service(Host h)
        {
            var service = new VentilationRevitService(new UIControlledApplication(new ControlledApplication(h.App)), null);
            service.Initialize(h.App, h.UiDoc);
            return service;
        }

        // The product is stored on its family as the customer's metadata, the variant by the type's product id.
        [P005Models.WpfFact]
        public void PickedDeviceIsReadBackWithItsVariantsFlow()
        {
            var h = new Host();
            string key = CustomerData.CreateCustomerData("Acme", "Ventilation", "Acme", "AcmeDevice", "").XRecordVariableName;
            var symbol = h.Symbol(BuiltInCategory.OST_DuctTerminal);
            symbol.AddParameter(new InternalDefinition("magiProductId", BuiltInParameter.INVALID), StorageType.String, Guid.Empty).Set("AD7-160");
            var terminal = h.Instance(symbol, XYZ.Zero);
            terminal.AddParameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM, StorageType.Double).Set(UnitUtils.ConvertToInternalUnits(45, UnitTypeId.LitersPerSecond));
            var device = new AirDevice { ID = "AD7", Class = "dSupplyType", Variants = new List<AirDeviceVariant> { new AirDeviceVariant { ID = "AD7-125" }, new AirDeviceVariant { ID = "AD7-160" } } };
            using (var t = new Transaction(h.Doc, "Store"))
            {
                t.Start();
                RevitUtils.SetElementMetaData(symbol.Family, key, device.SerializeObject());
                t.Commit();
            }
            h.UiDoc.Selection.PickClicks.Enqueue(terminal.Id);

            AirDevice read = Service(h).GetAirDevice();

            Assert.Equal("AD7", read.ID);
            Assert.Equal(45, read.Variants.Single(v => v.ID == "AD7-160").AirFlow, 3);
            Assert.Equal(0, read.Variants.Single(v => v.ID == "AD7-125").AirFlow);
        }
    }
}

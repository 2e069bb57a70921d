/*
 * Starts the device, shunt and hood add-ins the way a customer add-in derives them, all on one
 * UIControlledApplication over a Host, and checks that startup and shutdown each succeed. In
 * between, the test checks that starting the shunt and hood add-ins puts their Revit service
 * classes in the static ShuntApplication and HoodApplication properties. It also checks that both
 * report the same platform version after InitCommand.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Application.Hood;
using BelviLix.Plugins.Application.Shunt;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Revit.Device;
using BelviLix.Plugins.Revit.Hood;
using BelviLix.Plugins.Revit.Shunt;

using Xunit;

namespace Security.Tests.P011
{
    public class PluginApplicationTests
    {
        // The plug-in applications as a customer add-in derives them.
        private class CustomerDevices : RevitDevicePluginApplication
        {
            public CustomerDevices() : base("Devices", null) { }
        }

        private class CustomerShunts : ShuntRevitApplication
        {
            public CustomerShunts() : base("Shunts", null) { }
        }

        private class CustomerHoods : HoodRevitApplication
        {
            public CustomerHoods() : base("Hoods", null) { }
        }

        [P005Models.WpfFact]
        public void CustomerAddInsStartWithTheHostServicesAndShutDown()
        {
            var h = new Host();
            var ui = new UIControlledApplication(new ControlledApplication(h.App));
            // Each add-in gets customer data with only an application name set.
            var devices = new CustomerDevices { CustomerData = new CustomerData { ApplicationName = "Acme devices" } };
            var shunts = new CustomerShunts { CustomerData = new CustomerData { ApplicationName = "Acme shunts" } };
            var hoods = new CustomerHoods { CustomerData = new CustomerData { ApplicationName = "Acme hoods" } };

            // All three start one after another on the same UI application object.
            Assert.Equal(Result.Succeeded, devices.OnStartup(ui));
            Assert.Equal(Result.Succeeded, shunts.OnStartup(ui));
            Assert.Equal(Result.Succeeded, hoods.OnStartup(ui));
            Assert.IsType<ShuntRevitService>(ShuntApplication.ShuntService);
            Assert.IsType<HoodRevitService>(HoodApplication.HoodService);
            // InitCommand gives each application this Host's command data before its version is
            // asked for.
            shunts.InitCommand(h.Command);
            hoods.InitCommand(h.Command);
            Assert.Equal("2020", shunts.GetPlatformVersion());
            Assert.Equal("2020", hoods.GetPlatformVersion());

            // Shutdown runs in the same order as startup.
            Assert.Equal(Result.Succeeded, devices.OnShutdown(ui));
            Assert.Equal(Result.Succeeded, shunts.OnShutdown(ui));
            Assert.Equal(Result.Succeeded, hoods.OnShutdown(ui));
        }
    }
}

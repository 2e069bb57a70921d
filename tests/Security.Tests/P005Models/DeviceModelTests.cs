/*
 * Reads a device project from XML and checks property typing. It also stores single air devices as
 * XML and reads them back as their own class.
 */
using BelviLix.Plugins;
using BelviLix.Plugins.Models.Device;
using BelviLix.Plugins.Models.Ventilation;
using Xunit;

namespace Security.Tests.P005Models
{
    public class DeviceModelTests
    {
        [Fact]
        public void DeviceProjectIsRead()
        {
            var project = DeviceProject.DeserializeDevices(
                "<DeviceProject><ID>d.xml</ID><Devices><PluginDevice><ID>7</ID><ClassName>dSilencerType</ClassName>" +
                "<prop id='Shape_ID' v='1'/><prop id='AirFlow_ls' v='212.5'/></PluginDevice></Devices></DeviceProject>",
                PluginDevice.GetKnownTypes());
            var device = project.Devices[0];
            Assert.Equal("d.xml", project.ID);
            Assert.Equal("dSilencerType", device.ClassName);
            // Shape_ID is read as an int and cast, and 1 maps to Rectangular.
            Assert.Equal(DeviceShape.Rectangular, (DeviceShape)device.Properties.GetPropertyValue<int>("Shape_ID"));
            Assert.Equal(212.5, device.Properties.GetPropertyValue("AirFlow_ls", 0.0));
            device.Properties.SetPropertyValue("Diameter_mm", 250.0);
            // A whole double is stored as "250", without a decimal part.
            Assert.Equal("250", device.Properties.GetProperty("Diameter_mm").Value);
            // Null XML yields a null project rather than an exception.
            Assert.Null(DeviceProject.DeserializeDevices(null, null));
        }

        [Fact]
        public void StoredAirDeviceIsReadBackAsItsKind()
        {
            var damper = new FlowDamper { ID = "F1" };
            // The concrete class is recovered from the stored XML, so a FlowDamper comes back as a
            // FlowDamper with its ID.
            var read = Utils.DeserializeToProduct(damper.SerializeObject());
            Assert.IsType<FlowDamper>(read);
            Assert.Equal("F1", read.ID);
            Assert.IsType<AirDevice>(Utils.DeserializeToProduct(new AirDevice().SerializeObject()));
            // An empty string gives null.
            Assert.Null(Utils.DeserializeToProduct(string.Empty));
        }
    }
}

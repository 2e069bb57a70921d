using System;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Device;

namespace BelviLix.Plugins.Application.Device
{
    /// <summary>
    /// Platform-neutral base of the device (silencer) plug-in.
    /// </summary>
    public class DevicePluginApplication : BasePluginApplication
    {
        public DevicePluginApplication(string pluginName, string loggingConfigurationFile) : base(pluginName, loggingConfigurationFile)
        {
        }

        /// <summary>
        /// Starts a device insert: a new session and a project holding one new device of this
        /// customer. Platforms override it to fill the device from the drawing.
        /// </summary>
        public virtual DeviceProject CommandInsertDevice(ref bool validateSystems, CustomerData customerData)
        {
            customerData.SessionGuid = Guid.NewGuid();
            validateSystems = false;
            DeviceProject project = new DeviceProject();
            project.Devices.Add(new PluginDevice() { CustomerData = customerData });
            return project;
        }
    }
}

/*
 * Abstract base for ventilation connection modules. Subclasses must implement the air device
 * insert operation. Every other operation has a default that returns a new empty model or an empty
 * string, so a subclass overrides only what it supports.
 */
using System;
using BelviLix.Plugins.Application.ConnectionModule;
using BelviLix.Plugins.Models.Ventilation;

namespace BelviLix.Plugins.Application.Ventilation
{
    public abstract class VentilationConnectionModule : BaseConnectionModule
    {
        /// <summary>
        /// The only required member; every concrete module must return an AirDevice.
        /// </summary>
        public abstract AirDevice StartInsertOperation(string platform, Version pluginVersion, string applicationName);

        public virtual ClimateBeam StartInsertClimateBeamOperation(string platform, Version pluginVersion,
            string applicationName)
        {
            return new ClimateBeam();
        }

        public virtual AirDevicePackage StartAirDevicePackageInsertOperation(string platform, Version pluginVersion,
            string applicationName, int belviLixVersion)
        {
            return new AirDevicePackage();
        }

        public virtual Silencer StartInsertSilencerOperation(string platform, Version pluginVersion,
            string applicationName, DuctData ductData)
        {
            return new Silencer();
        }

        /// <summary>
        /// Without an override, callers get an empty string for any id and class.
        /// </summary>
        public virtual string CloudGetManufacturerArticleNumber(string qpdId, int classId)
        {
            return string.Empty;
        }
    }
}

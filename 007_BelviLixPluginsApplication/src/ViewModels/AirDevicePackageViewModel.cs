/*
 * Wraps an AirDevicePackage for binding, and most properties read and write straight through to
 * it, so edits land on the object the caller passed in. The constructor splits the given systems
 * into two lists by SystemTypeID. It then seeds the two airflow values from the first variant of
 * the devices whose Class is "dExhaustType" or "dOutdoorType". The product-code getters turn any
 * exception into an empty string. Validate reports one problem at a time, checking the user code
 * before the system IDs.
 */
using System.Collections.Generic;
using BelviLix.Plugins.Models.Ventilation;
using Welvidor.WPFAPI.Utils;
using Welvidor.WPFAPI.ViewModels;

namespace BelviLix.Plugins.Application.ViewModels
{
    public class AirDevicePackageViewModel : VMBase
    {
        public AirDevicePackageViewModel(AirDevicePackage devicePackage, List<BelviLixProjectSystem> systems)
        {
            // FindAll builds new lists, so the caller's systems list is left as it was.
            ExhaustSystems = systems.FindAll(system => system.SystemTypeID == MagiDefines.EWA_SystemType.SysTyp_Exh);
            OutdoorSystems = systems.FindAll(system => system.SystemTypeID == MagiDefines.EWA_SystemType.SysTyp_OA);

            DevicePackage = devicePackage;

            // An exception here, such as a device with an empty Variants list, is swallowed and
            // leaves the package's stored airflow; a throw in the exhaust lookup also skips the
            // outdoor one.
            try
            {
                AirDevice exhTyp = devicePackage.Devices.Find(device => device.Class == "dExhaustType");
                if(exhTyp != null)
                {
                    // Goes through the property, so the package's ExhaustAirflow is overwritten
                    // with the first variant's airflow.
                    this.ExhaustAirflow = exhTyp.Variants[0].AirFlow;
                }
                AirDevice outdoor = devicePackage.Devices.Find(device => device.Class == "dOutdoorType");
                if(outdoor != null)
                {
                    this.OutdoorAirflow = outdoor.Variants[0].AirFlow;
                }
            }
            catch (System.Exception)
            { }
        }
        public string UserCode
        {
            get { return DevicePackage.UserCode; }
            set { DevicePackage.UserCode = value; }
        }
        public int HeightLevel
        {
            get { return DevicePackage.HeightLevel; }
            set { DevicePackage.HeightLevel = value; }
        }
        public double ExhaustAirflow
        {
            get { return DevicePackage.ExhaustAirflow; }
            set { DevicePackage.ExhaustAirflow = value; }
        }
        public double OutdoorAirflow
        {
            get { return DevicePackage.OutdoorAirflow; }
            set { DevicePackage.OutdoorAirflow = value; }
        }
        /// <summary>
        /// Write-only: only the chosen system's ID is kept in the package, and Validate checks that
        /// ID.
        /// </summary>
        public BelviLixProjectSystem ExhaustSystem
        {
            set { DevicePackage.ExhaustSystemID = value.ID; }
        }
        public BelviLixProjectSystem OutdoorSystem
        {
            set { DevicePackage.OutdoorSystemID = value.ID;}
        }
        public bool IncludesExhaust
        {
            get { return DevicePackage.IncludesExhaustDevice; }
        }
        public bool IncludesOutdoor
        {
            get { return DevicePackage.IncludesOutdoorDevice; }
        }
        public bool IncludesRoofInlet
        {
            get { return DevicePackage.IncludesRoofInlet; }
        }
        public string ProductCode
        {
            get
            {
                try
                {
                    // Only the first device's first variant is read; if no product code has Area
                    // "All" (ignoring case), Find returns null, .Value throws and the catch yields
                    // an empty string.
                    if (DevicePackage.Devices.Count > 0)
                    {
                        return DevicePackage.Devices[0].Variants[0].ProductCodes.Find(code => code.Area.Equals("All", System.StringComparison.CurrentCultureIgnoreCase)).Value;
                    }
                }
                catch (System.Exception) 
                {}

                return string.Empty;
            }
        }

        public string ProductCodeInlet
        {
            get
            {
                try
                {
                    if (DevicePackage.Devices.Count > 0)
                    {
                        // Reads the inlet's variant but is gated on the package having at least
                        // one device; a missing inlet or no "All" code ends in the catch and an
                        // empty string.
                        return DevicePackage.Inlet.Variant.ProductCodes.Find(code => code.Area.Equals("All", System.StringComparison.CurrentCultureIgnoreCase)).Value;
                    }
                }
                catch (System.Exception) 
                {}

                return string.Empty;
            }
        }
        public List<BelviLixProjectSystem> ExhaustSystems { get; set; }
        public List<BelviLixProjectSystem> OutdoorSystems { get; set; }
        public AirDevicePackage DevicePackage { get; set; }

        /// <summary>
        /// Sets message only on failure, to the first problem found. For example, an empty user
        /// code together with missing system IDs reports only "User Code is empty.". A system ID is
        /// required only for a side the package includes, so an empty OutdoorSystemID passes when
        /// IncludesOutdoor is false.
        /// </summary>
        public bool Validate(ref string message)
        {
            bool isValid = true;

            if(UserCode == string.Empty)
            {
                message = "User Code is empty.";
                isValid = false;
            }
            else if(string.IsNullOrEmpty(DevicePackage.OutdoorSystemID) && IncludesOutdoor == true ||
                     string.IsNullOrEmpty(DevicePackage.ExhaustSystemID) && IncludesExhaust == true )
            {
                message = "System selection missing.";
                isValid = false;
            }
            return isValid;
        }
    }
}

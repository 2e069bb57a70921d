/*
 * Reads the plugin settings from the registry: a per-user on/off flag for the custom pressure-drop
 * calculation under HKCU\Software, and machine-wide airflow thresholds and pressures under
 * HKLM\Software. The constructor opens both plugin keys once, and every property reads from them
 * later. The HKCU key is created if it is missing, while the HKLM key is only opened read-only and
 * can be null, in which case the built-in defaults apply.
 */
using System;
using Microsoft.Win32;

namespace BelviLix.Plugins.Dalvivia.ConnectionModule
{
    public class RegistrySettings
    {
        private const string SoftwareRegistryName = "Software";
        private const string DalviviaRegistryName = "Dalvivia BelviLix plugin";
        private readonly string UseCustomAirPressureDropCalculationsRegistryName;

        private const int DefaultAirFlowValue_m3h = 300;
        private const int DefaultAirFlowValue_ls = 83;
        private const int DefaultPressureIfAirflowLess = 70;
        private const int DefaultPressureIfAirflowMore = 100;

        private readonly RegistryKey hkcuDalviviaRegistryKey;
        private readonly RegistryKey hklmDalviviaRegistryKey;

        public RegistrySettings(string postfix = "")
        {
            RegistryKey hklmSoftwareRegistryKey = null;
            RegistryKey hkcuSoftwareRegistryKey = null;

            // A non-empty postfix gives each platform its own flag name; for example, postfix "X"
            // reads UseCustomAirPressureDropCalculations_X. A null postfix also counts as
            // non-empty and produces a trailing underscore.
            UseCustomAirPressureDropCalculationsRegistryName = postfix != string.Empty ? $"UseCustomAirPressureDropCalculations_{postfix}" : "UseCustomAirPressureDropCalculations";
                
            hkcuSoftwareRegistryKey = Registry.CurrentUser.OpenSubKey(SoftwareRegistryName, true);
            // CreateSubKey creates the plugin key when it is absent, and if HKCU\Software could
            // not be opened the key stays null.
            hkcuDalviviaRegistryKey = hkcuSoftwareRegistryKey?.CreateSubKey(DalviviaRegistryName, RegistryKeyPermissionCheck.ReadWriteSubTree);

            hklmSoftwareRegistryKey = Registry.LocalMachine.OpenSubKey(SoftwareRegistryName, false);
            hklmDalviviaRegistryKey = hklmSoftwareRegistryKey?.OpenSubKey(DalviviaRegistryName, false);
        }

        public bool UseCustomAirPressureDropCalculations
        {
            // A missing key or value reads as false, and any non-zero number reads as true; the
            // int cast throws if the stored value has a different type.
            get => (int)(hkcuDalviviaRegistryKey?.GetValue(UseCustomAirPressureDropCalculationsRegistryName) ?? 0) != 0;
            set
            {
                // Saving throws when the key is null or when SetValue fails, and the underlying
                // exception is not kept.
                var failedToSave = hkcuDalviviaRegistryKey is null;

                try
                {
                    hkcuDalviviaRegistryKey?.SetValue(UseCustomAirPressureDropCalculationsRegistryName, value ? 1 : 0);
                }
                catch (Exception)
                {
                    failedToSave = true;
                }
                
                if (failedToSave)
                    throw new Exception("Could not save settings to registry.");
            }
        }

        /// <summary>
        /// Each of these values must be stored as a DWORD; a missing key, a missing value or any
        /// other type falls back to the default.
        /// </summary>
        public int AirFlowValue_m3h => hklmDalviviaRegistryKey?.GetValue("Airflow_m3h") as int? ?? DefaultAirFlowValue_m3h;
        public int AirFlowValue_ls => hklmDalviviaRegistryKey?.GetValue("Airflow_ls") as int? ?? DefaultAirFlowValue_ls;
        
        public int PressureIfAirflowLess => hklmDalviviaRegistryKey?.GetValue("PressureIfAirflowLess") as int? ?? DefaultPressureIfAirflowLess;
        public int PressureIfAirflowMore => hklmDalviviaRegistryKey?.GetValue("PressureIfAirflowMore") as int? ?? DefaultPressureIfAirflowMore;
    }
}

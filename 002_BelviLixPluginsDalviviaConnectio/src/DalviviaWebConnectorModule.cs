/*
 * Opens the web dimensioning application for an AHU project and turns what it downloads back into
 * an AhuProject. OpenDimensioningSoftware gathers airflow and pressure-drop strings from the
 * incoming AHUs and, if a registry setting allows it, recalculates the pressure drops. It then
 * fills a DalviviaWebApplicationViewModel and shows DalviviaWebApplicationView as a modal dialog.
 * After a confirmed dialog, the bytes the view model downloaded are deserialized, connections and
 * customer data are adjusted on each AHU, limits are recalculated and the user confirms where the
 * project file is saved.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;
using BelviLix.Plugins.Application.ConnectionModule;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using System.Collections.Generic;
using BelviLix.Plugins.Application;
using BelviLix.Plugins.Dalvivia.ConnectionModule.ViewModels;

// ReSharper disable once CheckNamespace
namespace BelviLix.Plugins.Dalvivia.ConnectionModule
{
    public class DalviviaWebConnectorModule : WebConnectorModule
    {
        private List<Type> knownTypes;
        private string platform;
        /// <summary>
        /// platform is passed to RegistrySettings as the postfix for the registry value name; the
        /// default empty string selects the name without a suffix.
        /// </summary>
        public DalviviaWebConnectorModule(string dimensioningProgramName, List<Type> knownTypes, string platform  = "") : base(dimensioningProgramName, knownTypes)
        {
            this.knownTypes = knownTypes;
            this.platform = platform;
        }

        public override AhuProject OpenDimensioningSoftware(AhuProject projectIn, CustomerData customerData, ConnectionMode mode, out bool? retVal, string specialName = "", string specialValue = "",
            bool callerIsRevitPlugin = false, string downloadExtension = ".xml")
        {
            // retVal starts as true so that it has a value on every return path, and the dialog
            // result overwrites it later.
            retVal = true;
            var dalviviaVM = new DalviviaWebApplicationViewModel(customerData.ApplicationName, callerIsRevitPlugin)
            {
                SessionID = customerData.SessionGuid.ToString(),
                ApplicationName = customerData.ApplicationName,
                WebApplicationUrl = customerData.WebApplicationUrl,
                ApiUrl = customerData.ApiUrl 
            };

            // Update Airflow and Pressure Drop from Revit Ahu data
            string airflowSupply = string.Empty, airflowExtract = string.Empty;
            string pressDropSupply = string.Empty, pressDropExtract = string.Empty, pressDropOutdoor= string.Empty, pressDropExhaust= string.Empty;
            // Each value comes from the first AHU that has it as a non-empty string other than
            // "0", and later AHUs only fill values still missing. Example: if the first AHU has
            // AirFlowSupply_ls "0" and the second has "250", the result is "250".
            if (projectIn != null && projectIn.Ahus != null && projectIn.Ahus.Count > 0)
            {
                foreach (PluginAhu ahu in projectIn.Ahus)
                {
                    if (airflowSupply == "0" || airflowSupply == string.Empty)
                    {
                        airflowSupply = ahu.Properties.GetPropertyValue<string>("AirFlowSupply_ls", airflowSupply);
                    }

                    if (airflowExtract == "0" || airflowExtract == string.Empty)
                    {
                        airflowExtract = ahu.Properties.GetPropertyValue<string>("AirFlowExtract_ls", airflowExtract);
                    }

                    if (pressDropSupply == "0" || pressDropSupply == string.Empty)
                    {
                        pressDropSupply = ahu.Properties.GetPropertyValue<string>("PressureDropSupply_Pa", pressDropSupply);
                    }

                    if (pressDropExtract == "0" || pressDropExtract == string.Empty)
                    {
                        pressDropExtract = ahu.Properties.GetPropertyValue<string>("PressureDropExtract_Pa", pressDropExtract);
                    }

                    if (pressDropOutdoor == "0" || pressDropOutdoor == string.Empty)
                    {
                        pressDropOutdoor = ahu.Properties.GetPropertyValue<string>("PressureDropOutdoor_Pa", pressDropOutdoor);
                    }

                    if (pressDropExhaust == "0" || pressDropExhaust == string.Empty)
                    {
                        pressDropExhaust = ahu.Properties.GetPropertyValue<string>("PressureDropExhaust_Pa", pressDropExhaust);
                    }
                }
            }

            dalviviaVM.AirFlowSupply_ls = airflowSupply;
            dalviviaVM.AirFlowExtract_ls = airflowExtract;
            dalviviaVM.PressureDropSupply_Pa = pressDropSupply;
            dalviviaVM.PressureDropExtract_Pa = pressDropExtract;
            dalviviaVM.PressureDropOutdoor_Pa = pressDropOutdoor;
            dalviviaVM.PressureDropExhaust_Pa = pressDropExhaust;

            var settings = new RegistrySettings(platform);
            // This runs only when an existing AHU is opened and the per-user registry flag is set.
            // A parse failure, such as an empty or non-numeric string, is swallowed, and the view
            // model keeps the values copied above.
            if (mode == ConnectionMode.Opening && settings.UseCustomAirPressureDropCalculations)
            {
                try
                {
                    // A decimal comma is swapped for a point, and parsing uses the invariant
                    // culture. Example: "120.4" becomes 120 after truncation, and with
                    // the default 83 l/s threshold the minimum is PressureIfAirflowMore.
                    var minPressure_Pa = (int)double.Parse(airflowSupply.Replace(',', '.'), CultureInfo.InvariantCulture) < settings.AirFlowValue_ls
                        ? settings.PressureIfAirflowLess 
                        : settings.PressureIfAirflowMore;
                    var supplyPressure_Pa = double.Parse(pressDropSupply.Replace(',', '.'), CultureInfo.InvariantCulture);
                    var extratPressure_Pa = double.Parse(pressDropExtract.Replace(',', '.'), CultureInfo.InvariantCulture);


                    // A fixed margin of 20 percent is applied, and only the supply and extract
                    // drops are replaced; the outdoor and exhaust drops keep the collected
                    // strings.
                    var correctPressureDropResult = CustomPressureDropCalculation.CalculatePressureDrops(minPressure_Pa,supplyPressure_Pa,extratPressure_Pa, 20);
                    dalviviaVM.PressureDropSupply_Pa = correctPressureDropResult.Supply_Pa.ToString();
                    dalviviaVM.PressureDropExtract_Pa = correctPressureDropResult.Extrat_Pa.ToString();
                }
                catch (Exception) { }
            }

            dalviviaVM.SpecialName = specialName;
            dalviviaVM.SpecialValue = specialValue;
            dalviviaVM.Address = customerData.WebApplicationUrl;
            // In opening mode, projectIn must contain at least one AHU, because Ahus[0] is indexed
            // and its ParentID and ID choose the project and AHU. Other modes leave PostAction and
            // both IDs unset.
            if (mode == ConnectionMode.Creating)
                dalviviaVM.PostAction = "new";
            else if (mode == ConnectionMode.Opening)
            {
                dalviviaVM.ProjectID = projectIn.Ahus[0].ParentID;
                dalviviaVM.AhuID = projectIn.Ahus[0].ID;
                dalviviaVM.PostAction = "open";
            }

            var wallv = new DalviviaWebApplicationView(dalviviaVM);
            try
            {
                // ShowDialog blocks until the window closes, and a Win32Exception thrown from it
                // makes the method return null.
                retVal = wallv.ShowDialog();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return null;
            }

            // Clearing DataContext and dropping the reference means the closed view no longer
            // holds the view model.
            wallv.DataContext = null;
            wallv = null;
            // Only a false result returns here, meaning Continue was not used; both true and null
            // go on to deserialization.
            if (retVal != null && !(bool)retVal)
            {
                return null;
            }

            // Deserialize AirHandlingProject from bytes that were received
            AhuProject ahus = AhuProject.DeserializeAhusAndComponents(dalviviaVM.DownloadingResults, knownTypes);
            // The selected AHU comes from the view model's AhuID as it stands after the dialog.
            if (ahus == null)
            {
                return null;
            }
            ahus.SelectedAhuID = dalviviaVM.AhuID;

            // Set flow and dpmin/max and dpmin/max summary for each ahu
            if (ahus != null)
            {
                foreach (var ahu in ahus.Ahus)
                {
                    // Every duct connection has its Dp_Pa reset to zero, except those with
                    // SystemTypeID "221" or "241", which keep the downloaded value.
                    ahu.Connections.Where(c => c.SystemTypeID != "221" && c.SystemTypeID != "241" && c.IsDuctConnection()).ToList().ForEach(p => p.Dp_Pa = 0);

                    if (projectIn != null && projectIn.Ahus != null && projectIn.Ahus.Count > 0)
                        ahu.CopyConnectionSystems(projectIn.Ahus[0]);
                    ahu.CustomerData = customerData;
                    ahu.Childs.ForEach(child => { child.CustomerData = customerData; });
                    // Vendor is read back from the CustomerData just assigned, so it equals
                    // customerData.Customer.
                    ahu.Vendor = ahu.CustomerData.Customer;
                }
            }
            foreach (var ahu in ahus.Ahus)
            {
                // Limits are calculated after the reset and the copy above, so they see the final
                // Dp values.
                ahu.CalculateDpMinMaxLimits();
            }

            string filePath = ahus.ID;
            // filePath starts as the project ID and may be changed by the user through ref; the
            // name passed in is the last path segment of the ID.
            ConfirmProjectFileSaving(System.IO.Path.GetFileName(ahus.ID), customerData, ref filePath);
            //Update ahuFile from revitPlugin to user choice
            if (ahus != null && projectIn != null && projectIn.Ahus != null && projectIn.Ahus.Count > 0)
            {
                // The chosen path is written back only when an incoming project with AHUs exists,
                // and otherwise ahus.ID keeps the downloaded value. Each AHU's ParentID becomes
                // that path, and its connection systems and customer data are applied again.
                ahus.ID = filePath;
                foreach (var ahu in ahus.Ahus)
                {
                    ahu.CopyConnectionSystems(projectIn.Ahus[0]);
                    ahu.CustomerData = customerData;
                    ahu.ParentID = filePath;
                    ahu.Childs.ForEach(child => { child.CustomerData = customerData; });
                }
            }

            return ahus;
        }
    }
}

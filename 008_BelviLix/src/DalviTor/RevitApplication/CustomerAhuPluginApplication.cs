/*
 * Registers the Dalvivia AHU tools with Revit and carries out each ribbon command on top of the
 * shared AHU base class. OnStartup stores the loaded object as the shared instance and fills a
 * split button whose items name the command classes by their full type name. Each command class
 * then builds its own instance, whose constructor fills CustomerData and creates the web connector
 * module. Insert, update and view first pass a one-time update check guarded by a static flag.
 * Insert and update send a project to the dimensioning software through the connector module and
 * hand the returned project to the base install or post-update step.
 */
using Autodesk.Revit.UI;
using BelviLix.Plugins.Application;
using BelviLix.Plugins.Application.AHU;
using BelviLix.Plugins.Application.ConnectionModule;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Application.Views;
using BelviLix.Plugins.Dalvivia.ConnectionModule;
using BelviLix.Plugins.Dalvivia.ConnectionModule.ViewModels;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit;
using BelviLix.Plugins.Revit.AHU;
using BelviLix.Plugins.Revit.UI;
using BelviLix.Plugins.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Revit = Autodesk.Revit.DB;
using Properties = BelviLix.Plugins.Revit.Dalvivia.Properties;

namespace DalviTor.RevitApplication
{
    /// <summary>
    /// Revit add-in entry point for the Dalvivia air handling unit tools. It wires ribbon buttons
    /// to the command classes and routes each command to the shared AHU base logic.
    /// </summary>
    public class CustomerAhuPluginApplication : RevitAhuPluginApplication, IExternalApplication
    {
        /// <summary>
        /// These names are passed to AddPluginButton in OnStartup as the names of the split button
        /// items.
        /// </summary>
        public const string Revit_Command_Insert_AHU = "Insert Dalvivia AHU";
        public const string Revit_Command_Import_AHU = "Import Dalvivia AHU";
        public const string Revit_Command_Validate_AHU = "Validate Dalvivia AHU";
        public const string Revit_Command_Update_AHU = "Update Dalvivia AHU";
        public const string Revit_Command_ViewData = "View Dalvivia AHU data";
        public const string Revit_Command_Settings = "Settings";

        /// <summary>
        /// customerName feeds the plugin name, CustomerData and the updater, so changing it changes
        /// all three.
        /// </summary>
        private const string customerName = "Dalvivia";
        private const string ahuDimensioningSoftwareName = "Dalvivia";
        /// <summary>
        /// Name of the log4net configuration file, handed to the base constructor.
        /// </summary>
        private const string loggingConfigurationFileName = "BelviLix.Plugins.Revit.Dalvivia.dll.log4net";
        private const string pluginNamePostfix = " BelviLix plugin for Revit";
        /// <summary>
        /// Resolves to "Dalvivia BelviLix plugin for Revit". It is the name given to the base class
        /// and the updater, and the title of the error shown when the constructor fails.
        /// </summary>
        private const string thisPluginName = customerName + pluginNamePostfix;
        private const string pluginsRegistrySubKey = "Dalvivia";

        /// <summary>
        /// Created at the end of the constructor. Insert and update use it to open the dimensioning
        /// software and to receive the project it returns.
        /// </summary>
        private DalviviaWebConnectorModule connectorModule;
        /// <summary>
        /// After construction this holds the known types of AhuProject followed by those of
        /// BelviLixAhu. The list goes to the connector module and to the import command.
        /// </summary>
        private List<Type> knownTypes = new List<Type>();
        /// <summary>
        /// Static, so every instance in the process shares it. OnStartup sets it to the
        /// Revit-loaded object; otherwise Instance builds it on first use.
        /// </summary>
        private static CustomerAhuPluginApplication instance;
        private static readonly object instanceLock = new object();
        /// <summary>
        /// Platform key shared by the updater, the connector module and RegistrySettings.
        /// </summary>
        private const string platform = "mcrev";
        /// <summary>
        /// Field initializer, so it runs for every instance before the constructor body. The
        /// updater path is PluginUpdater.exe in the folder of the executing assembly.
        /// </summary>
        private Updater updater = new Updater(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\PluginUpdater.exe", platform, thisPluginName, customerName, true);
        /// <summary>
        /// Static and never reset, so once a check passes, later commands in the same Revit session
        /// skip it.
        /// </summary>
        private static bool updateChecker = false;

        /// <summary>
        /// Exceptions in the body are shown rather than thrown, so construction never fails. Fields
        /// assigned after the failing step keep their defaults.
        /// </summary>
        public CustomerAhuPluginApplication() : base(thisPluginName, loggingConfigurationFileName)
        {
            try
            {
                // CustomerData is created first, because every later line of the constructor
                // writes into it.
                this.CustomerData = CustomerData.CreateCustomerData(customerName, thisPluginName, "DalviTor", "DalviTorData", "DalviviaMagi.cuix");
                this.CustomerData.ManufacturerId = "26bb3785-9913-46c3-b9cd-7248ee03b45b";
                this.CustomerData.ModuleName = "Dalvivia";
                this.CustomerData.RegistryFolder = @"HKEY_LOCAL_MACHINE\SOFTWARE\Dalvivia";

                this.CustomerData.Logo = Properties.Resources.logo;
                // The list from AhuProject replaces the initializer's empty list, and
                // BelviLixAhu's types are appended to it.
                this.knownTypes = AhuProject.GetKnownTypes();
                this.knownTypes.AddRange(BelviLixAhu.GetKnownTypes());

                this.CustomerData.ArrowRightSupply = "arrow_right_RGB_200_18_19.png";
                this.CustomerData.ArrowRightOutdoor = "arrow_right_RGB_0_170_230.png";
                this.CustomerData.ArrowRightExhaust = "arrow_right_RGB_230_120_0.png";
                this.CustomerData.ArrowRightExtract = "arrow_right_RGB_245_212_0.png";

                this.CustomerData.PluginRegistryKey = @"SOFTWARE\Dalvivia\BelviLix plugin";
                this.CustomerData.ConfiguratorWebAppUrlRegValue = "ConfiguratorUrl";
                this.CustomerData.ConfiguratorApiUrlRegValue = "ApiUrl";
                this.CustomerData.XMLDownloadUrl = string.Empty;

                this.CustomerData.WebApplicationUrl = this.CustomerData.GetConfiguratorUrl("http://configurator.example/");
                this.CustomerData.ApiUrl = this.CustomerData.GetApiUrl("http://configurator.example/Api/");

                // Each instance gets a new session id, and CommandInsertAhu replaces it again for
                // every insert.
                this.CustomerData.SessionGuid = Guid.NewGuid();

                // Built last because it needs PluginName and the completed knownTypes list.
                this.connectorModule = new DalviviaWebConnectorModule(this.PluginName, this.knownTypes, platform);
            }
            catch (Exception ex)
            {
                base.ShowException(ex, CustomerAhuPluginApplication.thisPluginName);
            }
        }

        /// <summary>
        /// Returns the object stored by OnStartup. It builds a new one only if none is stored, and
        /// instanceLock ensures concurrent first callers create at most one.
        /// </summary>
        public CustomerAhuPluginApplication Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new CustomerAhuPluginApplication();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Stores this object as the shared instance before base startup, then adds one split
        /// button with six command items to the plugin ribbon panel. Any failure is shown and
        /// reported to Revit as Result.Failed.
        /// </summary>
        public override Result OnStartup(UIControlledApplication application)
        {
            try
            {
                CustomerAhuPluginApplication.instance = this;
                base.OnStartup(application);

                RibbonPanel ribbonPanel = base.GetPluginRibbonPanel(application);
                // The split button's internal name is the trimmed plugin name, and its visible
                // text is the untrimmed name.
                SplitButtonData splitButtonData = new SplitButtonData(this.PluginName.Trim(), this.PluginName);
                SplitButton splitButton = ribbonPanel.AddItem(splitButtonData) as SplitButton;

                // The command classes must live in this assembly under the exact type names passed
                // below; renaming or moving one leaves its button pointing at a type Revit cannot
                // load.
                Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

                // Each call passes the command name, the class name, a 32x32 and a 16x16 image,
                // two description texts and the logo. ToImageSource converts every resource
                // bitmap.
                base.AddPluginButton(
                    asm,
                    splitButton,
                    Revit_Command_Insert_AHU,
                    "BelviLix.Plugins.Revit.Dalvivia.InsertAhu",
                    this.ToImageSource(new Bitmap(Properties.Resources.Insert32x32)),
                    this.ToImageSource(new Bitmap(Properties.Resources.Insert16x16)),
                    "Insert Dalvivia air handling unit",
                    "Insert Dalvivia air handling unit from Dalvivia Configurator",
                    this.ToImageSource(new Bitmap(Properties.Resources.logo)), true);

                base.AddPluginButton(
                    asm,
                    splitButton,
                    Revit_Command_Import_AHU,
                    "BelviLix.Plugins.Revit.Dalvivia.ImportAhu",
                    this.ToImageSource(new Bitmap(Properties.Resources.Import32x32)),
                    this.ToImageSource(new Bitmap(Properties.Resources.Import16x16)),
                    "Import Dalvivia air handling unit",
                    "Import Dalvivia air handling unit from a file saved by Dalvivia Configurator",
                    this.ToImageSource(new Bitmap(Properties.Resources.logo)), true);

                base.AddPluginButton(
                    asm,
                    splitButton,
                    Revit_Command_Validate_AHU,
                    "BelviLix.Plugins.Revit.Dalvivia.ValidateAhu",
                    this.ToImageSource(new Bitmap(Properties.Resources.Validate32x32)),
                    this.ToImageSource(new Bitmap(Properties.Resources.Validate16x16)),
                    "Validate Dalvivia air handling unit",
                    "Check the air handling unit against the airflows of its ductworks",
                    this.ToImageSource(new Bitmap(Properties.Resources.logo)), true);

                base.AddPluginButton(
                    asm,
                    splitButton,
                    Revit_Command_Update_AHU,
                    "BelviLix.Plugins.Revit.Dalvivia.UpdateAhu",
                    this.ToImageSource(new Bitmap(Properties.Resources.Update32x32)),
                    this.ToImageSource(new Bitmap(Properties.Resources.Update16x16)),
                    "Update Dalvivia air handling unit",
                    "Update Dalvivia air handling unit from Dalvivia Configurator",
                    this.ToImageSource(new Bitmap(Properties.Resources.logo)), true);

                base.AddPluginButton(
                    asm,
                    splitButton,
                    Revit_Command_ViewData,
                    "BelviLix.Plugins.Revit.Dalvivia.ViewAhu",
                    this.ToImageSource(new Bitmap(Properties.Resources.View32x32)),
                    this.ToImageSource(new Bitmap(Properties.Resources.View16x16)),
                    "View Dalvivia air handling unit's data",
                    "View technical data of the air handling unit or it's components",
                    this.ToImageSource(new Bitmap(Properties.Resources.logo)), true);

                base.AddPluginButton(
                    asm,
                    splitButton,
                    Revit_Command_Settings,
                    "BelviLix.Plugins.Revit.Dalvivia.Settings",
                    this.ToImageSource(new Bitmap(Properties.Resources.Settings32x32)),
                    this.ToImageSource(new Bitmap(Properties.Resources.Settings16x116)),
                    "Setting for the Dalvivia plugin.",
                    "Settings for controlling the pressure drop reported to the dimensioning software in the Dalvivia Update AHU function.",
                    this.ToImageSource(new Bitmap(Properties.Resources.logo)), true);
            }
            catch (Exception ex)
            {
                base.ShowException(ex, this.PluginName);
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Runs the update check and builds a project from the ductworks the user selects. It then
        /// opens the dimensioning software in Insert mode and shows the install dialog only when a
        /// true result comes back with at least one AHU.
        /// </summary>
        public void CommandInsertAhu()
        {
            try
            {
                // Example: on the first call Check returns 0, so the flag becomes true and later
                // Insert, Update and View commands skip the check. A positive result returns
                // before the flag is set, so the next command checks again.
                if (!updateChecker)
                {
                    var c = updater.Check(demand: false);
                    if (c > 0)
                    {
                        return;
                    }
                }
                updateChecker = true;

                var validateSystems = false;
                // The override below always sets validateSystems to false, and a null project ends
                // the command without a message.
                var newAhu = this.CommandInsertAhu(ref validateSystems, this.CustomerData);
                if (newAhu == null)
                {
                    return;
                }

                // This initial value is always overwritten, because the call below assigns
                // retVal through its out parameter.
                bool? result = true;
                var ahu = this.connectorModule.OpenDimensioningSoftware(newAhu, this.CustomerData, mode: ConnectionMode.Insert, retVal: out result, specialName: string.Empty, specialValue: string.Empty, callerIsRevitPlugin: true);
                // Stops without a message on a null or false result, a null project or an empty
                // AHU list.
                if (!result.HasValue || result == false || (ahu == null || ahu.Ahus == null || ahu.Ahus.Count == 0))
                {
                    return;
                }

                // The install dialog receives the project returned by the dimensioning software,
                // not newAhu.
                this.ShowInstallDialog(validateSystems, this.CustomerData, ahu, viewMode: InstallViewMode.InstallAhu);
            }
            catch (Exception ex)
            {
                base.ShowException(ex, this.CustomerData.GetApplicationNameVersion());
            }
        }

        /// <summary>
        /// Import skips the update check and passes knownTypes to the base import.
        /// </summary>
        public void CommandImportAhu()
        {
            try
            {
                this.CommandImportAhu(this.CustomerData, knownTypes);
            }
            catch (Exception ex)
            {
                base.ShowException(ex, this.CustomerData.GetApplicationNameVersion());
            }
        }

        public void CommandValidateAhu()
        {
            List<BaseBelviLixAhu> ahusToUpdate = null;
            try
            {
                // Asks the selection to keep inlet and outlet separate; the result is only acted
                // on when it holds at least one AHU.
                ahusToUpdate = this.CommandValidateAhu(this.CustomerData, separateInletAndOutlet: true);
                if (ahusToUpdate != null && ahusToUpdate.Count > 0)
                {
                    this.UpdateAhu(ahusToUpdate);
                }
            }
            catch (Exception ex)
            {
                base.ShowException(ex, this.CustomerData.GetApplicationNameVersion());
            }
        }

        /// <summary>
        /// UpdateAhu is called without a list, unlike the call from CommandValidateAhu.
        /// </summary>
        public void CommandUpdateAhu()
        {
            try
            {
                if (!updateChecker)
                {
                    var c = updater.Check(demand: false);
                    if (c > 0)
                    {
                        return;
                    }
                }
                updateChecker = true;

                this.UpdateAhu();
            }
            catch (Exception ex)
            {
                base.ShowException(ex, this.CustomerData.GetApplicationNameVersion());
            }
        }

        /// <summary>
        /// Starts a new session id, sends validateSystems back as false and returns a project
        /// holding one PluginAhu. That AHU gets its airflows and pressure drops from the ductworks
        /// the user selects.
        /// </summary>
        public override AhuProject CommandInsertAhu(ref bool validateSystems, CustomerData customerData)
        {
            customerData.SessionGuid = Guid.NewGuid();
            validateSystems = false;
            var project = new AhuProject();
            var ahu = new PluginAhu();
            ahu.CustomerData = customerData;
            project.Ahus.Add(ahu);
            try
            {
                // The prompt tells the user that Esc continues without data. An
                // ApplicationException raised here reaches the catch of the public
                // CommandInsertAhu, which shows it.
                BelviLixMgr.GetAirFlowsAndPressureDrops(this.uiDoc, "Select all ductworks for air handling unit and hit Finish button or continue without data by pressing Esc button", project.Ahus[0], false);
            }
            catch (BelviLix.Plugins.ApplicationException ex)
            {
                throw ex;
            }

            return project;
        }

        /// <summary>
        /// Stops with a message box at the first failing check, in this order: nothing selected,
        /// any AHU not connected to ducts, any AHU not calculated. Otherwise it collects the
        /// warnings of every AHU and shows them, or shows a success message when there are none. It
        /// returns null on every path.
        /// </summary>
        public override List<BaseBelviLixAhu> CommandValidateAhu(CustomerData customerData, bool separateInletAndOutlet = false)
        {
            var selectedAhus = BelviLixMgr.SelectBelviLixAhuOrComponent(this.app, this.uiDoc, "Select " + customerData.Customer + " air handling unit", true, customerData, false, separateInletAndOutlet);
            if (selectedAhus == null || selectedAhus.Count == 0)
            {
                MessageBox.Show("There is not found any " + customerData.Customer + " part. Validate command will be cancelled.", customerData.GetApplicationNameVersion());
                return null;
            }

            // The cast requires every selected item to be a BelviLixAhu. Find returns the first
            // item that fails, so a single failing item cancels the whole check.
            if (selectedAhus.Find(ahu => !((BelviLixAhu)ahu).IsConnectedToDucts()) != null)
            {
                MessageBox.Show("The selected air handling unit is not connected to ducts. Please connect the air handling unit to ducts. Validate command will be cancelled.", customerData.GetApplicationNameVersion());
                return null;
            }
            if (selectedAhus.Find(ahu => !((BelviLixAhu)ahu).IsCalculated()) != null)
            {
                MessageBox.Show("The selected air handling unit is not calculated. Please balance ductwork before running this feature. Validate command will be cancelled.", customerData.GetApplicationNameVersion());
                return null;
            }

            var warningTexts = new List<string>();
            // Casts to PluginAhu, so every selected item must be one. Warnings are collected in
            // selection order.
            selectedAhus.ForEach(a => warningTexts.AddRange(((PluginAhu)a).Validate(customerData)));

            if (warningTexts.Count > 0)
            {
                // Warnings are separated by blank lines. The Update button is hidden and Cancel is
                // relabelled Close, so the dialog only reports.
                var warningView = new WarningView()
                {
                    DataContext = string.Join("\n\n", warningTexts.ToArray()),
                    UpdateButton = { Visibility = Visibility.Collapsed },
                    CancelButton = { Content = "Close" }
                };

                warningView.ShowDialog();
            }
            else
            {
                MessageBox.Show("Selected air handling unit matches to the requirements of the ductworks.", customerData.GetApplicationNameVersion());
            }

            return null;
        }

        /// <summary>
        /// Runs the same one-time update check as insert and update, then shows the AHU data
        /// through the base CommandViewAhu.
        /// </summary>
        public void CommandViewData()
        {
            try
            {
                if (!updateChecker)
                {
                    var c = updater.Check(demand: false);
                    if (c > 0)
                    {
                        return;
                    }
                }
                updateChecker = true;

                this.CommandViewAhu(this.CustomerData);
            }
            catch (Exception ex)
            {
                base.ShowException(ex, this.CustomerData.GetApplicationNameVersion());
            }
        }

        /// <summary>
        /// Counts non-plug connections whose type is "duct" in any letter case, on the supply and
        /// outdoor side plus the exhaust and extract side. Only Ahus[0] is inspected.
        /// </summary>
        public override bool ValidateAhu(AhuProject project, CustomerData customerData, bool useBelviLixParam = false)
        {
            var ahu = project.Ahus[0];

            // More than four connections for ducting, we assume it is from AHU Helper
            if (ahu.GetSupplyAndOutdoorConnections().Count(c => c.ConnectionType.ToLower() == "duct" && !c.IsPlug()) +
                ahu.GetExhaustAndExtractConnections().Count(c => c.ConnectionType.ToLower() == "duct" && !c.IsPlug()) > 4)
            {
                // Example: 3 supply-side ducts and 2 exhaust-side ducts give 5, which is more than
                // 4, so the base validation is skipped. A 2 + 2 count reaches it.
                return true;
            }
            // Goes through the Instance property, so BelviLixLoaded comes from the shared instance
            // rather than this command's instance.
            return base.ValidateAhu(project, customerData, Instance.AhuService.BelviLixLoaded);
        }

        /// <summary>
        /// Shows the stored values in the dialog but writes back only
        /// UseCustomAirPressureDropCalculations. The write happens only when the dialog returns
        /// true and the flag has changed, and the four numeric values are not saved here. This
        /// method has no outer catch, so errors outside the save reach the Settings command.
        /// </summary>
        public void CommandSetting()
        {
            var appName = this.CustomerData.GetApplicationNameVersion();
            RegistrySettings settings = new RegistrySettings(platform);

            var vm = new SettingsViewModel();
            vm.UseCustomAirPressureDropCalculations = settings.UseCustomAirPressureDropCalculations;
            vm.SetSettingsInfo(
                settings.AirFlowValue_m3h.ToString(),
                settings.AirFlowValue_ls.ToString(),
                settings.PressureIfAirflowLess.ToString(),
                settings.PressureIfAirflowMore.ToString()
                );
            vm.ViewTitle = appName;

            var dialog = new SettingsView(vm);

            if (dialog.ShowDialog() == true && vm.UseCustomAirPressureDropCalculations != settings.UseCustomAirPressureDropCalculations)
            {
                try
                {
                    // A failed registry write is reported in an error box instead of being thrown.
                    settings.UseCustomAirPressureDropCalculations = vm.UseCustomAirPressureDropCalculations;
                }
                catch (Exception)
                {
                    var buttons = MessageBoxButton.OK;
                    var image = MessageBoxImage.Error;
                    MessageBox.Show("Could not save setting to the Windows registry (HKEY_CURRENT_USER). The setting could not be changed!",
                        appName, buttons, image);
                }
            }
        }

        /// <summary>
        /// Frees the GDI bitmap handle created in ToImageSource. SetLastError lets the
        /// Win32Exception thrown there carry the system error code.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Builds the project through the base CommandUpdateAhu; a null list is also passed on to
        /// it. It then runs ValidateAhu and opens the dimensioning software in Update mode. Finally
        /// it passes the sent and returned projects to CommandUpdateAhuPost.
        /// </summary>
        private void UpdateAhu(List<BaseBelviLixAhu> ahusToUpdate = null)
        {
            var projectDalvivia = this.CommandUpdateAhu(ahusToUpdate, this.CustomerData);
            if (projectDalvivia != null && projectDalvivia.Ahus.Count > 0)
            {
                this.ValidateAhu(projectDalvivia, this.CustomerData);
                bool? result;
                var ahu = this.connectorModule.OpenDimensioningSoftware(projectDalvivia, this.CustomerData, mode: ConnectionMode.Update, retVal: out result, specialName: string.Empty, specialValue: string.Empty, callerIsRevitPlugin: true);
                // Stops without a message on a null or false result, a null project or an empty
                // AHU list.
                if (!result.HasValue || result == false || (ahu == null || ahu.Ahus == null || ahu.Ahus.Count == 0))
                {
                    return;
                }
                if (projectDalvivia != null && projectDalvivia.Ahus.Count > 0)
                {
                    // Keeps only returned AHUs whose ID matches the first sent AHU. Example:
                    // returned IDs A and B with sent ID A leave only A.
                    ahu.Ahus.RemoveAll(c => c.ID != projectDalvivia.Ahus[0].ID);
                }
                this.CommandUpdateAhuPost(projectDalvivia, ahu, this.CustomerData);
            }
        }

        /// <summary>
        /// Copies a GDI+ bitmap into a WPF ImageSource for ribbon buttons, using a temporary GDI
        /// handle.
        /// </summary>
        private ImageSource ToImageSource(Bitmap bitmap)
        {
            IntPtr hBitmap = bitmap.GetHbitmap();
            ImageSource imageSource;

            // The conversion copies the pixels, so the handle can be released right after it.
            imageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            // Without DeleteObject, every converted image would leave one GDI handle behind. A
            // failed release throws instead of being ignored.
            if (!DeleteObject(hBitmap))
            {
                throw new Win32Exception();
            }
            return imageSource;
        }
    }
}

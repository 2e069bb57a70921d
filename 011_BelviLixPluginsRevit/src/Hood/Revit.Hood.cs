/*
 * Connects the hood plugin to Revit: HoodRevitApplication builds the ribbon at startup, binds the
 * running Revit application and active document when a command runs, and gathers duct systems for
 * the insert dialog, while HoodRevitService does the insertion. OnStartup must run first, because
 * it creates the service that registers the API client and that InitCommand later casts and
 * initializes. An insert prepares a temporary product database and places hood frames through
 * HoodFrameToRevit inside one transaction group. It then places extract and optional supply
 * devices for each module at each frame and groups each frame's devices into an assembly. A
 * failure rolls the whole group back.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using BelviLix.Plugins.Application;
using BelviLix.Plugins.Application.Hood;
using BelviLix.Plugins.Application.ProgressBar;
using static BelviLix.Plugins.Models.CustomerData;
using BelviLix.Plugins.Models.Hood;
using BelviLix.Plugins.Models.Log;
using BelviLix.Plugins.QPD;
using Welvidor.BelviLix.API;
using Welvidor.BelviLix.API.V1;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using Welvidor.RevitCommonUtils;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

using BelviLixRoot = System.Xml.Linq.XElement;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using BelviLix.Plugins.McRevClient;
using Button = System.Windows.Controls.Button;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Image = System.Windows.Controls.Image;
using MenuItem = System.Windows.Controls.MenuItem;
using ListBox = System.Windows.Controls.ListBox;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;

namespace BelviLix.Plugins.Revit.Hood
{
    /// <summary>
    /// Revit-side application object whose fields stay null until their entry point runs:
    /// ribbonApplication until CreateRibbonPanel, and revitApp, revitDoc and revitService until
    /// InitCommand.
    /// </summary>
    public class HoodRevitApplication : HoodApplication
    {
        private Autodesk.Revit.ApplicationServices.Application revitApp;
        private UIDocument revitDoc;
        private RibbonApplication ribbonApplication;
        private HoodRevitService revitService;

        public HoodRevitApplication(string pluginName, string loggingConfigurationFile)
            : base(pluginName, loggingConfigurationFile)
        {
        }

        /// <summary>
        /// Create ribbon panel for plugin.
        /// </summary>
        /// <param name="application">Revit application</param>
        /// <returns></returns>
        public RibbonPanel CreateRibbonPanel(UIControlledApplication application)
        {
            // The ribbon helper is created and kept here, so both AddPluginButton methods need
            // CreateRibbonPanel to have run first.
            ribbonApplication = new RibbonApplication(CustomerData.Customer);
            
            return ribbonApplication.GetPluginRibbonPanel(application);
        }

        /// <summary>
        /// Adds plugin command.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="panel"></param>
        /// <param name="commandName"></param>
        /// <param name="className"></param>
        /// <param name="largeImage"></param>
        /// <param name="image"></param>
        /// <param name="toolTip"></param>
        /// <param name="longDescription"></param>
        /// <param name="toolTipImage"></param>
        public void AddPluginButtonToPanel(Assembly assembly, RibbonPanel panel, string commandName, string className, 
            Bitmap largeImage = null, Bitmap image = null, string toolTip = null, string longDescription = null, Bitmap toolTipImage = null)
        {
            // The three optional bitmaps go through ToImageSource before the button is registered
            // on the panel.
            ribbonApplication.AddPluginButton(assembly, panel, commandName, className, 
                ribbonApplication.ToImageSource(largeImage), ribbonApplication.ToImageSource(image), 
                toolTip, longDescription, ribbonApplication.ToImageSource(toolTipImage));
        }

        /// <summary>
        /// Adds plugin command.
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="splitButton"></param>
        /// <param name="commandName"></param>
        /// <param name="className"></param>
        /// <param name="largeImage"></param>
        /// <param name="image"></param>
        /// <param name="toolTip"></param>
        /// <param name="longDescription"></param>
        /// <param name="toolTipImage"></param>
        public void AddPluginButtonToSplitButton(Assembly assembly, SplitButton splitButton, string commandName, string className, 
            Bitmap largeImage = null, Bitmap image = null, string toolTip = null, string longDescription = null, Bitmap toolTipImage = null)
        {
            // Same as AddPluginButtonToPanel, but the button is placed under the given split
            // button.
            ribbonApplication.AddPluginButton(assembly, splitButton, commandName, className,
                ribbonApplication.ToImageSource(largeImage), ribbonApplication.ToImageSource(image),
                toolTip, longDescription, ribbonApplication.ToImageSource(toolTipImage));
        }

        /// <summary>
        /// Creates HoodRevitService object from base class HoodApplication
        /// </summary>
        public int InitCommand(ExternalCommandData commandData)
        {
            // The application and the active document are captured per command, so they reflect
            // whichever document is active when the command starts.
            revitApp = commandData.Application.Application;
            revitDoc = commandData.Application.ActiveUIDocument;

            // The base class owns HoodService; the cast gives null if it holds some other
            // HoodService type, and the null-conditional call then skips initialization.
            revitService = HoodService as HoodRevitService;
            revitService?.Initialize(revitApp, revitDoc);

            return (int)Result.Succeeded;
        }

        /// <summary>
        /// Sets environment variables for plugin, builds ribbon panel and registers plugin button.
        /// </summary>
        /// <returns></returns>
        public virtual Result OnStartup(UIControlledApplication application)
        {
            try
            {
                // The service must exist before the base Initialize runs; its constructor also
                // registers the API client with the UI application.
                HoodService = new HoodRevitService(application);
                Initialize();
            }
            catch (Exception ex)
            {
                // A startup error is shown to the user under the plugin name and reported to Revit
                // as Failed.
                ShowException(ex, base.PluginName);

                return Result.Failed;
            }

            return Result.Succeeded;
        }
        
        /// <summary>
        /// Shutdowns plugin.
        /// </summary>
        /// <returns></returns>
        public virtual Result OnShutdown(UIControlledApplication application)
        {
            CustomerData.ApplicationTempFilesClear();
            return Result.Succeeded;
        }

        /// <summary>
        /// Hood Insert dialog window
        /// </summary>
        /// <param name="pluginVersion"></param>
        public void CommandInsert(Version pluginVersion)
        {
            // Stops before any dialog opens when RevitUtils rejects the active view.
            if (!RevitUtils.CheckValidRevitView(CustomerSpecificData.ApplicationName, revitDoc)) return;

            // Both lists are seeded with key 0 as a "nothing selected" entry, so the dialog has a
            // choice even when the model has no systems; real systems are added keyed by element
            // id.
            var extractSystems = new Dictionary<int, string> { { 0, "No extract system selected" } };
            var supplySystems = new Dictionary<int, string> { { 0, "No supply system selected" } };

            GetHoodSystems(ref supplySystems, ref extractSystems);

            base.CommandInsert(pluginVersion, supplySystems, extractSystems);
        }

        /// <summary>
        /// Gets platform name.
        /// </summary>
        /// <returns></returns>
        public override string GetPlatformName()
        {
            // Reports MCRevit when the API client has been granted access, otherwise plain Revit.
            if (revitService.BelviLixLoaded)
            {
                return "MCRevit";
            }

            return "Revit";
        }

        /// <summary>
        /// Gets platform version.
        /// </summary>
        /// <returns></returns>
        public override string GetPlatformVersion()
        {
            return revitApp.VersionNumber;
        }

        /// <summary>
        /// Fills the dictionaries passed in: supply-air duct systems go to supply and return-air
        /// systems go to extract. Dictionary.Add throws on a repeated key, so each entry relies on
        /// its element id being distinct from the others and from the placeholder 0.
        /// </summary>
        private void GetHoodSystems(ref Dictionary<int, string> supplySystems, ref Dictionary<int, string> extractSystems)
        {
            List<MechanicalSystem> supplyMechanicalSystems = ElementIter.MechanicalSystems(revitDoc.Document, DuctSystemType.SupplyAir);
            List<MechanicalSystem> extractMechanicalSystems = ElementIter.MechanicalSystems(revitDoc.Document, DuctSystemType.ReturnAir);

            foreach (MechanicalSystem mechanicalSystem in supplyMechanicalSystems)
            {
                supplySystems.Add(mechanicalSystem.Id.IntegerValue, mechanicalSystem.Name);
            }

            foreach (MechanicalSystem mechanicalSystem in extractMechanicalSystems)
            {
                extractSystems.Add(mechanicalSystem.Id.IntegerValue, mechanicalSystem.Name);
            }
        }
    }

    /// <summary>
    /// Performs the Revit insertion of a hood; Initialize must be called with the application and
    /// document before InsertHood, since InsertHood reads both from the fields Initialize sets.
    /// </summary>
    public class HoodRevitService : HoodService
    {
        protected UIDocument revitUiDoc;
        private QPDManager qpdManager;
        /// <summary>
        /// Static, so one random id is generated per load of the class and shared by every service
        /// instance.
        /// </summary>
        private static string magiRevitApiClientId = Guid.NewGuid().ToString();

        protected Autodesk.Revit.ApplicationServices.Application RevitApp { get; set; }

        public HoodRevitService(UIControlledApplication revitUiApplication)
        {
            // Registers with the client API at startup; access is reported later through
            // BelviLixLoaded.
            McRevApiClient apiClient = new McRevApiClient(magiRevitApiClientId);
            
            apiClient.Initialize(revitUiApplication);
        }
        public bool BelviLixLoaded
        {
            get { return McRevApiClient.ApiAccessGranted; }
        }

        #region Hood insert operation

        public override string InsertHood(Models.Hood.Hood hood)
        {
            // The progress form runs modally on its own thread; the thread is only started once
            // frames are placed, so a cancel or a frame failure never shows it.
            var progressBarThread = new Thread(() =>
            {
                PluginProgressBarForm progressForm = new PluginProgressBarForm();
                progressForm.ShowDialog();
            });

            string statusMsg = string.Empty;
            TransactionGroup tg = null;

            try
            {
                // The temporary database is prepared before the transaction group opens, so that
                // work is outside the Revit undo history; hood is passed by ref and may be updated
                // there.
                CreateTempDatabase(ref hood);

                // Groups every transaction made below (frame family load, instance placement,
                // family deletion and device placement), so Assimilate yields a single undo step
                // and RollBack removes all of it.
                using (tg = new TransactionGroup(revitUiDoc.Document, $"Insert {hood.ProductCode}"))
                {
                    tg.Start();

                    var hoodToRevit = new HoodFrameToRevit(RevitApp, revitUiDoc, hood.BottomOffset, hood.WidthWithExtensions, hood.Depth, hood.Height);

                    // Create frames
                    var locations = new List<RevitFamilyInstanceLocation>();
                    Level level = null;
                    // AddFrames returns the number of frames placed, 0 for a cancel or -1 for an
                    // error; it fills locations with each frame's point and orientations, and
                    // level with the first frame's level.
                    int optimalAmount = hoodToRevit.AddFrames(ref statusMsg, ref locations, ref level);

                    // If family load or family type copy fails
                    if (optimalAmount == -1)
                    {
                        throw new Exception(statusMsg);
                    }

                    // CANCELED
                    if (optimalAmount == 0)
                    {
                        // A cancel discards the group quietly and returns null, the same value a
                        // failure returns after its message box.
                        tg?.RollBack();
                        return null;
                    }

                    // Hood frames added successfully -> start progress bar
                    progressBarThread.Start();

                    // Create hood devices
                    var elementIds = new List<ElementId>();
                    // Receives the level id from each extract device placement; the assembly below
                    // uses the value from the last extract device placed for the frame.
                    ElementId componentLevelId = new ElementId(0);
                    // For each frame, every module gets an extract device and, if HasSupplyDevice
                    // is set, a supply device, all at the module's offset from the frame point;
                    // for example, two modules with supply devices give four element ids for that
                    // frame.
                    foreach (var location in locations)
                    {
                        foreach (var module in hood.HoodModules)
                        {
                            var hoodDeviceToRevit = new HoodToRevit(RevitApp, revitUiDoc, module.ExtractDeviceId, hood.ExtractPartClassName, hood.QpdFileName, module.QModelParameters, hood.TopOffset, module.ExtractAirFlow, hood.ExtractSystemId);
                            // Copies the frame's orientations and replaces only the point with the
                            // module position shifted along the frame's hand direction.
                            var moduleLocation = new RevitFamilyInstanceLocation(location.Location, location.FacingOrientation, location.HandOrientation)
                            {
                                Location = SetModuleLocationInHood(location, module.Position)
                            };

                            // A failed placement aborts the whole insert; the catch below rolls
                            // back the group.
                            if (!hoodDeviceToRevit.AddHoodDevice(ref statusMsg, moduleLocation, level, out ElementId instanceId, out componentLevelId))
                            {
                                DeleteTempDatabase(hood);
                                throw new Exception(statusMsg);
                            }
                            // The id is kept for this frame's assembly; the module's ExtractDevice
                            // set next is replaced on every frame, so it ends with the last
                            // frame's instance.
                            elementIds.Add(instanceId);

                            // Add device also to HoodModule object
                            module.ExtractDevice = new HoodModuleDevice(module.ExtractDeviceId, module.ExtractAirFlow, instanceId);

                            // Check if supply device is exist
                            if (module.HasSupplyDevice)
                            {
                                var hoodDeviceToRevit2 = new HoodToRevit(RevitApp, revitUiDoc, module.SupplyDeviceId, hood.SupplyPartClassName, hood.QpdFileName, module.QModelParameters, hood.TopOffset, module.SupplyAirFlow, hood.SupplySystemId);
                                // Supply devices use the same location and level as the extract
                                // device, but their own device id, part class, air flow and
                                // system.
                                if (!hoodDeviceToRevit2.AddHoodDevice(ref statusMsg, moduleLocation, level, out ElementId tmpInstanceId, out ElementId tmpComponentLevel))
                                {
                                    DeleteTempDatabase(hood);
                                    throw new Exception(statusMsg);
                                }
                                elementIds.Add(tmpInstanceId);

                                // Add device also to HoodModule object
                                module.SupplyDevice = new HoodModuleDevice(module.SupplyDeviceId, module.SupplyAirFlow, tmpInstanceId);
                            }
                        }

                        // If has devices
                        if (elementIds.Count >= 2)
                        {
                            // Only frames with at least two devices become an assembly named by
                            // the product code; a frame with a single device is left as it is.
                            RevitAssembly.Create(revitUiDoc, elementIds, componentLevelId, hood.ProductCode);
                        }
                        // Clearing the list per frame keeps each assembly to the devices of one
                        // frame.
                        elementIds.Clear();
                    }

                    // Merges the group's transactions into one undo entry.
                    tg.Assimilate();
                    progressBarThread.Abort();
                }

                DeleteTempDatabase(hood);

                // Success is signalled by returning the product code.
                return hood.ProductCode;
            }
            catch (Exception ex)
            {
                //If abortion
                if (progressBarThread.IsAlive)
                    progressBarThread.Abort();
                // Only a group that exists, is still valid and has started can be rolled back; a
                // failure in CreateTempDatabase leaves tg null.
                if (tg != null && tg.IsValidObject && tg.HasStarted())
                    tg.RollBack();
                DeleteTempDatabase(hood);

                // The error is shown here rather than rethrown, so callers only see null.
                MessageBox.Show($"Cannot insert hood to Revit project.{Environment.NewLine}{ex.Message}", "Hood insert operation", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }

        public void Initialize(Autodesk.Revit.ApplicationServices.Application revitApplication, UIDocument revitUiDocument)
        {
            RevitApp = revitApplication;
            revitUiDoc = revitUiDocument;
        }

        /// <summary>
        /// Converts the module position from millimetres to internal length units and moves the
        /// frame point by that distance along its hand orientation.
        /// </summary>
        private XYZ SetModuleLocationInHood(RevitFamilyInstanceLocation location, int position)
        {
            var moduleLocInHood = UnitUtils.ConvertToInternalUnits(position, UnitTypeId.Millimeters);
            return CInstanceCreator.move(location.Location, location.HandOrientation, moduleLocInHood);
        }

        #region QPD operations

        /// <summary>
        /// Opens a new temporary database from the hood, copies the hood records only when
        /// DatabaseExistent is set, then closes it; the QPDManager stays in the field.
        /// </summary>
        private void CreateTempDatabase(ref Models.Hood.Hood hood)
        {
            qpdManager = new QPDManager();
            qpdManager.OpenTempDb(ref hood);
            if (hood.DatabaseExistent)
                qpdManager.CopyHoodRecords(ref hood);
            qpdManager.CloseDB();
        }

        private void DeleteTempDatabase(Models.Hood.Hood hood)
        {
        }

        #endregion
        #endregion

        #region BelviLix operations
        /// <summary>
        /// Maps an API status: Success gives true, Warning gives false, and Error or any other
        /// value throws with a cancel message.
        /// </summary>
        private bool VerifyBelviLixApiResult(ApiStatusCode magiResult)
        {
            switch (magiResult)
            {
                case ApiStatusCode.Success:
                    return true;

                case ApiStatusCode.Warning:
                    return false;

                case ApiStatusCode.Error:
                    throw new Exception("The action was canceled. Product class not supported by BelviLix.");

                default:
                    throw new Exception("The action was canceled. Unknown status from BelviLix.");
            }
        }

        #endregion
    }
}

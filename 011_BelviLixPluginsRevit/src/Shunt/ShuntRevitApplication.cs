using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using BelviLix.Plugins.Application.Shunt;
using BelviLix.Plugins.Application.Shunt.ModelData;
using BelviLix.Plugins.Models;
using static BelviLix.Plugins.Models.CustomerData;

namespace BelviLix.Plugins.Revit.Shunt
{
	/// <summary>
	/// Main entry point for the shunt plug-in.  This class is responsible for
	/// handling tasks such as BelviLix and Revit startup and shutdown.
	/// </summary>
	public class ShuntRevitApplication : ShuntApplication
	{
		#region Class fields.

		/// <summary>
		/// Provide access to the Revit application object.
		/// </summary>
		private Autodesk.Revit.ApplicationServices.Application revitApp;

		/// <summary>
		/// Provide access to the Revit UI document object.
		/// </summary>
		private UIDocument revitUiDoc;

		/// <summary>
		/// The object that manages elements on the BelviLix ribbon panel.
		/// </summary>
		private RibbonApplication ribbonApplication;

		/// <summary>
		/// Reference to the Revit specific shunt application service. 
		/// </summary>
		private ShuntRevitService revitService;

		#endregion 

		#region Constructors

		/// <summary>
		/// All plug-ins need a consitent specification of its name so this
		/// class must be called with the plug-ins name and its logging
		/// configuration file. 
		/// </summary>
		/// <param name="pluginName">The unique name of this plug-in.</param>
		/// <param name="loggingConfigurationFile">The plug-ins logging
		/// configuration file.</param>
		public ShuntRevitApplication(string pluginName, string loggingConfigurationFile)
			: base(pluginName, loggingConfigurationFile)
		{
		}

		#endregion

		#region Public methods
		

		public bool BelviLixLoaded()
		{
			// Depends on InitCommand having run first; before that revitService is unset and this
			// call throws.
			return revitService.BelviLixLoaded;
		}

		/// <summary>
		/// Create the plugin specific ribbon panel in the BelviLix tab.
		/// </summary>
		public RibbonPanel CreateRibbonPanel(UIControlledApplication application)
		{
			// Must run before AddPluginButtonToPanel or AddPluginButtonToSplitButton, which use
			// ribbonApplication without a null check.
			ribbonApplication = new RibbonApplication(CustomerData.Customer);
			return ribbonApplication.GetPluginRibbonPanel(application);
		}

		/// <summary>
		/// Revit extension of mechanism to add plugin specific buttons to an existing panel
		/// </summary>
		public void AddPluginButtonToPanel(Assembly assembly
			, RibbonPanel panel
			, string commandName
			, string className
			, System.Drawing.Bitmap largeImage = null
			, System.Drawing.Bitmap image = null
			, string toolTip = null
			, string longDescription = null
			, System.Drawing.Bitmap toolTipImage = null)
		{
			// Each bitmap is converted to a WPF image source before handing off, because the
			// ribbon takes image sources rather than System.Drawing bitmaps.
			ribbonApplication.AddPluginButton(assembly
				, panel
				, commandName
				, className
				, ribbonApplication.ToImageSource(largeImage)
				, ribbonApplication.ToImageSource(image)
				, toolTip
				, longDescription
				, ribbonApplication.ToImageSource(toolTipImage));
		}

        /// <summary>
        /// Same as AddPluginButtonToPanel, but the button goes into an existing split button
        /// instead of a panel.
        /// </summary>
        public void AddPluginButtonToSplitButton(Assembly assembly
            , SplitButton splitButton
            , string commandName
            , string className
            , System.Drawing.Bitmap largeImage = null
            , System.Drawing.Bitmap image = null
            , string toolTip = null
            , string longDescription = null
            , System.Drawing.Bitmap toolTipImage = null)
        {
            ribbonApplication.AddPluginButton(assembly
                , splitButton
                , commandName
                , className
                , ribbonApplication.ToImageSource(largeImage)
                , ribbonApplication.ToImageSource(image)
                , toolTip
                , longDescription
                , ribbonApplication.ToImageSource(toolTipImage));
        }

        public int InitCommand(ExternalCommandData commandData)
		{
			// Each command call refreshes the application and active document, so later commands
			// act on whichever document was active when they started.
			this.revitApp = commandData.Application.Application;
			this.revitUiDoc = commandData.Application.ActiveUIDocument;

			// Access to the shunt specific service.

			this.revitService = ShuntApplication.ShuntService as ShuntRevitService;
			if (revitService != null)
			{
				this.revitService.Initialize(revitApp, revitUiDoc);
			}
			// Always returns 0; no failure is reported back through this value.
			return 0;
		}

		
		/// <summary>
		/// Generic command when the plugin is loaded to perform Revit 
		/// specific initialization.
		/// </summary>
		/// <param name="application">The Revit application handle.</param>
		/// <returns>A Revit result code.</returns>
		public virtual Result OnStartup(UIControlledApplication application)
		{
			// Create a suitable Revit service object for this application

			try
			{
				// The Revit service must be set before Initialize, which may rely on the shared
				// ShuntService being in place.
				ShuntApplication.ShuntService = new ShuntRevitService(application);
				this.Initialize();
			}
			catch (Exception excep)
			{
				// Any startup failure is shown to the user and reported as Failed, rather than
				// letting the exception escape into Revit.
				ShowException(excep, PluginName);
				return Result.Failed;
			}
			
			return Result.Succeeded;
		}

		/// <summary>
		/// Respond to Revit being shut down by clearing the application's
		/// temporary files.
		/// </summary>
		/// <param name="application">The Revit application handle.</param>
		/// <returns>A Revit result code.</returns>
		public virtual Result OnShutdown(UIControlledApplication application)
		{
			// Runs on every Revit shutdown, including when startup failed earlier.
			CustomerData.ApplicationTempFilesClear();
			return Result.Succeeded;
		}

		#endregion

		#region Command interface to the derived application

		/// <summary>
		/// Run the insert command if the active view is valid.
		/// </summary>
		/// <param name="pluginVersion">The plug-in version.</param>
		public override void CommandInsert(Version pluginVersion)
		{
			// The insert runs only when the active view passes the check; otherwise the command
			// silently does nothing here.
			if (RevitUtils.CheckValidRevitView(CustomerSpecificData.ApplicationName, revitUiDoc))
			{
				base.CommandInsert(pluginVersion);
			}
		}

		/// <summary>
		/// Run the copy command if the active view is valid.
		/// </summary>
		/// <param name="prompt">The prompt to show the user.</param>
		public override void CommandCopy(string prompt)
		{
			if (RevitUtils.CheckValidRevitView(CustomerSpecificData.ApplicationName, revitUiDoc))
			{
				base.CommandCopy(prompt);
			}
		}

		/// <summary>
		/// Run the recalculate command if the active view is valid.
		/// </summary>
		/// <param name="pluginVersion">The plug-in version.</param>
		/// <param name="prompt">The prompt to show the user.</param>
		public override void CommandRecalculate(Version pluginVersion, string prompt)
		{
			if (RevitUtils.CheckValidRevitView(CustomerSpecificData.ApplicationName, revitUiDoc))
			{
				base.CommandRecalculate(pluginVersion, prompt);
			}
		}

		/// <summary>
		/// Run the view command if the active view is valid.
		/// </summary>
		/// <param name="prompt">The prompt to show the user.</param>
		public override void CommandView(string prompt)
		{
			if (RevitUtils.CheckValidRevitView(CustomerSpecificData.ApplicationName, revitUiDoc))
			{
				base.CommandView(prompt);
			}
		}

		/// <summary>
		/// Select the preferred heating and cooling system to use for a Revit
		/// check command.
		/// </summary>
		/// <param name="supplySystems">The list of possible heating supply
		/// systems.</param>
		/// <param name="returnSystems">The list of possible heating return
		/// systems.</param>
		public override void GetHeatingAndCoolingSystems(ref List<BelviLixProjectSystem> supplySystems
		                                                 , ref List<BelviLixProjectSystem> returnSystems)
		{
			// List all heating and cooling systems, then split them into the
			// supply and return pipe systems.

			List<BelviLixProjectSystem> allSystems
				= RevitSystemsService.GetHeatingCoolingSystems(revitUiDoc.Document
				                                               , false);
			// Systems of any other type are dropped, and an empty list results when the document
			// has no matching systems.
			supplySystems = allSystems.FindAll(system => system.SystemTypeID == MagiDefines.EWA_SystemType.SupplyPipe);
			returnSystems = allSystems.FindAll(system => system.SystemTypeID == MagiDefines.EWA_SystemType.ReturnPipe);
		}

		/// <summary>
		/// Allow the user to select the primary supply and return systems to
		/// use.
		/// </summary>
		/// <param name="systems1">The list of possible supply
		/// systems.</param>
		/// <param name="systems2">The list of possible return
		/// systems.</param>
		/// <returns>The IDs of the selected supply and return systems, or an
		/// empty list if the selection was cancelled.</returns>
		public override List<string> PrimarySystemSelection(List<BelviLixProjectSystem> systems1, List<BelviLixProjectSystem> systems2)
		{
			List<string> results = new List<string>();

			SystemSelectionDialogRevit dialog = new SystemSelectionDialogRevit(CustomerData.ApplicationName
			                                                                   , systems1
			                                                                   , systems2);
			// ShowDialog returns a nullable bool, so the explicit comparison with true treats both
			// false and null as a cancel.
			bool ? ok = dialog.ShowDialog();
			if (ok == true)
			{
				// On confirmation the list always holds exactly two entries, with supply first and
				// return second, and callers rely on this order.
				results.Add(dialog.SupplySystemId);
				results.Add(dialog.ReturnSystemId);
			}

			// An empty list means the user cancelled the selection.
			return results;
		}

		/// <summary>
		/// Get the type of platform that I run on.
		/// </summary>
		/// <returns>The type of platform.</returns>
		public override string GetPlatformName()
		{
			// Reads revitService, which is only assigned in InitCommand, so this must run after a
			// command has been initialized. An add-in result of "MCRevit" versus "Revit" is how
			// callers tell whether BelviLix is loaded in the host.
			if (revitService.BelviLixLoaded == true)
				return "MCRevit";

			return "Revit";
		}

		/// <summary>
		/// Get the version of the platform that we run on.
		/// </summary>
		/// <returns>The platform version.</returns>
		public override string GetPlatformVersion()
		{
			// revitApp is only set by InitCommand, so the platform version is unavailable until a
			// command has been initialized.
			return revitApp.VersionNumber;
		}

		#endregion
	}
}

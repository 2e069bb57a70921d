using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Revit.AHU;
using BelviLix.Plugins.Application.AHU;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Application.Views;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit.UI.ViewModels;
using BelviLix.Plugins.Revit.UI.Views;

namespace BelviLix.Plugins.Revit.UI
{
	/// <summary>
	/// Revit host for the AHU commands. uiDoc and app stay null until InitCommand runs, and every
	/// Command* method reads them, so InitCommand must be called first.
	/// </summary>
	public class RevitAhuPluginApplication : AhuPluginApplication
	{
		#region member variables

		protected UIDocument uiDoc;
		protected Autodesk.Revit.ApplicationServices.Application app;

		#endregion

		#region properties
		/// <summary>
		/// Get and set AhuRevitService
		/// </summary>
		public AhuRevitService AhuService { get; set; }
		#endregion

		/// <summary>
		/// Constructor for Revit Ahu Plugin Application
		/// </summary>
		/// <param name="pluginName">Name of plugin</param>
		/// <param name="loggingConfigurationFile">Logging configuration file</param>
		public RevitAhuPluginApplication(string pluginName, string loggingConfigurationFile) : base(pluginName, loggingConfigurationFile)
		{
		}
		/// <summary>
		/// Plugin application startup
		/// </summary>
		/// <param name="application">Revit Ui controlled application</param>
		public virtual Result OnStartup(UIControlledApplication application)
		{
			// Any startup failure is shown to the user and reported to Revit as Failed.
			try
			{
				// Start application
				this.Initialize();

				// Initialize AHU Revit service
				AhuService = new AhuRevitService(application);
			}
			catch (Exception ex)
			{
				// Show exception
				this.ShowException(ex, PluginName);
				return Result.Failed;
			}

			return Result.Succeeded;
		}

		/// <summary>
		/// Plugin application shutdown
		/// </summary>
		/// <param name="application">Revit Ui controlled application</param>
		public virtual Result OnShutdown(UIControlledApplication application)
		{
			// Close application
			Close();
			// Temp files are cleared after Close.
			CustomerData.ApplicationTempFilesClear();
			return Result.Succeeded;
		}

		/// <summary>
		/// Gets customer specific ribbon panel. Creates new one if not yet created.
		/// </summary>
		/// <returns>RibbonPanel that contains customer specific tools</returns>
		public RibbonPanel GetPluginRibbonPanel(UIControlledApplication application)
		{
			RibbonPanel panel = null;

			try
			{
				// Revit throws ArgumentException when a panel with this name already exists on the
				// tab. The existing panel is then looked up by name, and the result is null if
				// none matches.
				panel = application.CreateRibbonPanel(Tab.AddIns, CustomerData.Customer);
			}
			catch (Autodesk.Revit.Exceptions.ArgumentException)
			{
				var createdPanels = application.GetRibbonPanels(Tab.AddIns);
				foreach (var createdPanel in createdPanels)
				{
					if (createdPanel.Name.Equals(CustomerData.Customer))
					{
						panel = createdPanel;
					}
				}
			}

			return panel;
		}

		/// <summary>
		/// Adds item (push botton) to the revit ribbon panel
		/// </summary>
		/// <param name="commandName"> Name of command</param>
		/// <param name="className">Name of class associated with command</param>
		/// <param name="image">Icon of command</param>
		/// <param name="largeImage">Large (32x32) icon of command</param>
		/// <param name="panel">Revit ribbon panel to which this command is added</param>
		/// <param name="toolTip">Tooltip shown when mouse is over command button</param>
		/// <param name="longDescription">Long description of tooltip</param>
		/// <param name="toolTipImage">Image on the tooltip</param>
		public void AddPluginButton(System.Reflection.Assembly assembly, RibbonPanel panel, string commandName, string className, 
			ImageSource image = null, ImageSource largeImage = null, string toolTip = null, 
			string longDescription = null, ImageSource toolTipImage = null)
		{
			// The internal name is the command name without spaces, e.g. "Insert AHU" becomes
			// "InsertAHU". It has to be unique within the panel.
			PushButton button = panel.AddItem(new PushButtonData(commandName.Replace(" ", string.Empty),
				commandName, assembly.Location, className)) as PushButton;
			button.Image = image;
			button.LargeImage = largeImage;
			button.ToolTip = toolTip;
			button.LongDescription = longDescription;
			button.ToolTipImage = toolTipImage;
		}

		/// <summary>
		/// Adds button to the revit ribbon panel
		/// </summary>
		/// <param name="commandName"> Name of command</param>
		/// <param name="className">Name of class associated with command</param>
		/// <param name="image">Icon of command</param>
		/// <param name="largeImage">Large (32x32) icon of command</param>
		/// <param name="toolTip">Tooltip shown when mouse is over command button</param>
		/// <param name="longDescription">Long description of tooltip</param>
		/// <param name="toolTipImage">Image on the tooltip</param>
		public void AddPluginButton(System.Reflection.Assembly assembly, SplitButton splitButton, string commandName, string className, 
			ImageSource largeImage = null, ImageSource image = null, string toolTip = null, 
			string longDescription = null, ImageSource toolTipImage = null, bool isButtonEnabled = true)
		{
			// Here the name is only trimmed, so inner spaces stay. Note that largeImage comes
			// before image in this overload, the reverse of the panel overload.
			PushButtonData button1 = new PushButtonData(commandName.Trim(), commandName, assembly.Location, className);
			button1.ToolTip = toolTip;
			button1.LongDescription = longDescription;
			button1.Image = image;
			button1.LargeImage = largeImage;
			button1.ToolTipImage = toolTipImage;
			splitButton.AddPushButton(button1);
			// The enabled state goes to the button just added, which is the last item of the split
			// button.
			splitButton.GetItems().Last().Enabled = isButtonEnabled;
		}

		/// <summary>
		/// Editor saving process initialization
		/// </summary>
		/// <param name="commandData">Current UI application</param>
		/// <returns>0 = succeeded</returns>
		public int InitCommand(ExternalCommandData commandData)
		{
			// Always returns 0.
			uiDoc = commandData.Application.ActiveUIDocument;
			app = commandData.Application.Application;
			return 0;
		}


        /// <summary>
        /// Executes the AHU insert command
        /// </summary>
        /// <param name="validateSystems">Is systems validation needed</param>
        /// <param name="customerData">Customer data</param>
        /// <returns>Collection of all inserted objects</returns>
        [Obsolete("This method will soon be deprecated. Use another CommandInsertAhu method instead which contains also separateInletAndOutlet parameter.")]
        public override AhuProject CommandInsertAhu(ref bool validateSystems, CustomerData customerData)
		{
			// The checks run in this order: family document, project browser, elevation or section
			// view. Any match shows a message and returns null before a session guid is created.
			if (uiDoc.Document.IsFamilyDocument)
			{
				MessageBox.Show("Command is not allowed in family document.", customerData.GetApplicationNameVersion());
				return null;
			}
			else if ( uiDoc.ActiveView.ViewType == ViewType.ProjectBrowser)
			{
				MessageBox.Show("Please select the floor plan view.", customerData.GetApplicationNameVersion());
				return null;
			}
			else if (uiDoc.ActiveView.ViewType  == ViewType.Elevation || uiDoc.ActiveView.ViewType == ViewType.Section)
			{
				MessageBox.Show("This type of component cannot be placed in elevation or section view.", customerData.GetApplicationNameVersion());
				return null;
			}

			// Create and generate new session guid
			customerData.SessionGuid = Guid.NewGuid();
            // AHU system validation is not even possible and should be disabled
            validateSystems = false;

            AhuProject project = new AhuProject();
			PluginAhu ahu = new PluginAhu();
			ahu.CustomerData = customerData;

			// The unit must be in the project before selection, because the selection fills
			// project.Ahus[0].
			project.Ahus.Add(ahu);

			try
			{
				// Start selection process
				BelviLixMgr.GetAirFlowsAndPressureDrops(uiDoc, "Select all ductworks for air handling unit and hit Finish button or continue without data by pressing Esc button", project.Ahus[0], false);
			}
			catch (Plugins.ApplicationException aex)
			{
				throw aex;
			}

			return project;
		}

        /// <summary>
        /// Executes the AHU insert command
        /// </summary>
        /// <param name="validateSystems">Is systems validation needed</param>
        /// <param name="customerData">Customer data</param>
        /// <returns>Collection of all inserted objects</returns>
        public override AhuProject CommandInsertAhu(ref bool validateSystems, CustomerData customerData, bool separateInletAndOutlet)
        {
            // Same guards as the obsolete overload; only separateInletAndOutlet is passed on.
            if (uiDoc.Document.IsFamilyDocument)
            {
                MessageBox.Show("Command is not allowed in family document.", customerData.GetApplicationNameVersion());
                return null;
            }
            else if (uiDoc.ActiveView.ViewType == ViewType.ProjectBrowser)
            {
                MessageBox.Show("Please select the floor plan view.", customerData.GetApplicationNameVersion());
                return null;
            }
            else if (uiDoc.ActiveView.ViewType == ViewType.Elevation || uiDoc.ActiveView.ViewType == ViewType.Section)
            {
                MessageBox.Show("This type of component cannot be placed in elevation or section view.", customerData.GetApplicationNameVersion());
                return null;
            }

            // Create and generate new session guid
            customerData.SessionGuid = Guid.NewGuid();
            // AHU system validation is not even possible and should be disabled
            validateSystems = false;

            AhuProject project = new AhuProject();
            PluginAhu ahu = new PluginAhu
            {
                CustomerData = customerData
            };

            project.Ahus.Add(ahu);

            try
            {
                // Start selection process
                BelviLixMgr.GetAirFlowsAndPressureDrops(uiDoc, "Select all ductworks for air handling unit and hit Finish button or continue without data by pressing Esc button", project.Ahus[0], separateInletAndOutlet);
            }
            catch (Plugins.ApplicationException aex)
            {
                throw aex;
            }

            return project;
        }

        /// <summary>
        /// Imports ahu from xml file
        /// </summary>
        /// <param name="customerData">Customer data</param>
        /// <returns>Imported ahu</returns>
        public override AhuProject CommandImportAhu(CustomerData customerData, List<Type> knownTypes)
        {
            if (uiDoc.Document.IsFamilyDocument)
            {
                MessageBox.Show("Command is not allowed in family document.", customerData.GetApplicationNameVersion());
                return null;
            }
            else if (uiDoc.ActiveView.ViewType == ViewType.ProjectBrowser)
            {
                MessageBox.Show("Please select the floor plan view.", customerData.GetApplicationNameVersion());
                return null;
            }
            else if (uiDoc.ActiveView.ViewType == ViewType.Elevation || uiDoc.ActiveView.ViewType == ViewType.Section)
            {
                MessageBox.Show("This type of component cannot be placed in elevation or section view.", customerData.GetApplicationNameVersion());
                return null;
            }

            // Set system id to a default value and set similar parameter to true as default
            bool similar = true;

            AhuProject project = base.CommandImportAhu(customerData, knownTypes);

            if (project != null)
            {
                // Every imported unit gets this SystemID, whatever the file held.
                project.Ahus.ForEach(unit => unit.SystemID = "NOT IN USE");

                // A fresh unit with initialized properties supplies this customer's MagiPartType.
                // Only the first imported unit is compared, and case is ignored.
                BelviLix.Plugins.Revit.AHU.BelviLixAhu revitAhu = new AHU.BelviLixAhu();
                revitAhu.CustomerData = customerData;
                revitAhu.InitializeProperties();

                if (!(project.Ahus[0] as AHU.BelviLixAhu).MagiPartType.ToLower().Equals(revitAhu.MagiPartType.ToLower()))
                {
                    MessageBox.Show("This file is not compatible for " + customerData.ApplicationName + ". Import command will be cancelled.", customerData.GetApplicationNameVersion());
                    project = null;
                }

                // The install dialog is shown here, so the caller gets back a project that has
                // already been offered for install, or null.
                if (project != null)
                {
                    ShowInstallDialog(similar, customerData, project, InstallViewMode.INSERT);
                }
            }
            
            return project;
        }

		/// <summary>
		/// Executes the AHU validation command
		/// </summary>
		/// <param name="customerData">Customer data</param>
		/// <returns>List of ahu that is especially designed to be used with ducts</returns>
		public virtual List<BaseBelviLixAhu> CommandValidateAhu(CustomerData customerData, bool separateInletAndOutlet = false)
		{
            List<BaseBelviLixAhu> ahus = BelviLixMgr.SelectBelviLixAhuOrComponent(app, uiDoc, "Select " + customerData.Customer + " air handling unit", true, customerData, false, separateInletAndOutlet);
            
            if (ahus == null || ahus.Count == 0)
            {
				MessageBox.Show("There is not found any " + customerData.Customer + " part. Validate command will be cancelled.", customerData.GetApplicationNameVersion());
                return null;
            }
			else if (ahus.Find(delegate (BaseBelviLixAhu ahu)
			{
				return !((BelviLixAhu)ahu).IsConnectedToDucts();
			}) != null)
			{
				MessageBox.Show("The selected air handling unit is not connected to ducts. Please connect the air handling unit to ducts. Validate command will be cancelled.", customerData.GetApplicationNameVersion());
				return null;
			}
			else if (ahus.Find(delegate (BaseBelviLixAhu ahu)
			{
				return !((BelviLixAhu)ahu).IsCalculated();
			}) != null)
			{
				MessageBox.Show("The selected air handling unit is not calculated. Please balance ductwork before running this feature. Validate command will be cancelled.", customerData.GetApplicationNameVersion());
				return null;
			}
            else
			{
                // Warnings from all units are joined with a blank line between them. A non-null
                // result means warnings existed and the user confirmed them. No warnings gives an
                // info message and null.
                var warningtexts = new List<string>();
                ahus.ForEach(a =>
                    warningtexts.AddRange(a.Validate(customerData, true))
                );

                if (warningtexts.Count > 0)
                {
                    var warningView = new WarningView() { DataContext = string.Join("\n\n", warningtexts.ToArray()) };
                    if (warningView.ShowDialog() == true)
                    {
                        return ahus;
                    }
                }
                else
                {
                    MessageBox.Show("Selected air handling unit matches to the requirements of the ductworks.", customerData.GetApplicationNameVersion());
                }
            }

            return null;
		}

		/// <summary>
		/// Open up the install dialog after the update project and update accordingly also Revit instance
		/// </summary>
		public override bool OpenUpdateDialog(List<PluginAhu> originalAhus, AhuProject projectOut, CustomerData customerData)
		{
			// The first original unit's Instance is used to read the systems offered in the
			// dialog.
			var revitFirstAhuItem = originalAhus.FirstOrDefault();
			var instance = ((BaseBelviLixAhu)revitFirstAhuItem).Instance;
			bool successfulUpdate = false;

            var vm = new RevitInstallViewModel(customerData, BelviLixMgr.GetBelviLixSystems(uiDoc, instance), projectOut, InstallViewMode.UPDATE, true);

            if (ShowInstallDialog(vm, InstallViewMode.UPDATE) == true)
            {
                // The order matters: first the unit is replaced by its matched output, then its
                // children are removed, and only then the unit itself is removed. After that,
                // InstallProducts places the new set in UPDATE mode.
                foreach (BelviLixAhu originalAhu in originalAhus)
                {
                    var pair = FindPairBySystemType(originalAhu, projectOut.Ahus);
                    if (pair.UpdateAction == UpdateActions.UPDATE)
                    {
                        originalAhu.Replace(pair);
                    }

                    originalAhu.RemoveChildren(uiDoc, app, true);

                    if (pair.UpdateAction == UpdateActions.INSTALL)
                        originalAhu.Remove();
                }

                InstallProducts(vm.AhusAndComponentsVM, InstallViewMode.UPDATE);

                successfulUpdate = true;
            }

            // The view model is disposed whether or not the dialog was confirmed.
            vm.Dispose();

            return successfulUpdate;
		}

        /// <summary>
        /// Executes the AHU update command
        /// </summary>
        /// <param name="customerData">Customer data</param>
        /// <returns>List of created AHUs</returns>
        public AhuProject CommandUpdateAhu(List<BaseBelviLixAhu> ahusToUpdate, CustomerData customerData, bool separateInletAndOutlet = false)
		{
			// Create and generate new session guid
			customerData.SessionGuid = Guid.NewGuid();
            List<BaseBelviLixAhu> ahus = null;

            if (ahusToUpdate != null)
            {
                ahus = new List<BaseBelviLixAhu>();
                ahus.AddRange(ahusToUpdate);
            }
            else
            {
                ahus = BelviLixMgr.SelectBelviLixAhuOrComponent(app, uiDoc, "Select " + customerData.Customer + " air handling unit", true, customerData, false, separateInletAndOutlet);
            }

			// Only null cancels. An empty list gives an empty project.
			if (ahus == null)
            {
				MessageBox.Show("There is not found any " + customerData.Customer + " part. Update command will be cancelled.", customerData.GetApplicationNameVersion());
                return null;
            }

			var projectOut = new AhuProject();
			projectOut.Ahus.AddRange(ahus);

			return projectOut;
        }

		/// <summary>
		/// Executes the AHU info command. This function open up install window as well
		/// </summary>
		/// <param name="customerData">Customer data</param>
		public override void CommandViewAhu(CustomerData customerData)
		{
            List<BaseBelviLixAhu> ahus = BelviLixMgr.SelectBelviLixAhuOrComponent(app, uiDoc, "Select " + customerData.Customer + " air handling unit", false, customerData, true, false);
            if (ahus == null || ahus.Count == 0)
            {
                return;
            }

            // Components do not get their connection systems copied. Only the first selected item
            // is shown.
            if (!ahus[0].IsComponent)
            {
                // Study AHU system types
                ahus[0].CopyConnectionSystems(ahus[0]);
            }

            var project = new AhuProject();
			project.Ahus.Add(ahus[0]);

			ShowInstallDialog(true, customerData, project, InstallViewMode.VIEW);
		}

		/// <summary>
		/// Show window that display values like ahu name, revision and drawing link and ask if user really want to
		/// place ahu via XML.
		/// </summary>
		public void ShowInstallDialog(bool validateSystems, CustomerData customerData, AhuProject project, InstallViewMode viewMode)
        {
            
            var vm = new RevitInstallViewModel(customerData, BelviLixMgr.GetBelviLixSystems(uiDoc, null), project, viewMode, validateSystems);
            if (ShowInstallDialog(vm, viewMode) == true)
            {
                InstallProducts(vm.AhusAndComponentsVM, InstallViewMode.INSERT);
            }
            vm.Dispose();
        }

		private bool? ShowInstallDialog(RevitInstallViewModel autoCADInstallVm, InstallViewMode viewMode)
		{
			// Starts as true, and becomes false if ShowDialog throws.
			bool? dialogRes = true;
			var viewDialog = new RevitInstallView(autoCADInstallVm);
			try
			{
				dialogRes = viewDialog.ShowDialog();
			}
			catch (Exception)
			{
				dialogRes = false;
			}
			return dialogRes;
		}

		private void InstallProducts(List<InstallPluginAhuViewModel> installPluginAhuViewModel, InstallViewMode mode = InstallViewMode.INSERT)
		{
			var ahuSplitted = new List<BelviLixAhu>();
			// To be able to install, we need to update Revit instance to each component
			foreach (var p in installPluginAhuViewModel)
			{
				if (p.Ahu is BelviLixAhu)
				{
					var magiAhu = p.Ahu as BelviLixAhu;

					// If not selected, failue product will be not installed
					if (p.Ahu.Selected)
					{
						// Install main ahu unit
						magiAhu.AddRevitCommandData(uiDoc, app);
						
						if (!InstallProduct(magiAhu))
                        {
							// A failed main-unit install stops the remaining units, but the
							// split-unit linking below still runs.
							break;
                        }
						
						// handle if the ahu has been divided into two placed ahus 
						if (installPluginAhuViewModel.Where(ahu => ahu.Ahu is BelviLixAhu && ahu.Ahu.ID == magiAhu.ID).Count() > 1)
						{
							ahuSplitted.Add(magiAhu);
						}

						// UPDATE with INSTALL installs only selected components. UPDATE with
						// REMOVE copies the placed instance id onto every child with the same ID
						// and rewrites its parameters. INSERT only updates statistics.
						foreach (BelviLixAhuComponent component in magiAhu.Childs)
						{
							component.AddRevitCommandData(uiDoc, app);

							if (mode == InstallViewMode.UPDATE
								&& component.UpdateAction == UpdateActions.INSTALL
								&& component.Selected)
							{
								if (!InstallProduct(component))
                                {
									break;
                                }
							}
							else if (mode == InstallViewMode.UPDATE
									&& component.UpdateAction == UpdateActions.REMOVE)
							{
								// Find correctly selected duct based on ID
								magiAhu.Childs.Cast<BelviLixAhuComponent>().ToList()
											.Where(c => c.ID == component.ID)
											.ToList().ForEach(d => d.ComponentId = component.Instance.Id);

								component.SetDuctComponentParameters(component.Instance, component);
								UpdateStatistics(component);
							}
							else if (mode == InstallViewMode.INSERT)
							{
								UpdateStatistics(component);
							}
						}

						// Update component ids before
						magiAhu.SetComponentIds();
					}

                }
			}

			// This runs only after every install, because Instance is set by installing. Two
			// entries with ID 7 and instances A and B get linked A to B and B to A. If an ID
			// occurs more than twice, the first entry with a different Instance is taken.
			foreach (BelviLixAhu magiAhu in ahuSplitted)
			{
				BelviLixAhu ahuSplitedPair = ahuSplitted.FirstOrDefault(ahu => ahu.ID == magiAhu.ID && !(ahu.Instance == magiAhu.Instance));
				if (ahuSplitedPair != null)
				{
					magiAhu.SetRelatedAhuId(magiAhu.Instance, ahuSplitedPair.Instance);
				}
			}
		}

		/// <summary>
		/// The new unit always takes over the placed Instance of the selected one. It returns true,
		/// and is marked Selected, when the old unit has children waiting for INSTALL or the new
		/// unit has more children. Otherwise it is installed here and false is returned.
		/// </summary>
		protected override bool MapComponentsToAhu(PluginAhu selectedAhu, PluginAhu newAhu)
		{
			var ahu = newAhu as BelviLixAhu;
			ahu.Instance = (selectedAhu as BelviLixAhu).Instance;
			if (selectedAhu.Childs.FindAll(
				(PluginAhu component) => component.UpdateAction == UpdateActions.INSTALL).Count > 0
				|| (newAhu.Childs.Count > selectedAhu.Childs.Count))
			{
				// If there is new duct available which needs to be installed, return true
				newAhu.Selected = true;
				return true;
			}
			else
			{
				ahu.AddRevitCommandData(uiDoc, app);
				ahu.Install();
			}
			return false;
		}
	}
}

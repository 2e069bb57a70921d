/*
 * Acts as the Revit external application for the device plugin: it runs plugin initialization at
 * startup, clears temporary files at shutdown, and offers helpers that add command buttons to a
 * ribbon panel or split button. InitCommand stores the active UI document and application from a
 * command's data, and CommandInsertDevice reads that document, so InitCommand must run first.
 * CommandInsertDevice starts a new session, builds a project holding one plain device, and fills
 * it from a duct or bend the user picks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using Microsoft.Win32;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Exceptions;
using BelviLix.Plugins.Application.Device;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Device; 
using Media = System.Windows.Media;



namespace BelviLix.Plugins.Revit.Device
{
    public class RevitDevicePluginApplication : DevicePluginApplication, IExternalApplication
    {

        protected UIDocument uiDoc;
        protected Autodesk.Revit.ApplicationServices.Application app;

        private RibbonApplication ribbonApplication;
        public RevitDevicePluginApplication(string pluginName, string loggingConfigurationFile) : base(pluginName, loggingConfigurationFile)
        {
        }

        public RibbonPanel CreateRibbonPanel(UIControlledApplication application)
        {
            // ribbonApplication is set only here, so CreateRibbonPanel must run before either
            // AddPluginButtonTo helper.
            ribbonApplication = new RibbonApplication(CustomerData.Customer);
            return ribbonApplication.GetPluginRibbonPanel(application);
        }

        public void AddPluginButtonToPanel(Assembly assembly, RibbonPanel panel, string commandName, string className, Bitmap largeImage = null, Bitmap image = null, string toolTip = null, string longDescription = null, Bitmap toolTipImage = null)
        {
            // The bitmaps are converted to WPF image sources, the form the Revit ribbon button
            // members take.
            ribbonApplication.AddPluginButton(assembly, panel, commandName, className, ribbonApplication.ToImageSource(largeImage), ribbonApplication.ToImageSource(image), toolTip, longDescription, ribbonApplication.ToImageSource(toolTipImage));
        }

        public void AddPluginButtonToSplitButton(Assembly assembly, SplitButton splitButton, string commandName, string className, Bitmap largeImage = null, Bitmap image = null, string toolTip = null, string longDescription = null, Bitmap toolTipImage = null)
        {
            ribbonApplication.AddPluginButton(assembly, splitButton, commandName, className, ribbonApplication.ToImageSource(largeImage), ribbonApplication.ToImageSource(image), toolTip, longDescription, ribbonApplication.ToImageSource(toolTipImage));
        }


        public virtual Result OnStartup(UIControlledApplication application)
        {
            try
            {
                // An exception during initialization is shown to the user and reported to Revit as
                // a failed startup instead of escaping.
                Initialize();
            }
            catch (Exception ex)
            {
                ShowException(ex, PluginName);
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        public virtual Result OnShutdown(UIControlledApplication application)
        {
            // Clears the application's temporary files, including the temp location the device
            // code reads its product database path from.
            CustomerData.ApplicationTempFilesClear();
            return Result.Succeeded;
        }

        public RibbonPanel GetPluginRibbonPanel(UIControlledApplication application)
        {
            RibbonPanel ribbonPanel = null;
            try
            {
                // Revit throws an ArgumentException when a panel with this name already exists on
                // the tab.
                ribbonPanel = application.CreateRibbonPanel(Tab.AddIns, CustomerData.Customer);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // Panel already exists; use existing
                IList<RibbonPanel> existingPanels = application.GetRibbonPanels(Tab.AddIns);
                // Keeps the last panel whose name equals the customer name; null is returned if
                // none matches.
                foreach (RibbonPanel rPan in existingPanels)
                {
                    if (rPan.Name.Equals(CustomerData.Customer))
                    {
                        ribbonPanel = rPan;
                    }
                }
            }
            return ribbonPanel;
        }


        public void AddPluginButton(Assembly assembly, RibbonPanel panel, string commandName, string className, Media.ImageSource largeImage = null,
            Media.ImageSource image = null, string toolTip = null, string longDescription = null, Media.ImageSource toolTipImage = null)
        {
            // The internal button name is the command name with all spaces removed, so "Insert
            // Device" becomes "InsertDevice"; Revit needs this name to be unique within the panel.
            PushButton newButton = panel.AddItem(new PushButtonData(commandName.Replace(" ", string.Empty), commandName, assembly.Location, className)) as PushButton;
            newButton.Image = image;
            newButton.LargeImage = largeImage;
            newButton.ToolTip = toolTip;
            newButton.LongDescription = longDescription;
            newButton.ToolTipImage = toolTipImage;
        }

        public void AddPluginButton(Assembly assembly, SplitButton splitButton, string commandName, string className, Media.ImageSource largeImage = null,
                Media.ImageSource image = null, string toolTip = null, string longDescription = null, Media.ImageSource toolTipImage = null)
        {
            // Here the internal name is only trimmed, so inner spaces stay: " Insert Device "
            // becomes "Insert Device".
            PushButtonData buttonCommand = new PushButtonData(commandName.Trim(), commandName, assembly.Location, className);
            buttonCommand.ToolTip = toolTip;
            buttonCommand.LongDescription = longDescription;
            buttonCommand.Image = image;
            buttonCommand.LargeImage = largeImage;
            buttonCommand.ToolTipImage = toolTipImage;
            splitButton.AddPushButton(buttonCommand);
        }


        public int InitCommand(ExternalCommandData commandData)
        {
            // Stores the active document and application for later commands; CommandInsertDevice
            // reads uiDoc.
            uiDoc = commandData.Application.ActiveUIDocument;
            app = commandData.Application.Application;
            return 0;
        }

        public override DeviceProject CommandInsertDevice(ref bool validateSystems, CustomerData customerData)
        {
            // Each insert gets a fresh session GUID on the shared customer data, and system
            // validation is switched off for the caller.
            customerData.SessionGuid = Guid.NewGuid();
            validateSystems = false;
            DeviceProject newProject = new DeviceProject();
            PluginDevice newDev = new PluginDevice();
            newDev.CustomerData = customerData;
            newProject.Devices.Add(newDev);

            try
            {
                // The prompt lets the user press Esc to go on without duct data; the new device is
                // the only entry, at index 0.
                BelviLixMgr.GetDataFromDuctOrBend(uiDoc, "Select duct or bend where device will be connected or continue without data by pressing Esc button", newProject.Devices[0], customerData, false);
            }
            catch (ApplicationException ex)
            {
                throw ex;
            }

            return newProject;
        }
    }
}

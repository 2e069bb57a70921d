using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Application.Converters;
using Media = System.Windows.Media;

namespace BelviLix.Plugins.Revit
{
    /// <summary>
    /// Ribbon helper shared by the plug-in applications: one panel on the Add-Ins tab named after
    /// the customer, and the buttons the applications put on it.
    /// </summary>
    public class RibbonApplication
    {
        private readonly string customer;

        public RibbonApplication(string customer)
        {
            this.customer = customer;
        }

        /// <summary>
        /// Creates the customer's panel, or returns the one already on the tab.
        /// </summary>
        public RibbonPanel GetPluginRibbonPanel(UIControlledApplication application)
        {
            RibbonPanel ribbonPanel = null;
            try
            {
                ribbonPanel = application.CreateRibbonPanel(Tab.AddIns, customer);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                IList<RibbonPanel> existingPanels = application.GetRibbonPanels(Tab.AddIns);
                foreach (RibbonPanel rPan in existingPanels)
                {
                    if (rPan.Name.Equals(customer))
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
            PushButtonData buttonCommand = new PushButtonData(commandName.Trim(), commandName, assembly.Location, className);
            buttonCommand.ToolTip = toolTip;
            buttonCommand.LongDescription = longDescription;
            buttonCommand.Image = image;
            buttonCommand.LargeImage = largeImage;
            buttonCommand.ToolTipImage = toolTipImage;
            splitButton.AddPushButton(buttonCommand);
        }

        /// <summary>
        /// A missing bitmap gives no image.
        /// </summary>
        public Media.ImageSource ToImageSource(Bitmap bitmap)
        {
            return BitmapToImageSource.Convert(bitmap);
        }
    }
}

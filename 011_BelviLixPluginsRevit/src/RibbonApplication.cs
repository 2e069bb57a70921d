using System.Drawing;
using System.Reflection;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Application.Converters;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Revit.Device;
using Media = System.Windows.Media;

namespace BelviLix.Plugins.Revit
{
    /// <summary>
    /// Ribbon helper shared by the plug-in applications: one panel on the Add-Ins tab named after
    /// the customer, and the buttons the applications put on it. The panel and button logic is
    /// RevitDevicePluginApplication's, the image conversion BitmapToImageSource's.
    /// </summary>
    public class RibbonApplication
    {
        private readonly RevitDevicePluginApplication ribbon;

        public RibbonApplication(string customer)
        {
            ribbon = new RevitDevicePluginApplication(customer, null) { CustomerData = new CustomerData { Customer = customer } };
        }

        /// <summary>
        /// Creates the customer's panel, or returns the one already on the tab.
        /// </summary>
        public RibbonPanel GetPluginRibbonPanel(UIControlledApplication application)
        {
            return ribbon.GetPluginRibbonPanel(application);
        }

        public void AddPluginButton(Assembly assembly, RibbonPanel panel, string commandName, string className, Media.ImageSource largeImage = null,
            Media.ImageSource image = null, string toolTip = null, string longDescription = null, Media.ImageSource toolTipImage = null)
        {
            ribbon.AddPluginButton(assembly, panel, commandName, className, largeImage, image, toolTip, longDescription, toolTipImage);
        }

        public void AddPluginButton(Assembly assembly, SplitButton splitButton, string commandName, string className, Media.ImageSource largeImage = null,
            Media.ImageSource image = null, string toolTip = null, string longDescription = null, Media.ImageSource toolTipImage = null)
        {
            ribbon.AddPluginButton(assembly, splitButton, commandName, className, largeImage, image, toolTip, longDescription, toolTipImage);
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

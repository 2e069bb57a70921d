using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xml.Serialization;
using BelviLix.Plugins.Models.Ventilation;

namespace BelviLix.Plugins
{
    /// <summary>
    /// Helpers shared by the plug-ins.
    /// </summary>
    public static partial class Utils
    {
        /// <summary>
        /// The application's folder in the user's temp folder (created when missing), without a
        /// trailing separator, as CustomerData.GetApplicationTempFilePath uses it.
        /// </summary>
        public static string GetApplicationTempPath(string applicationName)
        {
            string tempPath = Path.GetTempPath() + applicationName;
            Directory.CreateDirectory(tempPath);
            return tempPath;
        }

        /// <summary>
        /// Reads an air device, or one of its kinds (damper, silencer, climate beam), from the
        /// metadata it was stored with; the root element names the kind. Empty metadata gives
        /// null.
        /// </summary>
        public static AirDevice DeserializeToProduct(string metaData)
        {
            if (string.IsNullOrEmpty(metaData))
            {
                return null;
            }
            string rootName = XElement.Parse(metaData).Name.LocalName;
            Type productType = new[] { typeof(AirDevice), typeof(FlowDamper), typeof(FireDamper), typeof(Silencer), typeof(ClimateBeam) }
                .First(t => t.GetCustomAttribute<XmlRootAttribute>().ElementName == rootName);
            return (AirDevice)new XmlSerializer(productType).Deserialize(new StringReader(metaData));
        }

        /// <summary>
        /// All descendants of the given type in the visual tree, depth first.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                yield break;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T descendant in FindVisualChildren<T>(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using BelviLix.Plugins.Models;
using Stats = BelviLixPluginStatistics;

namespace BelviLix.Plugins.Application.Hood
{
    /// <summary>
    /// Platform-neutral base of the hood plug-in. The hood is chosen in the hood selection
    /// software, which saves it to a file; the insert command reads that file and hands the hood
    /// to the platform's HoodService.
    /// </summary>
    public abstract class HoodApplication : BasePluginApplication
    {
        public HoodApplication(string pluginName, string loggingConfigurationFile) : base(pluginName, loggingConfigurationFile)
        {
        }

        /// <summary>
        /// The platform's service; set once at start-up and shared by the commands.
        /// </summary>
        public static HoodService HoodService { get; set; }

        public abstract string GetPlatformName();

        public abstract string GetPlatformVersion();

        /// <summary>
        /// Lets the user pick the saved hood and inserts it. A system the hood names that is not
        /// among the offered ones (key 0 is "no system") is dropped. An inserted hood is counted in
        /// the statistics.
        /// </summary>
        public void CommandInsert(Version pluginVersion, Dictionary<int, string> supplySystems, Dictionary<int, string> extractSystems)
        {
            string fileName;
            using (var dialog = new System.Windows.Forms.OpenFileDialog() { Title = "Insert hood", Filter = "Hood files (*.xml)|*.xml" })
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                fileName = dialog.FileName;
            }

            try
            {
                var hood = ReadHood(fileName, supplySystems, extractSystems);
                string productCode = HoodService.InsertHood(hood);
                if (productCode != null)
                    AddStatistics(Stats.Action.Insert, productCode, string.Empty, GetPlatformName(), GetPlatformVersion());
            }
            catch (Exception ex)
            {
                ShowException(ex, CustomerData.GetApplicationNameVersion());
            }
        }

        /// <summary>
        /// Reads a hood file; its systems must be among the offered ones, else they become 0.
        /// </summary>
        private static BelviLix.Plugins.Models.Hood.Hood ReadHood(string fileName, Dictionary<int, string> supplySystems, Dictionary<int, string> extractSystems)
        {
            var hood = XmlSerializeUtils.DeserializeObject<BelviLix.Plugins.Models.Hood.Hood>(File.ReadAllText(fileName));
            if (!supplySystems.ContainsKey(hood.SupplySystemId))
                hood.SupplySystemId = 0;
            if (!extractSystems.ContainsKey(hood.ExtractSystemId))
                hood.ExtractSystemId = 0;
            return hood;
        }
    }
}

/*
 * Base class for a plugin command that holds the plugin name, logging configuration file and
 * customer data, and owns a statistics object that records telemetry. The constructor starts
 * statistics straight away, and Initialize loads the log4net configuration and starts statistics
 * again; Close flushes them. AddStatistics builds a record from the given product and platform
 * values, CustomerData and the installed application version, then files it as an insert or an
 * update depending on the action. The version and title helpers read metadata from whichever
 * assembly calls them, and derived classes override the virtual hooks.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Diagnostics;
using log4net;
using log4net.Config;
using BelviLix.Plugins.Models;

namespace BelviLix.Plugins.Application
{
    public abstract class BasePluginApplication
    {
        public BasePluginApplication(string pluginName, string loggingConfigurationFile)
        {
            PluginName = pluginName;
            LoggingConfigurationFileName = loggingConfigurationFile;
            // Each command makes its own instance: its statistics start with it.
            DBPluginStats = new BelviLixPluginStatistics.BelviLixPluginStatistics();
            InitializeStatsDB();
        }

        public string LoggingConfigurationFileName { get; set; }
        public string PluginName { get; set; }
        /// <summary>
        /// Must be set before AddStatistics is called, because the statistics record reads several
        /// of its fields.
        /// </summary>
        public CustomerData CustomerData { get; set; }
        public BelviLixPluginStatistics.BelviLixPluginStatistics DBPluginStats { get; set; }

        /// <summary>
        /// Logs the message, source and stack trace through log4net, which reaches an output only
        /// once Initialize has loaded a configuration, then shows the message in a modal box titled
        /// with the given name and version.
        /// </summary>
        public void ShowException(Exception ex, string applicationNameVersion)
        {
            ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            log.ErrorFormat("Exception: {0} {1} {2}", ex.Message, ex.Source, ex.StackTrace);
            MessageBox.Show(ex.Message, applicationNameVersion);
        }

        public virtual void Initialize()
        {
            // A null or empty file name leaves log4net unconfigured; otherwise the path is the
            // installation directory joined to the file name with a backslash.
            if (!string.IsNullOrEmpty(LoggingConfigurationFileName))
            {
                XmlConfigurator.Configure(new Uri(InstallationInfo.GetInstance().GetInstallationDirectory() + "\\" + LoggingConfigurationFileName));
            }
            DBPluginStats.InitializeStatistics(BelviLixPluginStatistics.TelemetryServer.Production);
        }

        public virtual void Close()
        {
            DBPluginStats.FlushStatistics();
        }

        public void InitializeStatsDB()
        {
            DBPluginStats.InitializeStatistics(BelviLixPluginStatistics.TelemetryServer.Production);
        }

        public void CloseStatsDB()
        {
            DBPluginStats.FlushStatistics();
        }

        /// <summary>
        /// Insert goes to the insert statistics and Open, Save and Uninstall go to the update
        /// statistics; for any other action value a record is built but not recorded.
        /// </summary>
        public void AddStatistics(BelviLixPluginStatistics.Action action, string productCode, string productVariantCode, string platform, string platformVersion)
        {
            BelviLixPluginStatistics.PluginStats stat = CreateStatistics(action, platform, platformVersion, productCode, productVariantCode);
            switch (action)
            {
                case BelviLixPluginStatistics.Action.Insert:
                    DBPluginStats.AddInsertStatistics(stat);
                    break;
                case BelviLixPluginStatistics.Action.Open:
                case BelviLixPluginStatistics.Action.Save:
                case BelviLixPluginStatistics.Action.Uninstall:
                    DBPluginStats.AddUpdateStatistics(stat);
                    break;
            }
        }

        /// <summary>
        /// Returns the plugin assembly version
        /// </summary>
        public string GetAssemblyPluginVersion(string format)
        {
            Version v = Assembly.GetCallingAssembly().GetName().Version;
            switch (format)
            {
                case "{0}.{1}.{2}":
                    return string.Format(format, v.Major, v.Minor, v.Build);
                case "{0}{1}{2}":
                    return string.Format(format, v.Major, v.Minor.ToString().PadLeft(2, '0'), v.Build.ToString().PadLeft(2, '0'));
                default:
                    return v.ToString();
            }
        }

        /// <summary>
        /// Returns the plugin assembly version
        /// </summary>
        public Version GetAssemblyPluginVersion()
        {
            return Assembly.GetCallingAssembly().GetName().Version;
        }


        /// <summary>
        /// Returns the assembly title of the plugin application
        /// </summary>
        public string GetAssemblyTitle()
        {
            // The calling assembly must carry an AssemblyTitleAttribute, because Title is read
            // directly from the result.
            AssemblyTitleAttribute title = ((AssemblyTitleAttribute)AssemblyTitleAttribute.GetCustomAttribute(Assembly.GetCallingAssembly(), typeof(AssemblyTitleAttribute), false));
            return title.Title;
        }

        /// <summary>
        /// Returns the version of the host application.
        /// </summary>
        public virtual int GetBelviLixVersion()
        {
            return 0;
        }

        /// <summary>
        /// Writes a log comment.
        /// </summary>
        public virtual void WriteLogComment(Exception e, string comment)
        {
        }

        /// <summary>
        /// Creates the statistics data
        /// </summary>
        /// <param name="action">Telemetry action that is being performed</param>
        /// <param name="platform">BelviLix, AutoCAD, Revit, etc.</param>
        /// <param name="platformVersion">Version number of the platform</param>
        /// <param name="productCode">Product code of the component</param>
        /// <param name="productVariantCode">Variant code of the component</param>
        private BelviLixPluginStatistics.PluginStats CreateStatistics(BelviLixPluginStatistics.Action action, string platform, string platformVersion, string productCode, string productVariantCode)
        {
            // Reads CustomerData, so this throws if CustomerData is null; PluginVersion comes from
            // the installed application, not from the calling assembly.
            return new BelviLixPluginStatistics.PluginStats()
            {
                Action = action,
                ManufacturerName = CustomerData.Customer,
                ManufacturerId = CustomerData.ManufacturerId,
                ModuleName = CustomerData.ModuleName,
                Platform = platform,
                PlatformVersion = platformVersion,
                PluginName = CustomerData.ApplicationName,
                PluginVersion = InstallationInfo.GetInstance().GetApplicationVersion().ToString(),
                ProductCode = productCode,
                VariantCode = productVariantCode
            };
        }
    }
}

/*
 * Starts a device application with a logging configuration file placed in the installation
 * directory. The test checks that log4net writes through that file's appender, how statistics
 * actions map to pending records, and that Close empties the pending list.
 */
using System;
using System.IO;
using BelviLix.Plugins;
using BelviLix.Plugins.Application.Device;
using BelviLix.Plugins.Models;
using log4net;
using Security.Tests.P005Models;
using Xunit;
using Stats = BelviLixPluginStatistics;

namespace Security.Tests.P007
{
    public class BasePluginApplicationTests
    {
        internal static DevicePluginApplication NewApp(string loggingFile = null)
        {
            // The second argument names a log4net configuration file; the test puts it in the
            // installation directory, where Initialize reads it.
            return new DevicePluginApplication("Test plugin", loggingFile)
            {
                CustomerData = new CustomerData { Customer = "Vendor", ManufacturerId = "M1", ModuleName = "Mod", ApplicationName = "App" }
            };
        }

        [WpfFact]
        public void StartUpConfiguresLoggingFromPluginFileAndCloseFlushesStatistics()
        {
            string log = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            string config = Guid.NewGuid() + ".log4net";
            string configPath = Path.Combine(InstallationInfo.GetInstance().GetInstallationDirectory(), config);
            // One file appender writing the bare message at every level, so the test can search
            // the log file for its text.
            File.WriteAllText(configPath, "<log4net><appender name='f' type='log4net.Appender.FileAppender'><file value='" + log +
                "'/><layout type='log4net.Layout.PatternLayout'><conversionPattern value='%message%newline'/></layout></appender>" +
                "<root><level value='ALL'/><appender-ref ref='f'/></root></log4net>");
            var app = NewApp(config);
            // Statistics go to a fresh temp file.
            app.DBPluginStats.StatisticsFile = Path.GetTempFileName();
            try
            {
                app.Initialize();
                LogManager.GetLogger(typeof(BasePluginApplicationTests)).Error("logged through the plug-in file");
                // Shutdown flushes and closes the appenders, so the log file is complete before it
                // is read.
                LogManager.Shutdown();
                Assert.Contains("logged through the plug-in file", File.ReadAllText(log));

                app.AddStatistics(Stats.Action.Insert, "P1", "V1", "Revit", "2021");
                // A Save action is recorded with the kind "update".
                app.AddStatistics(Stats.Action.Save, "P2", "V2", "Revit", "2021");
                Assert.Equal(new[] { "insert", "update" }, new[] { app.DBPluginStats.Pending[0].Kind, app.DBPluginStats.Pending[1].Kind });
                // The manufacturer name comes from CustomerData.Customer.
                Assert.Equal("Vendor", app.DBPluginStats.Pending[0].ManufacturerName);

                app.Close();
                // Close sends the pending records, leaving none queued.
                Assert.Empty(app.DBPluginStats.Pending);
            }
            finally
            {
                File.Delete(configPath);
            }
        }
    }
}

using System.Diagnostics;
using System.IO;

namespace BelviLix.Plugins.Services
{
    /// <summary>
    /// Asks the updater program installed beside the plug-in whether an update of the plug-in is
    /// pending. Check returns the number of updates the updater reports pending or started (the
    /// caller stops its command on a positive answer), 0 when no updater is installed and -1 when
    /// the updater gave no readable answer.
    /// </summary>
    public class Updater
    {
        private readonly string updaterPath;
        private readonly string platform;
        private readonly string pluginName;
        private readonly string customerName;
        private readonly bool silent;

        /// <param name="silent">A check the user did not ask for shows nothing when no update is found.</param>
        public Updater(string updaterPath, string platform, string pluginName, string customerName, bool silent)
        {
            this.updaterPath = updaterPath;
            this.platform = platform;
            this.pluginName = pluginName;
            this.customerName = customerName;
            this.silent = silent;
        }

        /// <param name="demand">The user asked for the check.</param>
        public int Check(bool demand)
        {
            if (!File.Exists(updaterPath))
                return 0;

            var arguments = "\"" + platform + "\" \"" + pluginName + "\" \"" + customerName + "\"" + (demand ? " demand" : string.Empty) + (silent && !demand ? " silent" : string.Empty);
            var startInfo = new ProcessStartInfo(updaterPath, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };

            using (var process = Process.Start(startInfo))
            {
                var answer = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                int pending;
                if (process.ExitCode != 0 || !int.TryParse(answer.Trim(), out pending))
                    return -1;
                return pending;
            }
        }
    }
}

// Stand-in for the Dalvivia AHU configurator server: starts ConfiguratorServer on this machine and,
// with --register, points the plug-in's settings (HKLM SOFTWARE\Dalvivia\BelviLix plugin, values
// ConfiguratorUrl and ApiUrl) at it and registers the plug-in's shared parameter file (012's
// BelviLixSharedParameters.txt, copied beside this program) where 012 reads its path (HKCU
// Software\Welvidor Oy\BelviLix-RS\2022_r2019, value SharedParameterFile), as the plug-in's
// installer does.
using System;
using System.IO;
using Microsoft.Win32;

namespace DalviviaConfigurator
{
    public static class Program
    {
        public const string PluginRegistryKey = @"SOFTWARE\Dalvivia\BelviLix plugin";

        public static void Main(string[] args)
        {
            var port = args.Length > 0 && args[0] != "--register" ? args[0] : "8071";
            using (var server = new ConfiguratorServer("http://localhost:" + port + "/"))
            {
                server.Start();
                if (Array.IndexOf(args, "--register") >= 0)
                    Register(server);
                Console.WriteLine("Configurator: " + server.WebApplicationUrl);
                Console.WriteLine("API: " + server.ApiUrl);
                Console.WriteLine("Press Enter to stop.");
                // Without a console to read (input closed), it serves until it is ended.
                if (Console.ReadLine() == null)
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }

        public static void Register(ConfiguratorServer server)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(PluginRegistryKey))
            {
                key.SetValue("ConfiguratorUrl", server.WebApplicationUrl);
                key.SetValue("ApiUrl", server.ApiUrl);
            }
            RegisterSharedParameterFile();
        }

        public static void RegisterSharedParameterFile()
        {
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Welvidor Oy\BelviLix-RS\2022_r2019", "SharedParameterFile",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelviLixSharedParameters.txt"));
        }
    }
}

// Stand-in for the plug-in updater program (PluginUpdater.exe) that is installed beside the
// plug-in and checks the maker's update service. That service can't be had here: this stand-in
// reads the request and always answers that no update is pending.
using System;

namespace PluginUpdater
{
    public static class Program
    {
        // Arguments: platform, plug-in name, customer, then "demand" when the user asked for the check.
        // Answer on standard output: the number of updates pending or started.
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: PluginUpdater <platform> <plugin name> <customer> [demand] [silent]");
                return 2;
            }
            Console.WriteLine(0);
            return 0;
        }
    }
}

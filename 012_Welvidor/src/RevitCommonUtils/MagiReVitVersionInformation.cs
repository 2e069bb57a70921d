/*
 * Two static methods return hard-coded strings: a registry key path under HKEY_CURRENT_USER that
 * ends in a backslash, and an application key name.
 */
using Microsoft.Win32;

namespace Welvidor.RevitCommonUtils
{
    public class MagiRevitVersionInformation
    {
        public static string getBelvilixRegistryKeyName()
        {
            string result = @"HKEY_CURRENT_USER\Software\Welvidor Oy\BelviLix-RS\";
            return result;
        }
        
        public static string getAppRegKey()
        {
            string result = "2022_r2019";            
            return result;
        }
    }
}

/*
 * Static helpers that read and write string values in the Windows registry by full key path. Any
 * exception is shown in an error message box owned by the application's main window, and the
 * method returns false instead of throwing.
 */
using System;
using System.Windows;
using Microsoft.Win32;

namespace BelviLix.Plugins.Application.Models
{
    public static class Registry
    {
        public static bool ReadString(string keyName, string valueName, ref string value)
        {
            try
            {
                string s = null;
                // Yields null when the key or value is missing, and the cast throws for a
                // non-string value such as a DWORD, which the catch turns into a message box; the
                // ref value changes only on success.
                s = (string)Microsoft.Win32.Registry.GetValue(keyName, valueName, null);

                if (s != null)
                {
                    value = string.Copy(s);
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(System.Windows.Application.Current.MainWindow, ex.Message, "Windows registry handling error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        public static bool WriteString(string keyName, string valueName, string value)
        {
            try
            {
                Microsoft.Win32.Registry.SetValue(keyName, valueName, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show(System.Windows.Application.Current.MainWindow, ex.Message, "Windows registry handling error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
    }
}

/*
 * Opens a user guide for the customer application held in CustomerData.CustomerSpecificData. Open
 * builds a path under the common application data folder from its Customer and ApplicationName.
 * OpenHelp checks that the file exists and hands the path to Process.Start. Any failure comes back
 * to the caller as a general Exception wrapping the cause.
 */
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace BelviLix.Plugins.Models
{
    public static class HelpManager
    {
        public static void Open(string fileName)
        {
            try
            {
                OpenHelp(GetHelpFile(fileName));
            }
            catch (FileNotFoundException fnfEx)
            {
                // A missing file gets its own message, and the FileNotFoundException from OpenHelp
                // stays available as the inner exception.
                throw new Exception("User guide could not be located.", fnfEx);
            }
            catch (Exception ex)
            {
                throw new Exception($"Could not open the {CustomerData.CustomerSpecificData.ApplicationName} user guide.", ex);
            }
        }

        private static void OpenHelp(string filePath)
        {
            if (File.Exists(filePath))
            {
                System.Diagnostics.Process.Start(filePath);
            }
            else
            {
                throw new FileNotFoundException($"The file {filePath} doesn't exist.");
            }
        }

        private static string GetHelpFile(string helpFileName, bool allowCloseMatches = false)
        {
            var helpFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\" + CustomerData.CustomerSpecificData.Customer + "\\" + CustomerData.CustomerSpecificData.ApplicationName + "\\";
            var fullPath = helpFilePath + helpFileName;

            // Open uses the default, so the path returns here without any existence check;
            // OpenHelp does that check.
            if (!allowCloseMatches)
            {
                return fullPath;
            }

            if (File.Exists(fullPath))
            {
                return fullPath;
            }
            // When close matches are allowed, this falls back to the first file in the folder
            // whose full path, compared in lower case, ends in .pdf and contains guide or help.
            var pdfFile = Directory.GetFiles(helpFilePath).ToList().FirstOrDefault(item => item.ToLower().EndsWith(".pdf") && (item.ToLower().Contains("guide") || item.ToLower().Contains("help")));

            if (!string.IsNullOrEmpty(pdfFile))
            {
                fullPath = pdfFile;
            }
            return fullPath;
        }
    }
}

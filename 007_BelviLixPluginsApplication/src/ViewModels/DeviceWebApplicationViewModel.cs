/*
 * Holds the parameters of a web device selection, builds the form-style body sent to the web
 * application from them, and fetches a result string from DownloadUri. The Download command's
 * can-execute check performs the fetch itself and enables the command only when the text contains
 * "ProductCode". Execute fetches again and throws if no result text is held. Fetches run on the
 * calling thread. The caller flag chooses the "Revit" or "AutoCAD" prefix of the CID field.
 */
using System;
using System.Text;
using System.Net;
using System.Threading;
using Welvidor;
using Welvidor.WPFAPI.Utils;
using Welvidor.WPFAPI.ViewModels;
using BelviLix.Plugins.Models;
using System.Windows;

namespace BelviLix.Plugins.Application.ViewModels
{
    public class DeviceWebApplicationViewModel : VMBase
    {
        public DeviceWebApplicationViewModel(string applicationName, bool callerIsRevitPlugin)
        {
            this.applicationName = applicationName;
            this.revit = callerIsRevitPlugin;

            // Both delegates go through RunDownload, so every can-execute evaluation issues a web
            // request.
            Download = new RelayCommand(p => RunDownload(), p => CanDownload());
        }
        private bool revit;
        /// <summary>
        /// Written only by DownloadFile; a failed request leaves the previous value in place
        /// because the exception is swallowed before assignment.
        /// </summary>
        private string downloadingResults = string.Empty;
        private string applicationName = string.Empty;

        public string Address { get; set; }
        public string LogOutAddress { get; set; }
        public string DownloadUri { get; set; }
        public RelayCommand Download { get; set; }
        public string SessionID { get; set; }
        public string ShapeID { get; set; }
        public string Diameter_mm { get; set; }
        public string Width_mm { get; set; }
        public string Height_mm { get; set; }
        public string Sound_dB { get; set; }
        public string SpecialName { get; set; }
        public string SpecialValue { get; set; }
        public string AirFlow_ls { get; set; }

        public string DownloadingResults
        {
            get { return downloadingResults; }
            private set { }
        }
        public string HelpText 
        { 
            get 
            {
                return "Select silencer and then click Continue to import the silencer into CAD drawing.";
            } 
        }
        public Visibility UserCodeVisibility
        {
            get 
            {
                return System.Windows.Visibility.Visible;
            }
        }
        public string UserCodeText 
        { 
            get 
            {
                return "User code for selected device";
            } 
        }
        public string UserCode { get; set; }

        /// <summary>
        /// Gives "name - version", using "BelviLix plugin" when no name was given and an empty
        /// version when InstallationInfo has no instance, for example "BelviLix plugin - ".
        /// </summary>
        public string DialogsTitle
        {
            get
            {
                string installationName = "BelviLix plugin";
                if(string.IsNullOrEmpty(applicationName) == false)
                {
                    installationName = applicationName;
                }

                string version = string.Empty;

                if(InstallationInfo.GetInstance() != null)
                {
                    version = InstallationInfo.GetInstance().GetApplicationVersion().ToString();
                }
                return installationName + " - "+ version;
            }

        }
        /// <summary>
        /// Pairs are joined as key=value with "&amp;" in a fixed order, and null or empty values
        /// are left out entirely; the text is returned as UTF-8 bytes.
        /// </summary>
        public byte[] GetPostData()
        {
            string result = string.Empty;
            result = AddPostDataItem(result, "CON", ShapeID);
            result = AddPostDataItem(result, "DMM", Diameter_mm);
            result = AddPostDataItem(result, "WMM", Width_mm);
            result = AddPostDataItem(result, "HMM", Height_mm);
            result = AddPostDataItem(result, "AF", AirFlow_ls);
            if (!string.IsNullOrEmpty(Sound_dB))
            {
                string[] SREIntegerOctaveNames = new string[] { "LW63", "LW125", "LW250", "LW500", "LW1K", "LW2K", "LW4K", "LW8K" };
                // Space-separated levels map in order onto the eight octave keys, and items past
                // the eighth are ignored. Example: "40 45.5 x" gives LW63=40&LW125=45.5&LW250=x.
                // With "40  45", the empty middle item still consumes LW125, AddPostDataItem drops
                // it, and 45 goes to LW250.
                string[] splitted = Sound_dB.Split(' ');
                int ind = 0;
                foreach (string item in splitted) 
                {
                    if (ind < SREIntegerOctaveNames.Length)
                    {
                        float test = 0;
                        int test2 = 0;
                        if (float.TryParse(item, out test))
                        {
                            // A parsed float is written back with float.ToString, so its text
                            // follows the current culture's formatting.
                            result = AddPostDataItem(result, SREIntegerOctaveNames[ind++], test.ToString());
                        }
                        else if (int.TryParse(item, out test2))
                        {
                            result = AddPostDataItem(result, SREIntegerOctaveNames[ind++], test2.ToString());
                        }
                        else
                        {
                            result = AddPostDataItem(result, SREIntegerOctaveNames[ind++], item);
                        }
                    }
                }              
            }
            result = AddPostDataItem(result, "SID", SessionID);
            string systemtype = revit == true ? "Revit" : "AutoCAD";
            // If the version is null, ?. yields null and CID holds only the platform prefix.
            result = AddPostDataItem(result, "CID", systemtype + InstallationInfo.GetInstance().GetApplicationVersion()?.ToString());

            // Adds an extra pair under a caller-chosen key; it is dropped if SpecialValue is
            // empty.
            if (!string.IsNullOrEmpty(SpecialName))
                result = AddPostDataItem(result, SpecialName, SpecialValue);

            return Encoding.UTF8.GetBytes(result);
        }
        /// <summary>
        /// Example: ("CON=1", "DMM", "125") gives "CON=1&amp;DMM=125", an empty item returns result
        /// unchanged, and the first pair gets no leading "&amp;".
        /// </summary>
        internal static string AddPostDataItem(string result, string command, string item)
        {
            if (!string.IsNullOrEmpty(item))
            {
                if (result.Length > 0)
                    result += "&";
                result += command + "=" + item;
            }
            return result;
        }

        private bool RunDownload()
        {
            // Throws when no result text is held. Because downloadingResults keeps its last value,
            // a failed fetch after an earlier success does not throw here.
            if (!RunDownloadWithTimeout(new ThreadStart(DownloadFile), TimeSpan.FromMilliseconds(20000)) || string.IsNullOrEmpty(downloadingResults))
            {
                throw new Exception("Failed to start the data transmission from web application. Operation can’t be started before last step of dimensioning is finished.");
            }

            return true;
        }

        /// <summary>
        /// Any exception from RunDownload disables the command; otherwise it is enabled only when
        /// the fetched text contains "ProductCode".
        /// </summary>
        private bool CanDownload()
        {
            try
            {
                RunDownload();
                if (!string.IsNullOrEmpty(DownloadingResults))
                {
                    return DownloadingResults.Contains("ProductCode");
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        private void DownloadFile()
        {
            // Does nothing when DownloadUri is empty, and request or URI errors are swallowed.
            if (!string.IsNullOrEmpty(DownloadUri))
            {
                using (WebClient client = new WebClient())
                {
                    try
                    {
                        client.Encoding = Encoding.UTF8;
                        downloadingResults = client.DownloadString(new Uri(DownloadUri));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private bool RunDownloadWithTimeout(ThreadStart threadStart, TimeSpan timeout)
        {
            DownloadFile();
            return true;
        }
    }
}

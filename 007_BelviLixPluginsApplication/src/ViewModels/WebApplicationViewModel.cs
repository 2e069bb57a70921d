using System;
using System.Text;
using System.Net;
using Welvidor.WPFAPI.Utils;
using Welvidor.WPFAPI.ViewModels;
using BelviLix.Plugins.Models;
using static BelviLix.Plugins.Application.ViewModels.DeviceWebApplicationViewModel;

namespace BelviLix.Plugins.Application.ViewModels
{
    /// <summary>
    /// View model behind the web tool window for air handling units. It builds the form data posted
    /// to the tool and fetches the selection result from DownloadUri.
    /// </summary>
    public class WebApplicationViewModel : VMBase
    {
        public WebApplicationViewModel(string applicationName, bool callerIsRevitPlugin)
        {
            this.applicationName = applicationName;
            this.revit = callerIsRevitPlugin;

            Download = new RelayCommand(p => RunDownload(), p => CanDownload());
        }
        private bool revit;
        private string applicationName = string.Empty;

        public string Address { get; set; }
        public string LogOutAddress { get; set; }
        public string DownloadUri { get; set; }
        public RelayCommand Download { get; set; }
        public string SessionID { get; set; }
        public string AirFlowSupply_ls { get; set; }
        public string AirFlowExtract_ls { get; set; }
        public string PressureDropSupply_Pa { get; set; }
        public string PressureDropExtract_Pa { get; set; }
        public string PressureDropOutdoor_Pa { get; set; }
        public string PressureDropExhaust_Pa { get; set; }
        public string SpecialName { get; set; }
        public string SpecialValue { get; set; }
        public string PostAction { get; set; }
        public string ProjectID { get; set; }
        public string AhuID { get; set; }

        /// <summary>
        /// The window title, "name - version"; an empty application name gives the default name.
        /// </summary>
        public string DialogsTitle
        {
            get
            {
                string name = string.IsNullOrEmpty(applicationName) ? "BelviLix plugin" : applicationName;
                return name + " - " + InstallationInfo.GetInstance().GetApplicationVersion()?.ToString();
            }
        }

        /// <summary>
        /// The project XML: read by the download, or set by the caller from a file.
        /// </summary>
        public string DownloadingResults { get; set; } = string.Empty;

        /// <summary>
        /// Builds a URL-encoded style body such as "SID=abc&amp;ASUP=120&amp;ACT=new&amp;CID=Revit2.1".
        /// Empty fields are left out.
        /// </summary>
        public byte[] GetPostData()
        {
            string result = string.Empty;
            result = AddPostDataItem(result, "SID", SessionID);
            result = AddPostDataItem(result, "ASUP", AirFlowSupply_ls);
            result = AddPostDataItem(result, "AEXT", AirFlowExtract_ls);
            result = AddPostDataItem(result, "PSUP", PressureDropSupply_Pa);
            result = AddPostDataItem(result, "PEXT", PressureDropExtract_Pa);
            result = AddPostDataItem(result, "POUT", PressureDropOutdoor_Pa);
            result = AddPostDataItem(result, "PEXH", PressureDropExhaust_Pa);
            result = AddPostDataItem(result, "ACT", PostAction);
            result = AddPostDataItem(result, "PID", ProjectID);
            result = AddPostDataItem(result, "AID", AhuID);
            string systemtype = revit == true ? "Revit" : "AutoCAD";
            result = AddPostDataItem(result, "CID", systemtype + InstallationInfo.GetInstance().GetApplicationVersion()?.ToString());

            if (!string.IsNullOrEmpty(SpecialName))
                result = AddPostDataItem(result, SpecialName, SpecialValue);

            return Encoding.UTF8.GetBytes(result);
        }

        /// <summary>
        /// Throws when nothing could be downloaded yet.
        /// </summary>
        private bool RunDownload()
        {
            DownloadFile();
            if (string.IsNullOrEmpty(DownloadingResults))
            {
                throw new Exception("Failed to start the data transmission from web application. Operation can’t be started before last step of dimensioning is finished.");
            }
            return true;
        }

        /// <summary>
        /// The window's Continue button is enabled once a result with AHU data can be downloaded.
        /// </summary>
        private bool CanDownload()
        {
            try
            {
                RunDownload();
                return DownloadingResults.Contains("Ahu");
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Web or URI errors are swallowed and leave DownloadingResults unchanged.
        /// </summary>
        private void DownloadFile()
        {
            if (!string.IsNullOrEmpty(DownloadUri))
            {
                using (WebClient client = new WebClient())
                {
                    try
                    {
                        client.Encoding = Encoding.UTF8;
                        DownloadingResults = client.DownloadString(new Uri(DownloadUri));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}

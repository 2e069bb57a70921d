using System;
using System.IO;
using System.Net;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Application.Download
{
    /// <summary>
    /// Fetches the project's result file over HTTP from the download address, so the web server
    /// marks it as downloaded, and keeps the copy in DownloadPath.
    /// </summary>
    public class DownLoadingAssistant
    {
        public string DownloadUri { get; set; }
        public string DownloadPath { get; set; }
        public AhuProject Project { get; set; }

        public virtual void RunDownload()
        {
            Download(Project?.ID);
        }

        /// <summary>
        /// The file name is the project ID's file name, appended to DownloadUri. A missing address,
        /// project or file name does nothing; web errors are swallowed, as the project has already
        /// been read.
        /// </summary>
        protected void Download(string projectId)
        {
            if (string.IsNullOrEmpty(DownloadUri) || string.IsNullOrEmpty(projectId) || string.IsNullOrEmpty(DownloadPath))
                return;

            string fileName = Path.GetFileName(projectId);
            using (WebClient client = new WebClient())
            {
                try
                {
                    client.DownloadFile(new Uri(DownloadUri + fileName), Path.Combine(DownloadPath, fileName));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}

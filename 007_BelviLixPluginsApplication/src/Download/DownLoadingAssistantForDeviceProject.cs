using BelviLix.Plugins.Models.Device;

namespace BelviLix.Plugins.Application.Download
{
    /// <summary>
    /// The download assistant for a device project.
    /// </summary>
    public class DownLoadingAssistantForDeviceProject : DownLoadingAssistant
    {
        public new DeviceProject Project { get; set; }

        public override void RunDownload()
        {
            Download(Project?.ID);
        }
    }
}

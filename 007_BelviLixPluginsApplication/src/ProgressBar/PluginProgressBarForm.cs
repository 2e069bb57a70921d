using System.Windows.Forms;
using BelviLix.Plugins.Models;

namespace BelviLix.Plugins.Application.ProgressBar
{
    /// <summary>
    /// Small always-on-top window with a running progress bar. Callers show it modally on a thread
    /// of their own while the host works, and end that thread when the work is done.
    /// </summary>
    public class PluginProgressBarForm : Form
    {
        public PluginProgressBarForm()
        {
            Text = CustomerData.CustomerSpecificData?.ApplicationName ?? "Working";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new System.Drawing.Size(300, 40);

            var progressBar = new System.Windows.Forms.ProgressBar
            {
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 30,
                Dock = DockStyle.Fill
            };
            Controls.Add(progressBar);
        }
    }
}

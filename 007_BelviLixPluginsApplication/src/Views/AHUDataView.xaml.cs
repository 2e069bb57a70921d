/*
 * Code-behind for a user control whose hyperlinks open their address in an external process rather
 * than navigating inside the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for AhuDataView.xaml
    /// </summary>
    public partial class AhuDataView : UserControl
    {

        public AhuDataView()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Handled is set only after the process starts; any failure to launch ends in a
                // message box instead of an exception.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
            catch (System.Exception)
            {
                MessageBox.Show("Cannot open the link.");
            }
            
        }
    }
}

/*
 * A fixed-size settings window bound to a SettingsViewModel. OK sets DialogResult to true, which
 * closes the window when it was opened with ShowDialog, and Cancel closes it so that ShowDialog
 * returns false.
 */
using System.Windows;

namespace BelviLix.Plugins.Dalvivia.ConnectionModule
{
    public partial class SettingsView : Window
    {
        public SettingsView(ViewModels.SettingsViewModel settingsViewModel)
        {
            DataContext = settingsViewModel;
            InitializeComponent();
            ResizeMode = ResizeMode.NoResize;
        }

        private void OKButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

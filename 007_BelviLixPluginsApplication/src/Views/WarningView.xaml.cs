/*
 * Window whose button handler closes it with a true DialogResult, so a ShowDialog caller receives
 * true.
 */
using System.Windows;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for WarningView.xaml
    /// </summary>
    public partial class WarningView : Window
    {
        public WarningView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}

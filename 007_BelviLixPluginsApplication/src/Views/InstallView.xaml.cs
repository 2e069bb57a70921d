/*
 * Code-behind for the install step. It exposes a PreviewContent dependency property for the markup
 * to fill. On the install button it checks the InstallViewModel's connection system selections,
 * then closes the host window with a true DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelviLix.Plugins.Application.ViewModels;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for InstallView.xaml
    /// </summary>
    public partial class InstallView : UserControl
    {
        /// <summary>
        /// Registered with a null default, so the preview stays empty until a binding or caller
        /// sets it.
        /// </summary>
        public static readonly DependencyProperty PreviewContentProperty = DependencyProperty.Register("PreviewContent", typeof(object), typeof(InstallView), new PropertyMetadata(null));

        public InstallView()
        {
            InitializeComponent();
        }

        public object PreviewContent
        {
            get { return GetValue(PreviewContentProperty); }
            set { SetValue(PreviewContentProperty, value); }
        }

        /// <summary>
        /// If the conneciton system is not set for all parts show an error message
        /// </summary>
        private void InstallB_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as InstallViewModel;

            // If the DataContext is not an InstallViewModel, the check is skipped and the window
            // still closes.
            if (viewModel != null && !viewModel.ValidateConnectionSystems())
            {
                MessageBox.Show("Please make sure that all system selections have been made for selected parts.", viewModel.CustomerData.GetApplicationNameVersion());
                return;
            }

            Window window = null;
            // The host window is found through the element that has keyboard focus; if that
            // element is not a Control, no window is found and nothing closes.
            var childControl = Keyboard.FocusedElement as Control;
            if (childControl != null)
            {
                window = Window.GetWindow(childControl);
            }
            
            if (window != null)
            {
                window.DialogResult = true;
                window.Close();
            }
        }
    }
}

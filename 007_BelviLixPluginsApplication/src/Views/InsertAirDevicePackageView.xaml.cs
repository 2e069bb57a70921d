/*
 * Dialog bound to an air device package view model. It closes with a true result only when the
 * view model's validation passes; otherwise it shows the validation message titled with the
 * application name and version. Numeric boxes accept only digits and fall back to "0".
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Application.ViewModels;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for InsertAirDevicePackageView.xaml
    /// </summary>
    public partial class InsertAirDevicePackageView : Window
    {
        AirDevicePackageViewModel viewModel;
        CustomerData customerData;
        public InsertAirDevicePackageView(AirDevicePackageViewModel viewModel, CustomerData customerData)
        {
            // The data context is set before InitializeComponent so that the XAML bindings resolve
            // against the view model as they are created.
            this.DataContext = viewModel;
            this.viewModel = viewModel;
            InitializeComponent();
            this.customerData = customerData;
        }

        private void InsertClick(object sender, RoutedEventArgs e)
        {
            string errMsg = string.Empty;
            if (viewModel.Validate(ref errMsg))
            {
                this.DialogResult = true;
                this.Close();
            }
            else
                MessageBox.Show(errMsg, customerData.GetApplicationNameVersion());
        }

        private void NumericValuePreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var regex = new Regex("[^0-9]+");
            // Any typed text containing a non-digit is rejected and the whole box is reset, so
            // typing "a" into "120" leaves "0".
            e.Handled = regex.IsMatch(e.Text);
            if (e.Handled)
                ((TextBox)sender).Text = "0";
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void NumericValueTextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the box from ever being empty; the reset to "0" raises this handler once more,
            // and on that pass it does nothing.
            if (((TextBox)sender).Text == string.Empty)
                ((TextBox)sender).Text = "0";
        }
    }
}

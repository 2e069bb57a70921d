/*
 * Dialog that picks a room selection type and a height level. It is bound to a view model whose
 * stored height fills the text box and receives the parsed value on OK. The height inputs are
 * enabled or disabled as a group, first by the view model's IsAutoCAD flag and then on each combo
 * change, where only the space selection type disables them.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Application.Converters;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for RoomSelectionTypeView.xaml
    /// </summary>
    public partial class RoomSelectionTypeView
    {
        public RoomSelectionTypeView(RoomSelectionTypeViewModel viewModel)
        {
            // Set before InitializeComponent so that the bindings resolve against the view model.
            DataContext = viewModel;
            InitializeComponent();
            Title = BelviLix.Plugins.Models.CustomerData.CustomerSpecificData.ApplicationName;
            SelTypeCombo.SelectedIndex = 0;
            Icon = BitmapToImageSource.Convert(Properties.Resources.belvilixLogo);
            // The stored value is written as text, so 2.5 appears as "2.5" even though typing can
            // add only digits.
            HeightLevelTextBox.Text = viewModel.RoomHeightLevel.ToString();
            // Runs after the first item is selected, so IsAutoCAD, not that selection, sets the
            // starting state of the height inputs.
            HeightLevelInputStatus(viewModel.IsAutoCAD);
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as RoomSelectionTypeViewModel;
            if (viewModel != null)
            {
                double heightLevel;
                // The box is parsed even when disabled; a failed parse refocuses it and keeps the
                // dialog open. With no view model, the dialog closes with true and nothing is
                // parsed.
                if (!double.TryParse(HeightLevelTextBox.Text, out heightLevel))
                {
                    HeightLevelTextBox.Focus();
                    return;
                }
                viewModel.RoomHeightLevel = heightLevel;
            }
            DialogResult = true;
            Close();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void HeightLevel_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
            if (e.Handled)
                ((TextBox)sender).Text = "0";
        }

        private void HeightLevel_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).Text == string.Empty)
                ((TextBox)sender).Text = "0";
        }

        private void SelTypeCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectionType = (sender as ComboBox)?.SelectedValue as SelectionType;

            // The name is compared exactly and case-sensitively with the resource text; a null
            // selection or any other name enables the inputs.
            if (selectionType != null && selectionType.Name.Equals(Properties.Resources.RoomSelTypeSpaceText))
                HeightLevelInputStatus(false);
            else
                HeightLevelInputStatus(true);
        }

        private void HeightLevelInputStatus(bool status)
        {
            HeightLevelTextBox.IsEnabled = status;
            HeightLevelLabel.IsEnabled = status;
            HeightLevelUnitLabel.IsEnabled = status;
        }
    }
}

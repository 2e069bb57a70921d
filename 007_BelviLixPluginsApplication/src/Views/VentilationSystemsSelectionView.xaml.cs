/*
 * Modal window for choosing ventilation and piping systems. The constructor sets the view model as
 * DataContext, sets the title and icon, and trims the layout when IsAutoCadPlatform is set. It
 * then seeds the six combo boxes from the view model's stored indices. OK and Cancel close the
 * window with a true or false DialogResult.
 */
using System.Windows;
using BelviLix.Plugins.Application.ViewModels;
using BelviLix.Plugins.Application.Converters;
using static BelviLix.Plugins.Models.CustomerData;
using BelviLix.Plugins.Application.Properties;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for VentilationSystemsSelectionView.xaml
    /// </summary>
    public partial class VentilationSystemsSelectionView : Window
    {
        public VentilationSystemsSelectionView(VentilationSystemsSelectionViewModel viewModel)
        {
            // DataContext is assigned before InitializeComponent, so bindings created while the
            // XAML loads already see the view model.
            DataContext = viewModel;
            InitializeComponent();
            Title = CustomerSpecificData.ApplicationName;
            Icon = BitmapToImageSource.Convert(Properties.Resources.belvilixLogo);

            PlatformSpecificAdjustments(viewModel.IsAutoCadPlatform);

            // The combo boxes exist only after InitializeComponent, so the indices are applied
            // here; an index of -1 leaves a box with no selection.
            VentilationSupplyComboBox.SelectedIndex = viewModel.VentilationSupplyIndex; 
            VentilationExtractComboBox.SelectedIndex = viewModel.VentilationExtractIndex;
            PipingHeatingSupplyComboBox.SelectedIndex = viewModel.HeatingSupplyIndex;
            PipingHeatingReturnComboBox.SelectedIndex = viewModel.HeatingReturnIndex;
            PipingCoolingSupplyComboBox.SelectedIndex = viewModel.CoolingSupplyIndex;
            PipingCoolingReturnComboBox.SelectedIndex = viewModel.CoolingReturnIndex;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// When IsAutoCadPlatform is set, the return selectors are hidden and the supply labels are
        /// renamed to cover supply and return; the return indices seeded earlier are still set but
        /// not shown.
        /// </summary>
        private void PlatformSpecificAdjustments(bool isAutoCadPlatform)
        {
            if (isAutoCadPlatform)
            {
                // Reduce the number of void connections
                PipingHeatingReturnLabel.Visibility = Visibility.Hidden;
                PipingCoolingReturnLabel.Visibility = Visibility.Hidden;
                PipingHeatingReturnComboBox.Visibility = Visibility.Hidden;
                PipingCoolingReturnComboBox.Visibility = Visibility.Hidden;

                PipingHeatingSupplyLabel.Content = "Heating supply & return:";
                PipingCoolingSupplyLabel.Content = "Cooling supply & return:";

                // Move remaining controls upwards
                this.Height -= 65;
                // Hidden, unlike Collapsed, keeps the row's layout space. So the window and group
                // box shrink by 65 while the cooling supply row moves up by 35 into the space of
                // the hidden heating return row.
                PipingSystemsGroupBox.Height -= 65;
                PipingCoolingSupplyLabel.Margin =
                    new System.Windows.Thickness(PipingCoolingSupplyLabel.Margin.Left,
                                                 PipingCoolingSupplyLabel.Margin.Top - 35,
                                                 PipingCoolingSupplyLabel.Margin.Right,
                                                 PipingCoolingSupplyLabel.Margin.Bottom);
                PipingCoolingSupplyComboBox.Margin =
                   new System.Windows.Thickness(PipingCoolingSupplyComboBox.Margin.Left,
                                                PipingCoolingSupplyComboBox.Margin.Top - 35,
                                                PipingCoolingSupplyComboBox.Margin.Right,
                                                PipingCoolingSupplyComboBox.Margin.Bottom);
            }
        }
    }
}

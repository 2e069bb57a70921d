/*
 * Code-behind for the dialog that shows a list of products to insert. The constructor binds the
 * view model, sets the list source and window title, shrinks the window by a fixed width for each
 * hidden column group, and then sets the icon. Insert closes the dialog with a true result only
 * when ValidateUserInputs passes. Cancel closes it without setting a result.
 */
using System.Windows;
using BelviLix.Plugins.Application.Converters;
using BelviLix.Plugins.Application.ViewModels;
using static BelviLix.Plugins.Models.CustomerData;

namespace BelviLix.Plugins.Application.Ventilation
{
    public partial class InsertProductsView
    {
        public InsertProductsView(InsertProductsViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();

            ProductList.ItemsSource = viewModel.ProductModels;
            Title = CustomerSpecificData.ApplicationName + " - " + Properties.Resources.InsertProductsViewTitleText;

            // Pixel amounts are subtracted for each hidden group. For example, with room columns
            // hidden (230) and the user code column hidden (115), the window shrinks by 345.
            var toBeMinusWidth = 0;
            if (!viewModel.VisibilityRoomColumns)
                toBeMinusWidth += 230;
            if (!viewModel.VisibilitySupplyBeamColumns)
                toBeMinusWidth += 460;
            if (!viewModel.VisibilityRetSysColumns)
                toBeMinusWidth += 230;
            if (!viewModel.ViewConfig.ShowUserCodeColumn)
                toBeMinusWidth += 115;
            // The operation column's 115 is only subtracted while the room columns are visible.
            if (viewModel.VisibilityRoomColumns && !viewModel.ViewConfig.ShowOperationColumn)
                toBeMinusWidth += 115;
            // This runs after InitializeComponent, so the reduction applies to the width set in
            // XAML.
            Width -= toBeMinusWidth;

            Icon = BitmapToImageSource.Convert(Properties.Resources.belvilixLogo);
        }

        private void Insert_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidateUserInputs())
                return;
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is left unset, so a modal ShowDialog call returns false.
            Close();
        }

        private bool ValidateUserInputs()
        {
            var viewModel = (InsertProductsViewModel)DataContext;
            foreach (var productModel in viewModel.ProductModels)
            {
                // When IsAutoCad is false, every product is skipped and validation always passes.
                // Otherwise the first failing product shows a message and stops the loop, and
                // later products are not checked.
                if (!viewModel.IsAutoCad) continue;
                if (string.IsNullOrEmpty(productModel.UserCode))
                {
                    MessageBox.Show("User code must be set for all products.",
                        CustomerSpecificData.ApplicationName);
                    return false;
                }

                // A system is only required when its combo box is enabled for that product.
                if (productModel.SelectedSystem == null && productModel.SystemsComboEnabled)
                {
                    MessageBox.Show("Ventilation system must be selected for all products.",
                        CustomerSpecificData.ApplicationName);
                    return false;
                }

                if (productModel.IsCoolingDevice && productModel.SelectedCoolingSystem == null)
                {
                    MessageBox.Show("Cooling system must be selected for climate beams with cooling function.",
                        CustomerSpecificData.ApplicationName);
                    return false;
                }

                if (productModel.IsHeatingDevice && productModel.SelectedHeatingSystem == null)
                {
                    MessageBox.Show("Heating system must be selected for climate beams with heating function..",
                        CustomerSpecificData.ApplicationName);
                    return false;
                }
            }

            return true;
        }
    }
}

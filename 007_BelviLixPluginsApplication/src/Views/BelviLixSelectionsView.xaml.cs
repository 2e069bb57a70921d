/*
 * Code-behind for a user control that keeps the system combo boxes in the gridAhuSystems grid in
 * step. Choosing a system in a selected row whose IsAhusSystem flag is false copies that choice
 * into every disabled combo box that lists the same system.
 */
using System.Linq;
using System.Windows.Controls;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for BelviLixSelectionsView.xaml
    /// </summary>
    public partial class BelviLixSelectionsView : UserControl
    {
        public BelviLixSelectionsView()
        {
            InitializeComponent();
        }

        private void MCSystemCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no selected row, or a row whose IsAhusSystem flag is set, the other combo boxes
            // are left untouched.
            if (gridAhuSystems.SelectedItem is ViewModels.SystemSelectionViewModel selectedRow)
            {
                if (!selectedRow.IsAhusSystem)
                {
                    BelviLixProjectSystem selectedSystem = (sender as ComboBox).SelectedItem as BelviLixProjectSystem;

                    foreach (var comboBox in Utils.FindVisualChildren<ComboBox>(gridAhuSystems))
                    {
                        // Only disabled combo boxes are changed, so boxes the user can edit keep
                        // their own choice; Contains compares with the system type's Equals.
                        if (comboBox.Items.OfType<BelviLixProjectSystem>().ToList().Contains(selectedSystem) && !comboBox.IsEnabled)
                        {
                            comboBox.SelectedItem = selectedSystem;
                        }
                    }
                }
            }
        }
    }
}

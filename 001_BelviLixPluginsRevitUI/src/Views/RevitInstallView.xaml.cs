using System.Windows;
using BelviLix.Plugins.Revit.UI.ViewModels;

namespace BelviLix.Plugins.Revit.UI.Views
{
    /// <summary>
    /// The install dialog on Revit: 007's InstallView bound to the view model, with the unit's
    /// 3-D preview (PreviewView) in its preview slot. InstallView closes it with DialogResult true.
    /// </summary>
    public partial class RevitInstallView : Window
    {
        public RevitInstallView(RevitInstallViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}

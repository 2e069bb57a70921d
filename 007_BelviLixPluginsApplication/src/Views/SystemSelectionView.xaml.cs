/*
 * Code-behind for a user control that does nothing beyond loading its XAML in the constructor.
 */
using System.Windows.Controls;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for SystemSelectionView.xaml
    /// </summary>
    public partial class SystemSelectionView : UserControl
    {
        public SystemSelectionView()
        {
            InitializeComponent();
        }
    }
}

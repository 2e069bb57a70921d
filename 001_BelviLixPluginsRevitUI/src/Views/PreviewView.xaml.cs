/*
 * Code-behind that puts the view model's WinForms preview control into GSPreviewHost and triggers
 * the first draw once that host has loaded.
 */
using BelviLix.Plugins.Revit.UI.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using BelviLix.Plugins.Revit.UI.ViewModels;

namespace BelviLix.Plugins.Revit.UI.Views
{
    public partial class PreviewView : UserControl
    {
        public PreviewView()
        {
            InitializeComponent();
        }
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            PreviewViewModel viewModel = this.DataContext as PreviewViewModel;
            if (viewModel != null)
            {
                // This runs on each DataContext change, so a new PreviewViewModel's control
                // replaces the hosted one.
                GSPreviewHost.Child = viewModel.GraphicsPreviewControl;
            }
        }

        private void GSPreviewHost_Loaded(object sender, RoutedEventArgs e)
        {
            PreviewViewModel viewModel = this.DataContext as PreviewViewModel;
            if (viewModel != null)
            {
                // With the flag set first, later Ahu changes redraw at once, and the explicit call
                // draws any Ahu assigned before load.
                viewModel.PreviewViewLoaded = true;
                viewModel.UpdatePreview();
            }
        }
    }
}

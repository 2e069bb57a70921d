/*
 * Dialog that asks whether to create or open a project. Each button stores its choice in the view
 * model's ProjectStatus and closes with a true result, so the caller reads the choice afterwards.
 */
using System.Windows;
using BelviLix.Plugins.Application.ViewModels;

namespace BelviLix.Plugins.Application.Views
{
    /// <summary>
    /// Interaction logic for ProjectSelectionView.xaml
    /// </summary>
    public partial class ProjectSelectionView : Window
    {
        public ProjectSelectionView(ViewModels.ProjectSelectionViewModel viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        private void CreateProject_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ProjectSelectionViewModel).ProjectStatus = ProjectSelection.Create;
            DialogResult = true;
            Close();
        }

        private void OpenProject_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ProjectSelectionViewModel).ProjectStatus = ProjectSelection.Open;
            DialogResult = true;
            Close();
        }
    }
}

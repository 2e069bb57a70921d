/*
 * Holds a project-selection dialog's title, information text and result status; the status starts
 * as Cancel until something sets another value.
 */
using Welvidor.WPFAPI.ViewModels;

namespace BelviLix.Plugins.Application.ViewModels
{
    public class ProjectSelectionViewModel : VMBase
    {
        public ProjectSelectionViewModel()
        {
            ProjectStatus = ProjectSelection.Cancel;
        }

        public ProjectSelection ProjectStatus { get; set; }

        public string Title { get; set; }

        public string Information { get; set; }
    }
}

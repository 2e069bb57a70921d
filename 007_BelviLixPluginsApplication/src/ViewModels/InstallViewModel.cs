using System.Collections.Generic;
using System.Linq;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using Welvidor.WPFAPI.ViewModels;

namespace BelviLix.Plugins.Application.ViewModels
{
    /// <summary>
    /// View model of the install dialog: the units and components of a project to pick for
    /// installing, the data of the one shown, and the project systems of its connections.
    /// </summary>
    public class InstallViewModel : VMBase
    {
        private PluginAhu currentAhuOrComponent;

        public InstallViewModel(PluginPlatform platform, CustomerData customerData, List<BelviLixProjectSystem> systems, AhuProject project, InstallViewMode mode, bool validateSystems, bool hasPreview)
        {
            Platform = platform;
            CustomerData = customerData;
            Systems = systems ?? new List<BelviLixProjectSystem>();
            Project = project;
            Mode = mode;
            ValidateSystems = validateSystems;
            HasPreview = hasPreview;

            // Units are listed with their components after them; new units start selected.
            AhusAndComponentsVM = new List<InstallPluginAhuViewModel>();
            foreach (PluginAhu ahu in project.Ahus)
            {
                if (mode == InstallViewMode.INSERT)
                    ahu.Selected = true;
                AhusAndComponentsVM.Add(new InstallPluginAhuViewModel(ahu));
                ahu.Childs.ForEach(child => AhusAndComponentsVM.Add(new InstallPluginAhuViewModel(child)));
            }

            CurrentAhuOrComponent = AhusAndComponentsVM.Select(vm => vm.Ahu).FirstOrDefault();
        }

        public PluginPlatform Platform { get; private set; }
        public CustomerData CustomerData { get; private set; }
        public List<BelviLixProjectSystem> Systems { get; private set; }
        public AhuProject Project { get; private set; }
        public InstallViewMode Mode { get; private set; }
        public bool ValidateSystems { get; private set; }
        public bool HasPreview { get; private set; }
        public List<InstallPluginAhuViewModel> AhusAndComponentsVM { get; private set; }
        public List<SystemSelectionViewModel> SystemSelections { get; private set; }

        /// <summary>
        /// The unit or component shown; setting it lists its connections in SystemSelections.
        /// </summary>
        public PluginAhu CurrentAhuOrComponent
        {
            get { return currentAhuOrComponent; }
            set
            {
                currentAhuOrComponent = value;
                SystemSelections = CreateSystemSelections(value);
                OnPropertyChanged(nameof(CurrentAhuOrComponent));
                OnPropertyChanged(nameof(SystemSelections));
            }
        }

        /// <summary>
        /// With system validation on, every connection except plugs of each selected unit and
        /// component needs a system.
        /// </summary>
        public bool ValidateConnectionSystems()
        {
            if (!ValidateSystems)
                return true;

            return AhusAndComponentsVM.Where(vm => vm.Ahu.Selected)
                .SelectMany(vm => vm.Ahu.Connections)
                .All(connection => connection.IsPlug() || !string.IsNullOrEmpty(connection.SystemID));
        }

        /// <summary>
        /// A unit's connection that one of its components also has is set through that component.
        /// </summary>
        private List<SystemSelectionViewModel> CreateSystemSelections(PluginAhu ahu)
        {
            var rows = new List<SystemSelectionViewModel>();
            if (ahu == null)
                return rows;

            var componentConnections = ahu.Childs.SelectMany(child => child.Connections).Where(c => !c.IsPlug()).ToList();
            foreach (AhuConnection connection in ahu.Connections.Where(c => !c.IsPlug()))
            {
                bool linked = componentConnections.Any(c => c.SystemTypeID == connection.SystemTypeID);
                rows.Add(new SystemSelectionViewModel(connection, Systems, !ahu.IsComponent, !linked));
            }
            componentConnections.ForEach(c => rows.Add(new SystemSelectionViewModel(c, Systems, false, true)));
            return rows;
        }
    }
}

using System.Collections.Generic;
using BelviLix.Plugins.Models.AHU;
using Welvidor.WPFAPI.ViewModels;

namespace BelviLix.Plugins.Application.ViewModels
{
    /// <summary>
    /// One row of the AHU system grid: a connection of the unit or of one of its components, and
    /// the project systems of the connection's type to choose from. The choice is written to the
    /// connection's SystemID.
    /// </summary>
    public class SystemSelectionViewModel : VMBase
    {
        public SystemSelectionViewModel(AhuConnection connection, List<BelviLixProjectSystem> systems, bool isAhusSystem, bool isEnabled)
        {
            Connection = connection;
            Systems = systems.FindAll(system => system.SystemTypeID == connection.GetSystemTypeEWA());
            IsAhusSystem = isAhusSystem;
            IsEnabled = isEnabled;
        }

        public AhuConnection Connection { get; private set; }

        public string Name
        {
            get { return ConnectionDescription.GetDescription(Connection.SystemTypeID); }
        }

        public List<BelviLixProjectSystem> Systems { get; private set; }

        /// <summary>
        /// True for the unit's own connections; these follow the systems picked for the components
        /// connected to them and are then not editable.
        /// </summary>
        public bool IsAhusSystem { get; private set; }

        public bool IsEnabled { get; private set; }

        public BelviLixProjectSystem SelectedSystem
        {
            get { return Systems.Find(system => system.ID == Connection.SystemID); }
            set
            {
                Connection.SystemID = value?.ID;
                OnPropertyChanged(nameof(SelectedSystem));
            }
        }
    }
}

using Welvidor.WPFAPI.ViewModels;

namespace BelviLix.Plugins.Dalvivia.ConnectionModule.ViewModels
{
    /// <summary>
    /// View model of SettingsView: the custom pressure drop switch, the text that explains the
    /// rule with the thresholds in force, and the window title.
    /// </summary>
    public class SettingsViewModel : VMBase
    {
        private bool useCustomAirPressureDropCalculations;
        private string settingsInfo = string.Empty;
        private string viewTitle = string.Empty;

        public SettingsViewModel()
        {
        }

        public bool UseCustomAirPressureDropCalculations
        {
            get { return useCustomAirPressureDropCalculations; }
            set
            {
                useCustomAirPressureDropCalculations = value;
                OnPropertyChanged(nameof(UseCustomAirPressureDropCalculations));
            }
        }

        public string SettingsInfo
        {
            get { return settingsInfo; }
            private set
            {
                settingsInfo = value;
                OnPropertyChanged(nameof(SettingsInfo));
            }
        }

        public string ViewTitle
        {
            get { return viewTitle; }
            set
            {
                viewTitle = value;
                OnPropertyChanged(nameof(ViewTitle));
            }
        }

        /// <summary>
        /// Describes the rule DalviviaWebConnectorModule applies when an AHU is updated with the
        /// switch on (see CustomPressureDropCalculation).
        /// </summary>
        public void SetSettingsInfo(string airflow_m3h, string airflow_ls, string pressureIfAirflowLess, string pressureIfAirflowMore)
        {
            SettingsInfo = "Use custom air pressure drop calculations in Update AHU: the supply and extract pressure drops sent to the configurator get a 20 % margin, "
                + "and the smaller of them is raised to at least " + pressureIfAirflowLess + " Pa when the supply airflow is below " + airflow_ls + " l/s (" + airflow_m3h + " m³/h), "
                + "otherwise to at least " + pressureIfAirflowMore + " Pa, keeping the difference between the two.";
        }
    }
}

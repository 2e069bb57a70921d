/*
 * Holds the values an insert dialog edits (airflow, offset and user code), with the application
 * name as the dialog title. The constructor sets the prompt text and one platform flag from the
 * platform id, which is matched without regard to case. An id it does not know leaves
 * MainTextLabel null and both platform flags false.
 */
namespace BelviLix.Plugins.Application.ViewModels
{
    public class InsertViewModel
    {
        public InsertViewModel(string applicationName, string platformId, double defaultAirFlow)
        {
            DialogTitle = applicationName;
            SetMainTextLabel(platformId);

            AirFlow =  defaultAirFlow;
        }
        public string DialogTitle { get; set; }
        public bool AutoCadPlatform { get; set; }
        public bool RevitPlatform { get; set; }
        public string MainTextLabel { get; set; }
        public double AirFlow { get; set; }
        public double Offset { get; set; }
        public string UserCode { get; set; } = string.Empty;

        private void SetMainTextLabel(string platformId)
        {
            // ToLower lets "McRevit" match the "mcrevit" case; a null platformId throws here.
            switch (platformId.ToLower())
            {
                case "mcaca":
            MainTextLabel = "Set the device airflow and the user code.";
                    AutoCadPlatform = true;
                    break;
                case "revit":
                case "mcrevit":
                    MainTextLabel = "Set the device airflow and the installation level.";
                    RevitPlatform = true;
                    break;

            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BelviLix.Plugins.Application.ConnectionModule;
using Newtonsoft.Json;
using Welvidor.WPFAPI.ViewModels;

namespace BelviLix.Plugins.Dalvivia.ConnectionModule
{
    /// <summary>
    /// Configurator session behind DalviviaWebApplicationView. StartToNavigate creates (PostAction
    /// "new") or opens ("open") the project and unit on the configurator's API at ApiUrl, hands it
    /// the values read from the design and lets the view open the unit's page. Continue is enabled
    /// once a page has loaded and the configurator reports the unit calculated.
    /// </summary>
    public class DalviviaWebApplicationViewModel : VMBase
    {
        private const string AhuType = "AHU";
        private readonly bool callerIsRevitPlugin;
        // One client for the whole session, so the configurator's session cookie is kept.
        private readonly CookieWebClient client = new CookieWebClient();
        private CancellationTokenSource pollingTokenSource;
        private RootAhu ahuBeforeChanges;
        private bool projectCreated;
        private bool pageLoaded;
        private bool ahuCalculated;

        public DalviviaWebApplicationViewModel(string applicationName, bool callerIsRevitPlugin)
        {
            ApplicationName = applicationName;
            this.callerIsRevitPlugin = callerIsRevitPlugin;
            client.Encoding = Encoding.UTF8;
        }

        public string SessionID { get; set; }
        public string ApplicationName { get; set; }
        public string WebApplicationUrl { get; set; }
        public string ApiUrl { get; set; }
        public string AirFlowSupply_ls { get; set; }
        public string AirFlowExtract_ls { get; set; }
        public string PressureDropSupply_Pa { get; set; }
        public string PressureDropExtract_Pa { get; set; }
        public string PressureDropOutdoor_Pa { get; set; }
        public string PressureDropExhaust_Pa { get; set; }
        public string SpecialName { get; set; }
        public string SpecialValue { get; set; }
        public string Address { get; set; }
        public string PostAction { get; set; }
        public string ProjectID { get; set; }
        public string AhuID { get; set; }
        public string DownloadingResults { get; private set; } = string.Empty;
        public IWebApplicationView DalviviaWebApplicationView { get; set; }
        public System.Windows.Forms.WebBrowser Browser { get; set; }

        public bool ContinueButtonEnabled => pageLoaded && ahuCalculated;

        /// <summary>
        /// Creates or opens the unit, sends it the design values, navigates the view to the unit's
        /// page and starts polling the unit's calculation state.
        /// </summary>
        public void StartToNavigate()
        {
            if (PostAction == "open")
            {
                // Kept to restore the unit when the user cancels.
                ahuBeforeChanges = Call<RootAhu>("GET", "ahus/" + AhuID, null);
            }
            else
            {
                ProjectID = Call<RootProject>("POST", "projects", new Project { Groups = new List<Group>() }).ProjectId;
                projectCreated = true;
                AhuID = Call<RootAhu>("POST", "ahus", new NewAhu { ProjectId = ProjectID, AhuType = AhuType, Active = true }).Ahu.AhuId;
            }

            Call<RootAhu>("PUT", "ahus/" + AhuID + "/properties", new List<GroupWithoutMeasurementUnit> { GetInputGroup() });

            Address = (Address ?? WebApplicationUrl) + "?projectId=" + Uri.EscapeDataString(ProjectID) + "&ahuId=" + Uri.EscapeDataString(AhuID);
            DalviviaWebApplicationView?.NavigateToAddress();

            pollingTokenSource = new CancellationTokenSource();
            new Task(CheckAhuCalculated).Repeat(pollingTokenSource, TimeSpan.FromSeconds(2));
        }

        public void EnableContinueButton()
        {
            pageLoaded = true;
            OnPropertyChanged(nameof(ContinueButtonEnabled));
        }

        /// <summary>
        /// Fills DownloadingResults with the project XML; nothing is downloaded before the unit is
        /// calculated.
        /// </summary>
        public void DownloadProject()
        {
            CheckAhuCalculated();
            if (!ahuCalculated)
                throw new ApplicationException("The air handling unit is not calculated yet. Finish the dimensioning before continuing.");

            DownloadingResults = client.DownloadString(ApiUrl + "projects/" + ProjectID + "/xml");
        }

        /// <summary>
        /// Undoes the session's changes on the configurator: a created project is deleted with its
        /// unit, an opened unit gets back its values from before.
        /// </summary>
        public void RevertAhuChanges()
        {
            if (projectCreated)
                Call<object>("DELETE", "projects/" + ProjectID, null);
            else if (ahuBeforeChanges != null)
                Call<RootAhu>("PUT", "ahus/" + AhuID, ahuBeforeChanges);
        }

        public void TerminateTasks()
        {
            pollingTokenSource?.Cancel();
        }

        private void CheckAhuCalculated()
        {
            var calculated = Call<RootProject>("GET", "projects/" + ProjectID, null).IsSelectedAhuCalculated(AhuID);
            if (calculated != ahuCalculated)
            {
                ahuCalculated = calculated;
                OnPropertyChanged(nameof(ContinueButtonEnabled));
            }
        }

        private GroupWithoutMeasurementUnit GetInputGroup()
        {
            var group = new GroupWithoutMeasurementUnit();
            AddProperty(group, "AirFlowSupply_ls", AirFlowSupply_ls);
            AddProperty(group, "AirFlowExtract_ls", AirFlowExtract_ls);
            AddProperty(group, "PressureDropSupply_Pa", PressureDropSupply_Pa);
            AddProperty(group, "PressureDropExtract_Pa", PressureDropExtract_Pa);
            AddProperty(group, "PressureDropOutdoor_Pa", PressureDropOutdoor_Pa);
            AddProperty(group, "PressureDropExhaust_Pa", PressureDropExhaust_Pa);
            AddProperty(group, "SessionID", SessionID);
            AddProperty(group, "Client", (callerIsRevitPlugin ? "Revit " : string.Empty) + ApplicationName);
            if (!string.IsNullOrEmpty(SpecialName))
                AddProperty(group, SpecialName, SpecialValue);
            return group;
        }

        private static void AddProperty(GroupWithoutMeasurementUnit group, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
                group.Properties.Add(new PropertyWithoutMeasurementUnit { Key = key, Value = value });
        }

        private T Call<T>(string method, string path, object body)
        {
            lock (client)
            {
                var address = ApiUrl + path;
                string reply;
                if (method == "GET")
                {
                    reply = client.DownloadString(address);
                }
                else
                {
                    client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
                    reply = client.UploadString(address, method, body == null ? string.Empty : JsonConvert.SerializeObject(body));
                }
                return JsonConvert.DeserializeObject<T>(reply);
            }
        }
    }
}

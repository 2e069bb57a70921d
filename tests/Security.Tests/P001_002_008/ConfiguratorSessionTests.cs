using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BelviLix.Plugins.Application.ConnectionModule;
using BelviLix.Plugins.Dalvivia.ConnectionModule;
using DalviviaConfigurator;
using Xunit;

namespace Security.Tests.P001_002_008
{
    public class ConfiguratorSessionTests : IDisposable
    {
        /// <summary>
        /// Counts NavigateToAddress calls so a test can check how often the session navigated.
        /// </summary>
        private class View : IWebApplicationView
        {
            public int Navigations;
            public void NavigateToAddress() => Navigations++;
        }

        private readonly ConfiguratorServer server;

        public ConfiguratorSessionTests()
        {
            server = Start();
        }

        // The configurator stand-in on a free port of this machine.
        internal static ConfiguratorServer Start()
        {
            // Port 0 lets the system pick an unused loopback port; the listener is stopped at once
            // so the server can take that port under localhost.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new ConfiguratorServer("http://localhost:" + port + "/");
            server.Start();
            return server;
        }

        public void Dispose() => server.Dispose();

        private DalviviaWebApplicationViewModel Session(string postAction, string airflow, string projectId = null, string ahuId = null)
        {
            // Only the supply airflow varies between sessions; the supply pressure drop is always
            // "80".
            return new DalviviaWebApplicationViewModel("Dalvivia BelviLix plugin for Revit", true)
            {
                WebApplicationUrl = server.WebApplicationUrl, Address = server.WebApplicationUrl, ApiUrl = server.ApiUrl,
                AirFlowSupply_ls = airflow, PressureDropSupply_Pa = "80", PostAction = postAction, ProjectID = projectId, AhuID = ahuId,
                DalviviaWebApplicationView = new View()
            };
        }

        // What the configurator page's Calculate button posts.
        internal static void Calculate(ConfiguratorServer server, string projectId, string ahuId)
        {
            using (var client = new WebClient())
            {
                // The body is sent as a URL-encoded form of projectId and ahuId, as the page's
                // button posts it.
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                client.UploadString(server.WebApplicationUrl + "calculate", "projectId=" + projectId + "&ahuId=" + ahuId);
            }
        }

        [Fact]
        public void NewUnitIsCreatedAndDownloadedOnlyOnceCalculated()
        {
            var vm = Session("new", "120");
            vm.StartToNavigate();
            vm.TerminateTasks();
            Assert.Equal(1, ((View)vm.DalviviaWebApplicationView).Navigations);
            Assert.Equal(server.WebApplicationUrl + "?projectId=" + vm.ProjectID + "&ahuId=" + vm.AhuID, vm.Address);

            // Before Calculate the unit cannot be downloaded, so continue stays off and
            // DownloadProject throws; after the post it downloads and continue turns on.
            vm.EnableContinueButton();
            Assert.False(vm.ContinueButtonEnabled);
            Assert.Throws<BelviLix.Plugins.ApplicationException>(() => vm.DownloadProject());

            Calculate(server, vm.ProjectID, vm.AhuID);
            vm.DownloadProject();
            Assert.True(vm.ContinueButtonEnabled);
        }

        [Fact]
        public void CancelRestoresAnOpenedUnitAndDeletesANewProject()
        {
            var created = Session("new", "120");
            created.StartToNavigate();
            created.TerminateTasks();

            var opened = Session("open", "200", created.ProjectID, created.AhuID);
            opened.StartToNavigate();
            opened.TerminateTasks();
            using (var client = new WebClient())
            {
                // Opening the unit with 200 writes that airflow into the project XML. Reverting
                // the opened session puts back the 120 it was created with. Reverting the new
                // session deletes the project, so the XML request then fails.
                var xml = server.ApiUrl + "projects/" + created.ProjectID + "/xml";
                Assert.Contains("\"200\"", client.DownloadString(xml));
                opened.RevertAhuChanges();
                Assert.Contains("\"120\"", client.DownloadString(xml));

                created.RevertAhuChanges();
                Assert.Throws<WebException>(() => client.DownloadString(xml));
            }
        }
    }
}

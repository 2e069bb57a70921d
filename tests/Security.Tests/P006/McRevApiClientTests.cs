/*
 * Registers the host's multi-server service in the Revit external-service registry. The test then
 * checks that the client adds its server only after the application-initialized event, and once
 * even after a document is opened as well.
 */
using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using BelviLix.Plugins.McRevClient;
using Welvidor.BelviLix.API.V1;
using Welvidor.BelviLix.API.V1.Client;
using Xunit;

namespace Security.Tests.P006
{
    public class McRevApiClientTests
    {
        // The service the BelviLix host add-in provides; registered once per test process.
        private static readonly MultiServerService Service = RegisterService();

        private static MultiServerService RegisterService()
        {
            var service = new MultiServerService(new ExternalServiceId(new Guid("CB418246-BE6C-4B5A-83CF-397F4BD706E7")));
            ExternalServiceRegistry.RegisterService(service);
            return service;
        }

        [Fact]
        public void RegistersOnceWhenTheHostHasStarted()
        {
            var id = Guid.NewGuid();
            var app = new Application();
            var controlled = new ControlledApplication(app);
            new McRevApiClient(id.ToString()).Initialize(new UIControlledApplication(controlled));
            // Initialize alone does not register the server; it waits for the host to finish
            // starting.
            Assert.False(Service.IsRegisteredServerId(id));

            controlled.RaiseApplicationInitialized();
            controlled.RaiseDocumentOpened();

            // Raising two events still leaves exactly one registration, and the server is active
            // as well.
            Assert.Equal(1, Service.GetRegisteredServerIds().Count(g => g == id));
            Assert.Equal(1, Service.GetActiveServerIds().Count(g => g == id));
            Assert.Equal("MAGI", Service.GetServer(id).GetVendorId());
        }
    }
}

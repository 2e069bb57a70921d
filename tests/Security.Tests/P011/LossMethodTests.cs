/*
 * Checks that the loss methods RevitUtils lists for an external service are the servers registered
 * on it. They must come in the order added, each with its name and server id.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Mechanical;
using BelviLix.Plugins.Revit;
using Xunit;
using Services = Autodesk.Revit.DB.ExternalService.ExternalServices.BuiltInExternalServices;

namespace Security.Tests.P011
{
    public class LossMethodTests
    {
        // A pressure drop calculation the host or another add-in offers for duct fittings.
        private class Server : IDuctFittingAndAccessoryPressureDropServer
        {
            private readonly Guid id = Guid.NewGuid();
            private readonly string name;
            public Server(string name) { this.name = name; }
            public string GetDescription() => name;
            public string GetName() => name;
            public Guid GetServerId() => id;
            public ExternalServiceId GetServiceId() => Services.DuctFittingAndAccessoryPressureDropService;
            public string GetVendorId() => "ADSK";
        }

        [Fact]
        public void FittingLossMethodsAreTheServersOfThePressureDropService()
        {
            // Before any service is registered, the lookup yields no loss methods.
            Assert.Empty(RevitUtils.GetLossMethods(Services.DuctFittingAndAccessoryPressureDropService));
            var service = new MultiServerService(Services.DuctFittingAndAccessoryPressureDropService);
            var coefficient = new Server("Coefficient");
            service.AddServer(coefficient);
            service.AddServer(new Server("Specific loss"));
            ExternalServiceRegistry.RegisterService(service);

            List<LossMethod> methods = RevitUtils.GetLossMethods(Services.DuctFittingAndAccessoryPressureDropService);

            // Names come back in the order the servers were added, and the first method carries
            // the id of its server.
            Assert.Equal(new[] { "Coefficient", "Specific loss" }, methods.ConvertAll(m => m.name).ToArray());
            Assert.Equal(coefficient.GetServerId(), methods[0].id);
        }
    }
}

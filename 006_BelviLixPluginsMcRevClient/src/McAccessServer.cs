using Autodesk.Revit.DB.ExternalService;
using Welvidor.BelviLix.API.V1.Client;
using Welvidor.BelviLix.API.V1;
using System;
using System.Windows.Forms;
using Welvidor.BelviLix.API;
using BelviLix.Plugins.McRevClient;

namespace BelviLix.Plugins.McRevClient
{
    /// <summary>
    /// Implementation of IApiAccessServer interface
    /// </summary>
    /// <remarks>
    /// Plugin client should implement the class as shown below. 
    /// The key is to have a matching server id on client and a 
    /// provided property ApiVersionRequired.
    /// </remarks>
    public class McAccessServer : IApiAccessServer, IApiVersionDependent, IExternalServer
    {
        /// <summary>
        /// Server Id shared by all instances.
        /// </summary>
        private static Guid serverGuid;
        /// <summary>
        /// The backing field is static, so setting Id on any instance changes the id every instance
        /// reports; the last assignment wins.
        /// </summary>
        public Guid Id
        {
            get { return serverGuid; }
            set { serverGuid = value; }
        }

        /// <summary>
        /// Gets a Guid identifying the required api version.
        /// </summary>
        /// <remarks>
        /// Hard encoding of plugin client target provided by BelviLix
        /// </remarks>
        public Guid ApiVersionRequired
        {
            // A new Guid is built on each read, but the value is always the same fixed identifier
            // of the API version this client targets.
            get { return new Guid("6D088A4B-641A-4236-BEA5-ECF57A89CF82"); }
        }

        /// <summary>
        /// Interface Implementation to IApiAccessServer
        /// </summary>
        public void OnAccessGranted(IApiAccess api)
        {
            // Stored in static properties so code outside this server can reach the granted access
            // after the host calls back.
            McRevApiClient.ApiAccess = 
                api;
            McRevApiClient.ApiAccessGranted = true;
        }

        /// <summary>
        /// Interface Implementation to IApiAccessServer
        /// </summary>
        public void OnAccessDenied(ApiAccessFailureCode errorCode)
        {
            // Each known failure code gets its own message; any other code, including ones added
            // later, falls through to the generic text.
            if (errorCode == ApiAccessFailureCode.IncompatibleBelviLixVersion)
            {
                MessageBox.Show("McRevClient: incompatible BelviLix version.");
            }
            else if (errorCode == ApiAccessFailureCode.InvalidBelviLixServerConfiguration)
            {
                MessageBox.Show("McRevClient: invalid BelviLix server configuration.");
            }
            else if (errorCode == ApiAccessFailureCode.AccessRequestRecurring)
            {
                // Shown when access was already requested, which the registration guard in
                // McRevApiClient is meant to avoid.
                MessageBox.Show("McRevClient: recurring api request.");
            }
            else
            {
                MessageBox.Show("McRevClient: access denied.");
            }
        }

        public string GetDescription()
        {
            return "MCRevServer";
        }

        public string GetName()
        {
            return "MCRevServer";
        }

        /// <summary>
        /// Interface implementation. Unique ID of the server.
        /// </summary>
        public Guid GetServerId()
        {
            // Returns the same shared static id as the Id property, so it matches the Guid
            // assigned before AddServer.
            return serverGuid;
        }

        /// <summary>
        /// Interface implementation. Hard coded.
        /// </summary>
        public ExternalServiceId GetServiceId()
        {
            // Must equal the service id that McRevApiClient looks up in the registry, or the
            // server belongs to a different service.
            return new ExternalServiceId(
                new Guid("CB418246-BE6C-4B5A-83CF-397F4BD706E7")
            );
        }

        public string GetVendorId()
        {
            return "MAGI";
        }
    }
}

using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Events;
using System;
using System.Collections.Generic;

namespace BelviLix.Plugins.McRevClient
{
    /// <summary>
    /// Example plugin providing access to BelviLix's Revit Api.
    /// </summary>
    public class McRevApiClient
    {
        private bool registered = false;

        /// <summary>
        /// Default McAccessServer Revit Guid
        /// </summary>
        private Guid guid = new Guid("d2412f34-608c-447d-8ac1-f68cedbd4170");

        /// <summary>
        /// Constructor with guid passing.
        /// String argument is for Guid that other plugins can be signed to.
        /// Empty string will be ignored (default guid).
        /// </summary>
        public McRevApiClient(string id)
        {
            // Null or empty keeps the default guid; a malformed string throws FormatException from
            // the Guid constructor.
            if(!String.IsNullOrEmpty(id))
                guid = new Guid(id);
        }

        /// <summary>
        /// API Access property
        /// </summary>
        public static object ApiAccess { get; set; }

        /// <summary>
        /// Whether api access has been granted
        /// </summary>
        public static bool ApiAccessGranted { get; set; }


        /// <summary>
        /// The Api client initialization.
        /// </summary>
        public void Initialize(UIControlledApplication application)
        {
            // add events for api server registration
            application.ControlledApplication.ApplicationInitialized +=
                (sender, args) =>
                {
                    // Both events run this same guarded block, so registration happens once, on
                    // whichever event fires first.
                    if(!registered)
                    {
                        RegisterToMcRevApi();
                        // Set even when the service lookup finds nothing, so no later event
                        // retries the registration.
                        registered = true;
                    }
                };

            application.ControlledApplication.DocumentOpened +=
                (sender, args) =>
                {
                    if(!registered)
                    {
                        RegisterToMcRevApi();
                        registered = true;
                    }
                };
        }

        /// <summary>
        /// Revit api connection method implementation.
        /// </summary>
        private void RegisterToMcRevApi()
        {
            // The as-cast yields null if the service is missing or is not a multi-server service;
            // registration is then skipped silently.
            MultiServerService revitServices =
                    ExternalServiceRegistry.GetService(
                        new ExternalServiceId(
                            new Guid("CB418246-BE6C-4B5A-83CF-397F4BD706E7")
                        )
                    ) as MultiServerService;
            if (null != revitServices)
            {
                // BelviLix API access server
                McAccessServer api = new McAccessServer();
                // Must be set before AddServer, because the server reports this id through
                // GetServerId.
                api.Id = this.guid;
                revitServices.AddServer(api);

                // The existing active servers are kept and this one is appended, so other servers
                // stay active.
                IList<Guid> activeServerIds = revitServices.GetActiveServerIds();
                activeServerIds.Add(api.Id);

                revitServices.SetActiveServers(activeServerIds);
            }
        }
    }
}

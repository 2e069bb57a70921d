/*
 * Constructing the service creates an API client with a shared id and initializes it against the
 * Revit UI application; BelviLixLoaded reports that client's static access flag.
 */
using System;
using BelviLix.Plugins.McRevClient;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BelviLix.Plugins.Revit.AHU
{
    public class AhuRevitService
    {
        /// <summary>
        /// Generated once when the type is first used, so every instance in the process passes the
        /// same id.
        /// </summary>
        private static readonly string MagiRevitApiClientId = Guid.NewGuid().ToString();

        public AhuRevitService(UIControlledApplication revitUiApplication)
        {
            var apiClient = new McRevApiClient(MagiRevitApiClientId);
            apiClient.Initialize(revitUiApplication);
        }

        public bool BelviLixLoaded => McRevApiClient.ApiAccessGranted;
        protected Autodesk.Revit.ApplicationServices.Application RevitApp { get; set; }
    }
}

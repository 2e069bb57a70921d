// Stand-in for the host's (Autodesk Revit) external services: services that add-ins register, to
// which other add-ins add servers. With no such service loaded, the registry finds none. Tests make a
// service with the MultiServerService constructor and register it with RegisterService, which the
// host lacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExternalService
{
    public partial class ExternalServiceId
    {
        public ExternalServiceId(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public override bool Equals(object obj) => obj is ExternalServiceId other && other.Guid == Guid;

        public override int GetHashCode() => Guid.GetHashCode();
    }

    public partial interface IExternalServer
    {
        string GetDescription();

        string GetName();

        Guid GetServerId();

        ExternalServiceId GetServiceId();

        string GetVendorId();
    }

    public abstract partial class ExternalService
    {
        private readonly List<IExternalServer> servers = new List<IExternalServer>();

        internal ExternalService(ExternalServiceId serviceId)
        {
            ServiceId = serviceId;
        }

        public ExternalServiceId ServiceId { get; }

        public void AddServer(IExternalServer server)
        {
            if (!server.GetServiceId().Equals(ServiceId))
            {
                throw new Exceptions.ArgumentException("The server belongs to another service.");
            }
            if (IsRegisteredServerId(server.GetServerId()))
            {
                throw new Exceptions.ArgumentException("A server with this id is registered already.");
            }
            servers.Add(server);
        }

        public bool IsRegisteredServerId(Guid serverId) => servers.Any(s => s.GetServerId() == serverId);

        public IList<Guid> GetRegisteredServerIds() => servers.Select(s => s.GetServerId()).ToList();

        public IExternalServer GetServer(Guid serverId) => servers.FirstOrDefault(s => s.GetServerId() == serverId);
    }

    public partial class MultiServerService : ExternalService
    {
        private List<Guid> active = new List<Guid>();

        internal MultiServerService(ExternalServiceId serviceId) : base(serviceId)
        {
        }

        public IList<Guid> GetActiveServerIds() => active.ToList();

        public void SetActiveServers(IList<Guid> serverIds)
        {
            if (serverIds.Any(id => !IsRegisteredServerId(id)))
            {
                throw new Exceptions.ArgumentException("A server id is not registered.");
            }
            active = serverIds.Distinct().ToList();
        }
    }

    public static partial class ExternalServiceRegistry
    {
        private static readonly Dictionary<ExternalServiceId, ExternalService> services = new Dictionary<ExternalServiceId, ExternalService>();

        /// <summary>The registered service, or null when no add-in provides it.</summary>
        public static ExternalService GetService(ExternalServiceId serviceId)
        {
            lock (services)
            {
                return services.TryGetValue(serviceId, out var s) ? s : null;
            }
        }

        /// <summary>Stand-in for an add-in that provides a service: makes it known to the session.</summary>
        internal static void RegisterService(ExternalService service)
        {
            lock (services)
            {
                if (services.ContainsKey(service.ServiceId))
                {
                    throw new Exceptions.ArgumentException("The service is registered already.");
                }
                services[service.ServiceId] = service;
            }
        }
    }
}

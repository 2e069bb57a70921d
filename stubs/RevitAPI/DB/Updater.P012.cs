// Stand-in for the host's (Autodesk Revit) dynamic model updaters: registered updaters are called
// with the ids of elements added while a transaction commits.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ChangePriority { Structure, MEPSystems, FreeStandingComponents, Annotations, Views, RoomsSpacesZones, InteriorWalls }

    public partial interface IUpdater
    {
        void Execute(UpdaterData data);

        string GetAdditionalInformation();

        ChangePriority GetChangePriority();

        UpdaterId GetUpdaterId();

        string GetUpdaterName();
    }

    public partial class UpdaterId
    {
        /// <summary>
        /// The add-in id is dropped here, and equality and hashing use only the updater GUID; the
        /// host's UpdaterId keeps the add-in id.
        /// </summary>
        public UpdaterId(AddInId addInId, Guid updaterGuid) { UpdaterGuid = updaterGuid; }

        internal Guid UpdaterGuid { get; }

        public override bool Equals(object obj) => obj is UpdaterId other && other.UpdaterGuid == UpdaterGuid;

        public override int GetHashCode() => UpdaterGuid.GetHashCode();
    }

    public partial class AddInId
    {
        /// <summary>
        /// The GUID is ignored here; the host's AddInId stores it.
        /// </summary>
        public AddInId(Guid guid) { }
    }

    /// <summary>What changed: the stand-in reports element additions.</summary>
    public partial class ChangeType
    {
        private ChangeType() { }

        internal static readonly ChangeType Addition = new ChangeType();
    }

    public partial class UpdaterData
    {
        private readonly Document document;
        private readonly ICollection<ElementId> added;

        internal UpdaterData(Document document, ICollection<ElementId> added)
        {
            this.document = document;
            this.added = added;
        }

        public Document GetDocument() => document;

        public ICollection<ElementId> GetAddedElementIds() => added.ToList();
    }

    public static partial class UpdaterRegistry
    {
        private static readonly Dictionary<UpdaterId, IUpdater> updaters = new Dictionary<UpdaterId, IUpdater>();
        private static readonly Dictionary<UpdaterId, List<ElementFilter>> triggers = new Dictionary<UpdaterId, List<ElementFilter>>();

        // One registry for the session: add-ins and documents on several threads share it.
        private static readonly object sync = new object();

        public static void RegisterUpdater(IUpdater updater)
        {
            lock (sync)
            {
                if (updaters.ContainsKey(updater.GetUpdaterId()))
                {
                    throw new Exceptions.ArgumentException("The updater is registered already.");
                }
                updaters[updater.GetUpdaterId()] = updater;
                triggers[updater.GetUpdaterId()] = new List<ElementFilter>();
            }
        }

        public static void UnregisterUpdater(UpdaterId id)
        {
            lock (sync)
            {
                updaters.Remove(id);
                triggers.Remove(id);
            }
        }

        public static bool IsUpdaterRegistered(UpdaterId id)
        {
            lock (sync)
            {
                return updaters.ContainsKey(id);
            }
        }

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change)
        {
            lock (sync)
            {
                // The change type is ignored here, and ElementsAdded reports additions only; the
                // host fires triggers for the change type given, such as modifications or
                // deletions.
                triggers[id].Add(filter);
            }
        }

        /// <summary>Stand-in: calls each updater whose triggers pass some of the added elements.</summary>
        internal static void ElementsAdded(Document document, ICollection<Element> added)
        {
            lock (sync)
            {
                foreach (var pair in updaters.ToList())
                {
                    var ids = added.Where(e => triggers[pair.Key].Any(f => f.PassesFilter(e))).Select(e => e.Id).ToList();
                    if (ids.Count > 0)
                    {
                        pair.Value.Execute(new UpdaterData(document, ids));
                    }
                }
            }
        }
    }

    public partial class Element
    {
        public static ChangeType GetChangeTypeElementAddition() => ChangeType.Addition;
    }
}

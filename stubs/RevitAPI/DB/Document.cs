// Stand-in for the host's (Autodesk Revit) Document: keeps its elements in memory under ids, with an
// undo log for the open transaction. Tests and the example host make documents with the constructor
// and set the active view with the setter, which the host lacks.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public partial class Document : IDisposable
    {
        private readonly Dictionary<int, Element> elements = new Dictionary<int, Element>();
        private int nextId = 100000;
        private bool closed;

        /// <summary>Stand-in: opens an empty project (or family) document in the given session.</summary>
        public Document(Application application, string title, bool isFamilyDocument = false)
        {
            hostChanges++;
            Application = application ?? new Application();
            Title = title;
            IsFamilyDocument = isFamilyDocument;
            Settings = new Settings(this);
            Create = new Creation.Document(this);
            FamilyCreate = new Creation.FamilyItemFactory(this);
            Application.Documents.Insert(this);
            if (isFamilyDocument)
            {
                OwnerFamily = new Family(this, title);
            }
            hostChanges--;
        }

        public Application Application { get; }

        public Creation.Document Create { get; }

        public Creation.FamilyItemFactory FamilyCreate { get; }

        public Settings Settings { get; }

        public string Title { get; private set; }

        public string PathName { get; internal set; } = string.Empty;

        public bool IsFamilyDocument { get; }

        public Family OwnerFamily { get; }

        private FamilyManager familyManager;

        public FamilyManager FamilyManager => IsFamilyDocument ? familyManager ?? (familyManager = new FamilyManager(this)) : null;

        public bool IsWorkshared { get; internal set; }

        public bool IsValidObject => !closed;

        public bool IsModifiable => ActiveTransaction != null;

        public View ActiveView { get; set; }

        public ProjectLocation ActiveProjectLocation { get; set; }

        internal Transaction ActiveTransaction { get; set; }

        // Read by the project's code through reflection, as on the host.
        internal bool IsLocalModel { get; set; }

        internal bool IsCentralModel { get; set; }

        internal IEnumerable<Element> AllElements => elements.Values.ToList();

        internal void AddElement(Element element)
        {
            EnsureModifiable();
            element.Id = new ElementId(nextId++);
            elements[element.Id.IntegerValue] = element;
            ActiveTransaction?.Log(() => elements.Remove(element.Id.IntegerValue));
            ActiveTransaction?.Added(element);
        }

        internal void RecordUndo(Action undo)
        {
            EnsureModifiable();
            ActiveTransaction?.Log(undo);
        }

        // Changes the host makes on its own (a new document, a family loaded into a project, an element's
        // default parts made on first read) need no transaction of the caller's.
        private int hostChanges;

        internal T ByHost<T>(Func<T> change)
        {
            hostChanges++;
            try { return change(); } finally { hostChanges--; }
        }

        /// <summary>A change to the model outside an open transaction: the host refuses it.</summary>
        internal void EnsureModifiable()
        {
            if (ActiveTransaction == null && hostChanges == 0)
            {
                throw new Exceptions.ModificationOutsideTransactionException("The document has no open transaction: " + Title);
            }
        }

        private Units units = new Units(UnitSystem.Metric);

        public Units GetUnits() => units;

        public Element GetElement(ElementId id)
        {
            return id != null && elements.TryGetValue(id.IntegerValue, out var e) ? e : null;
        }

        public Element GetElement(string uniqueId)
        {
            return elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);
        }

        public Element GetElement(Reference reference) => GetElement(reference?.ElementId);

        /// <summary>Deletes the element and every element that depends on it (its instances, types, members).</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            EnsureModifiable();
            var deleted = new List<ElementId>();
            var element = GetElement(elementId);
            if (element == null)
            {
                throw new Exceptions.ArgumentException("The element does not exist in the document.");
            }
            DeleteWithDependents(element, deleted);
            return deleted;
        }

        private void DeleteWithDependents(Element element, List<ElementId> deleted)
        {
            elements.Remove(element.Id.IntegerValue);
            ActiveTransaction?.Log(() => elements[element.Id.IntegerValue] = element);
            deleted.Add(element.Id);
            Connector.Release(element);
            foreach (var dependent in elements.Values.Where(e => e.DependsOn(element.Id)).ToList())
            {
                if (elements.ContainsKey(dependent.Id.IntegerValue))
                {
                    DeleteWithDependents(dependent, deleted);
                }
            }
        }

        /// <summary>The stand-in has no regeneration engine: the elements already hold their state.</summary>
        public void Regenerate()
        {
        }

        public bool Close(bool saveModified)
        {
            if (ActiveTransaction != null)
            {
                throw new Exceptions.InvalidOperationException("The document has an open transaction.");
            }
            closed = true;
            Application.Documents.Erase(this);
            return true;
        }

        public void Dispose()
        {
        }

        public ModelPath GetWorksharingCentralModelPath()
        {
            if (!IsWorkshared)
            {
                throw new Exceptions.InvalidOperationException("The document is not workshared.");
            }
            return ModelPathUtils.ConvertUserVisiblePathToModelPath(CentralModelPath ?? PathName);
        }

        /// <summary>Stand-in: the user-visible path of the central model of a workshared document.</summary>
        internal string CentralModelPath { get; set; }

        private readonly Dictionary<Face, ElementId> paint = new Dictionary<Face, ElementId>();

        public bool IsPainted(ElementId elementId, Face face) => paint.ContainsKey(face);

        public void Paint(ElementId elementId, Face face, ElementId materialId)
        {
            paint[face] = materialId;
        }

        /// <summary>
        /// Loads this family document's family into the target document: a new family with one symbol per
        /// family type, or, when the family is there already and the options allow it, the types it lacks.
        /// </summary>
        public Family LoadFamily(Document targetDocument, IFamilyLoadOptions familyLoadOptions)
        {
            if (!IsFamilyDocument)
            {
                throw new Exceptions.ArgumentException("This document is not a family document.");
            }
            if (targetDocument.IsModifiable)
            {
                throw new Exceptions.InvalidOperationException("The target document has an open transaction.");
            }
            return targetDocument.ByHost(() => LoadInto(targetDocument, familyLoadOptions));
        }

        private Family LoadInto(Document targetDocument, IFamilyLoadOptions familyLoadOptions)
        {
            var typeNames = FamilyManager.Types.Cast<FamilyType>().Select(t => t.Name).ToList();
            if (typeNames.Count == 0)
            {
                typeNames.Add(Title);
            }
            var family = targetDocument.AllElements.OfType<Family>().FirstOrDefault(f => f.Name == Title);
            if (family != null)
            {
                bool inUse = targetDocument.AllElements.OfType<FamilyInstance>().Any(i => i.Symbol?.Family == family);
                if (!familyLoadOptions.OnFamilyFound(inUse, out bool overwrite))
                {
                    return null;
                }
            }
            else
            {
                family = new Family(targetDocument, Title) { FamilyCategory = OwnerFamily.FamilyCategory };
            }
            var existing = family.Symbols.Select(s => s.Name).ToList();
            foreach (var name in typeNames.Where(n => !existing.Contains(n)))
            {
                new FamilySymbol(targetDocument, family, name);
            }
            var loaded = Copy(Application, false);
            familySources[family] = loaded;
            family.LoadedFrom(loaded);
            family.TakeParameters(loaded);
            return family;
        }
    }
}

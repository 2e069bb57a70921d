// Stand-in for the host's (Autodesk Revit) element base classes: an element lives in one document,
// carries an id, a unique id, a category, built-in parameters and extensible-storage entities. Tests
// set their models up with the Element and ElementType constructors, the Category, Location and
// LevelId setters, TypeId, AddParameter and BoundingBox, which the host lacks.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Security.Tests")]

namespace Autodesk.Revit.DB
{
    public partial class Element : IDisposable
    {
        internal readonly Dictionary<BuiltInParameter, Parameter> builtInParameters = new Dictionary<BuiltInParameter, Parameter>();
        private readonly Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();
        private string name = string.Empty;

        /// <summary>Stand-in: creates the element in the document, which gives it its id.</summary>
        internal Element(Document document)
        {
            Document = document;
            UniqueId = Guid.NewGuid().ToString() + "-" + "00000000";
            document?.AddElement(this);
        }

        public Document Document { get; }

        public ElementId Id { get; internal set; }

        public string UniqueId { get; }

        public virtual string Name
        {
            get => name;
            set
            {
                if (value != name && NameInUse(value))
                {
                    throw new Exceptions.ArgumentException("The name \"" + value + "\" is already in use.");
                }
                var old = name;
                name = value;
                Document?.RecordUndo(() => name = old);
            }
        }

        /// <summary>Stand-in: whether another element that the name must differ from has it (families, a family's types).</summary>
        internal virtual bool NameInUse(string value) => false;

        public Category Category { get; internal set; }

        public Location Location { get; internal set; }

        public ElementId DemolishedPhaseId { get; set; } = ElementId.InvalidElementId;

        public ElementId OwnerViewId { get; internal set; } = ElementId.InvalidElementId;

        public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;

        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;

        /// <summary>Stand-in: the type the element uses (invalid when it has none).</summary>
        internal ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetTypeId() => TypeId;

        public virtual bool CanHaveTypeAssigned() => TypeId != ElementId.InvalidElementId;

        /// <summary>True when deleting the element with this id deletes this element too.</summary>
        internal virtual bool DependsOn(ElementId id) => TypeId == id;

        /// <summary>Stand-in: gives the element a built-in parameter of the given storage type.</summary>
        internal Parameter AddParameter(BuiltInParameter id, StorageType storageType)
        {
            var p = new Parameter(this, new InternalDefinition(id.ToString(), id), storageType);
            builtInParameters[id] = p;
            return p;
        }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            if (builtInParameters.TryGetValue(parameterId, out var p))
            {
                return p;
            }
            if (parameterId == BuiltInParameter.ELEM_TYPE_PARAM && CanHaveTypeAssigned())
            {
                p = new Parameter(this, new InternalDefinition(parameterId.ToString(), parameterId), StorageType.ElementId);
                Document.ByHost(() => p.Value = TypeId);
                return p;
            }
            return null;
        }

        /// <summary>Stand-in: the geometry the element shows, set by whoever creates it.</summary>
        internal GeometryElement Geometry { get; set; }

        public GeometryElement get_Geometry(Options options) => Geometry ?? FormGeometry();

        /// <summary>Stand-in: the geometry an element computes from its own data (forms), else null.</summary>
        internal virtual GeometryElement FormGeometry() => null;

        /// <summary>Stand-in: the element's extent in model coordinates, when it has one.</summary>
        internal BoundingBoxXYZ BoundingBox { get; set; }

        public BoundingBoxXYZ get_BoundingBox(View view) => BoundingBox;

        public void SetEntity(Entity entity)
        {
            if (entity == null || !entity.IsValid())
            {
                throw new Exceptions.ArgumentException("The entity is not valid.");
            }
            var guid = entity.Schema.GUID;
            entities.TryGetValue(guid, out var old);
            entities[guid] = new Entity(entity);
            Document?.RecordUndo(() =>
            {
                if (old == null) entities.Remove(guid); else entities[guid] = old;
            });
        }

        public Entity GetEntity(Schema schema)
        {
            return entities.TryGetValue(schema.GUID, out var e) ? new Entity(e) : new Entity();
        }

        public bool DeleteEntity(Schema schema)
        {
            Document?.EnsureModifiable();
            return entities.Remove(schema.GUID);
        }

        public IList<Guid> GetEntitySchemaGuids() => entities.Keys.ToList();

        public void Dispose()
        {
        }
    }

    public partial class ElementType : Element
    {
        internal ElementType(Document document) : base(document)
        {
        }

        public override bool CanHaveTypeAssigned() => false;

        /// <summary>Copies the type under a new name, with its category and parameter values.</summary>
        public virtual ElementType Duplicate(string name)
        {
            var copy = (ElementType)Activator.CreateInstance(GetType(), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { Document }, null);
            CopyTo(copy, name);
            return copy;
        }

        internal void CopyTo(ElementType copy, string name)
        {
            if (Document.AllElements.Any(e => e.GetType() == GetType() && e.Name == name))
            {
                throw new Exceptions.ArgumentException("The name is already in use.");
            }
            copy.Name = name;
            copy.Category = Category;
            foreach (var p in builtInParameters)
            {
                copy.AddParameter(p.Key, p.Value.StorageType).Value = p.Value.Value;
            }
        }
    }

    public partial class Instance : Element
    {
        internal Instance(Document document) : base(document)
        {
        }

        public Transform GetTransform()
        {
            var t = Transform.Identity;
            if (Location is LocationPoint lp)
            {
                t.Origin = lp.Point;
            }
            return t;
        }
    }

    public partial class HostObject : Element
    {
        internal HostObject(Document document) : base(document)
        {
        }
    }
}

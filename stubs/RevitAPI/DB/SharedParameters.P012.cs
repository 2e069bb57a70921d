// Stand-in for the host's (Autodesk Revit) shared parameters: the shared parameter file (read from
// its text format), its groups and definitions, and the project's parameter bindings to categories.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, Guid guid) : base(name)
        {
            GUID = guid;
        }

        public Guid GUID { get; }

        public bool Visible { get; internal set; } = true;

        public string Description { get; internal set; } = string.Empty;

        public bool UserModifiable { get; internal set; } = true;

        public override bool Equals(object obj) => obj is ExternalDefinition other && other.GUID == GUID;

        public override int GetHashCode() => GUID.GetHashCode();
    }

    public partial class Definitions : IEnumerable<Definition>
    {
        internal Definitions() { }

        internal readonly List<Definition> items = new List<Definition>();

        public IEnumerator<Definition> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public partial class DefinitionGroup
    {
        internal DefinitionGroup() { }

        public Definitions Definitions { get; } = new Definitions();
    }

    public partial class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        internal DefinitionGroups() { }

        internal readonly List<DefinitionGroup> items = new List<DefinitionGroup>();

        public IEnumerator<DefinitionGroup> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>
    /// A shared parameter file: tab separated GROUP (id, name) and PARAM (guid, name, data type,
    /// data category, group id, visible, description, user modifiable) lines.
    /// </summary>
    public partial class DefinitionFile
    {
        internal DefinitionFile(string filename)
        {
            var groups = new Dictionary<string, DefinitionGroup>();
            foreach (var line in File.ReadAllLines(filename))
            {
                var f = line.Split('\t');
                if (f[0] == "GROUP" && f.Length >= 3)
                {
                    // The group name in the third field is not stored on the group, unlike the
                    // host's groups, which keep their name.
                    groups[f[1]] = new DefinitionGroup();
                    Groups.items.Add(groups[f[1]]);
                }
                else if (f[0] == "PARAM" && f.Length >= 6)
                {
                    if (!groups.TryGetValue(f[5], out var group))
                    {
                        throw new Exceptions.InternalException("Shared parameter file has a parameter of an unknown group.");
                    }
                    group.Definitions.items.Add(new ExternalDefinition(f[2], new Guid(f[1]))
                    {
                        ParameterType = ParseType(f[3]),
                        Visible = f.Length <= 6 || f[6] != "0",
                        Description = f.Length > 7 ? f[7] : string.Empty,
                        UserModifiable = f.Length <= 8 || f[8] != "0"
                    });
                }
            }
        }

        public DefinitionGroups Groups { get; } = new DefinitionGroups();

        /// <summary>"HVAC_AIR_FLOW" and the like: the parameter type of the same letters.</summary>
        private static ParameterType ParseType(string dataType)
        {
            string key = dataType.Replace("_", string.Empty);
            foreach (ParameterType type in Enum.GetValues(typeof(ParameterType)))
            {
                if (string.Equals(type.ToString(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return type;
                }
            }
            return ParameterType.Text;
        }
    }

    public partial class CategorySet : IEnumerable
    {
        private readonly List<Category> items = new List<Category>();

        public bool Insert(Category category)
        {
            if (Contains(category)) return false;
            items.Add(category);
            return true;
        }

        public bool Contains(Category category) => items.Any(c => c.Id == category.Id);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public abstract partial class Binding
    {
    }

    public abstract partial class ElementBinding : Binding
    {
        internal ElementBinding(CategorySet categories) { Categories = categories; }

        public CategorySet Categories { get; set; }
    }

    public partial class InstanceBinding : ElementBinding
    {
        public InstanceBinding(CategorySet categories) : base(categories) { }
    }

    public partial class TypeBinding : ElementBinding
    {
        public TypeBinding(CategorySet categories) : base(categories) { }
    }

    /// <summary>The project's parameters: each definition bound to categories, in a group.</summary>
    public partial class BindingMap
    {
        private readonly Document document;
        private readonly Dictionary<Definition, Binding> bindings = new Dictionary<Definition, Binding>();

        internal BindingMap(Document document) { this.document = document; }

        public bool Contains(Definition key) => bindings.ContainsKey(key);

        public Binding this[Definition key] => bindings.TryGetValue(key, out var b) ? b : null;

        /// <summary>
        /// The parameter group argument is ignored, and no open transaction is asked for, whereas
        /// in the host the group places the parameter in the properties and binding changes must be
        /// made inside a transaction.
        /// </summary>
        public bool Insert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            if (bindings.ContainsKey(key))
            {
                return false;
            }
            bindings[key] = item;
            document.RecordUndo(() => bindings.Remove(key));
            if (key is ExternalDefinition external && SharedParameterElement.Lookup(document, external.GUID) == null)
            {
                new SharedParameterElement(document, external);
            }
            return true;
        }

        /// <summary>
        /// Here too the parameter group argument is ignored.
        /// </summary>
        public bool ReInsert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            if (!bindings.TryGetValue(key, out var old))
            {
                return false;
            }
            bindings[key] = item;
            document.RecordUndo(() => bindings[key] = old);
            return true;
        }
    }

    public partial class SharedParameterElement : Element
    {
        private readonly InternalDefinition definition;

        internal SharedParameterElement(Document document, ExternalDefinition external) : base(document)
        {
            GuidValue = external.GUID;
            Name = external.Name;
            definition = new InternalDefinition(external.Name, BuiltInParameter.INVALID) { ParameterType = external.ParameterType };
        }

        public Guid GuidValue { get; }

        public InternalDefinition GetDefinition() => definition;

        public static SharedParameterElement Lookup(Document document, Guid guid) =>
            document.AllElements.OfType<SharedParameterElement>().FirstOrDefault(e => e.GuidValue == guid);
    }

    public partial class InternalDefinition
    {
        public bool VariesAcrossGroups { get; private set; }

        /// <summary>
        /// The document argument is ignored and no undo step is recorded, so a rolled back
        /// transaction leaves the new setting in place, unlike a document change in the host.
        /// </summary>
        public void SetAllowVaryBetweenGroups(Document document, bool allowVaryBetweenGroups) => VariesAcrossGroups = allowVaryBetweenGroups;
    }

    public partial class Document
    {
        private BindingMap parameterBindings;

        public BindingMap ParameterBindings => parameterBindings ?? (parameterBindings = new BindingMap(this));
    }
}

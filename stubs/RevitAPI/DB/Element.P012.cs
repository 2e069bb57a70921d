// Stand-in for the host's (Autodesk Revit) element parameters beyond the built-in ones: parameters
// added by name (family and shared parameters) and those of the project's shared parameter bindings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        private readonly List<Parameter> namedParameters = new List<Parameter>();

        public ElementId GroupId { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in: gives the element a parameter of the definition (shared when a guid is given).</summary>
        internal Parameter AddParameter(Definition definition, StorageType storageType, Guid guid)
        {
            var p = new Parameter(this, definition, storageType) { GUID = guid };
            namedParameters.Add(p);
            return p;
        }

        public Parameter LookupParameter(string name)
        {
            return AllParameters().FirstOrDefault(p => p.Definition.Name == name);
        }

        public Parameter get_Parameter(Guid guid)
        {
            return AllParameters().FirstOrDefault(p => p.GUID == guid);
        }

        public ParameterSet Parameters => new ParameterSet(AllParameters());

        public IList<Parameter> GetOrderedParameters() => AllParameters().ToList();

        /// <summary>The element's own parameters and those its category gets from project bindings.</summary>
        private IEnumerable<Parameter> AllParameters()
        {
            BindProjectParameters();
            return builtInParameters.Values.Concat(namedParameters);
        }

        private void BindProjectParameters()
        {
            if (Document == null || Category == null || Document.IsFamilyDocument)
            {
                return;
            }
            foreach (var pair in Document.ParameterBindings.Entries)
            {
                var binding = pair.Value as ElementBinding;
                bool isInstanceBinding = binding is InstanceBinding;
                if (binding == null || !binding.Categories.Contains(Category) || isInstanceBinding != !(this is ElementType))
                {
                    continue;
                }
                var external = pair.Key as ExternalDefinition;
                Guid guid = external != null ? external.GUID : Guid.Empty;
                if (namedParameters.Any(p => p.Definition.Name == pair.Key.Name && p.GUID == guid))
                {
                    continue;
                }
                AddParameter(pair.Key, Definition.StorageOf(pair.Key.ParameterType), guid);
            }
        }
    }

    public partial class BindingMap
    {
        internal IEnumerable<KeyValuePair<Definition, Binding>> Entries => bindings.ToList();
    }
}

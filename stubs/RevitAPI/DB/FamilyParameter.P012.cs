// Stand-in for the host's (Autodesk Revit) family parameters: the parameters a family document
// defines, their values per family type, formulas, and the element parameters they drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInParameterGroup
    {
        INVALID = -1,
        PG_DATA = -5000100,
        PG_GENERAL = -5000101,
        PG_GEOMETRY = -5000102,
        PG_MATERIALS = -5000103,
        PG_MECHANICAL_AIRFLOW = -5000104,
        PG_SEGMENTS_FITTINGS = -5000105,
        PG_TEXT = -5000106,
        PG_VISIBILITY = -5000107
    }

    public abstract partial class Definition
    {
        public BuiltInParameterGroup ParameterGroup { get; internal set; } = BuiltInParameterGroup.INVALID;

        /// <summary>The storage a value of this parameter type takes.</summary>
        internal static StorageType StorageOf(ParameterType type)
        {
            switch (type)
            {
                case ParameterType.Text:
                case ParameterType.URL:
                case ParameterType.MultilineText:
                    return StorageType.String;
                case ParameterType.Integer:
                case ParameterType.YesNo:
                case ParameterType.NumberOfPoles:
                    return StorageType.Integer;
                case ParameterType.Material:
                    return StorageType.ElementId;
                case ParameterType.Invalid:
                    return StorageType.None;
                default:
                    return StorageType.Double;
            }
        }
    }

    public partial class FamilyParameter
    {
        internal readonly List<Parameter> associated = new List<Parameter>();

        internal FamilyParameter(Definition definition, bool isInstance, Guid guid)
        {
            Definition = definition;
            IsInstance = isInstance;
            GUID = guid;
        }

        public Definition Definition { get; }

        public StorageType StorageType => Definition.StorageOf(Definition.ParameterType);

        public bool IsInstance { get; internal set; }

        public Guid GUID { get; }

        public string Formula { get; internal set; }
    }

    public partial class FamilyParameterSet : IEnumerable
    {
        private readonly List<FamilyParameter> items;

        internal FamilyParameterSet(IEnumerable<FamilyParameter> items)
        {
            this.items = items.ToList();
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> items;

        internal ParameterSet(IEnumerable<Parameter> items)
        {
            this.items = items.ToList();
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class FamilyManager
    {
        private readonly List<FamilyParameter> parameters = new List<FamilyParameter>();

        public FamilyParameterSet Parameters => new FamilyParameterSet(parameters);

        public IList<FamilyParameter> GetParameters() => parameters.ToList();

        /// <summary>
        /// Unlike Revit, which throws when the family document is not inside a transaction, this
        /// stub adds the parameter without checking that the document is modifiable;
        /// RemoveParameter below likewise skips that check.
        /// </summary>
        public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
        {
            var definition = new InternalDefinition(parameterName, BuiltInParameter.INVALID) { ParameterType = parameterType, ParameterGroup = parameterGroup };
            return Add(new FamilyParameter(definition, isInstance, Guid.Empty));
        }

        public FamilyParameter AddParameter(ExternalDefinition familyDefinition, BuiltInParameterGroup parameterGroup, bool isInstance)
        {
            if (get_Parameter(familyDefinition.GUID) != null)
            {
                throw new Exceptions.InvalidOperationException("The shared parameter is in the family already.");
            }
            var definition = new InternalDefinition(familyDefinition.Name, BuiltInParameter.INVALID) { ParameterType = familyDefinition.ParameterType, ParameterGroup = parameterGroup };
            return Add(new FamilyParameter(definition, isInstance, familyDefinition.GUID));
        }

        private FamilyParameter Add(FamilyParameter parameter)
        {
            if (get_Parameter(parameter.Definition.Name) != null)
            {
                throw new Exceptions.ArgumentException("A parameter of this name is in the family already.");
            }
            parameters.Add(parameter);
            document.RecordUndo(() => parameters.Remove(parameter));
            return parameter;
        }

        public FamilyParameter get_Parameter(string name) => parameters.FirstOrDefault(p => p.Definition.Name == name);

        public FamilyParameter get_Parameter(Guid guid) => guid == Guid.Empty ? null : parameters.FirstOrDefault(p => p.GUID == guid);

        public FamilyParameter get_Parameter(Definition definition) => parameters.FirstOrDefault(p => p.Definition == definition);

        /// <summary>Built-in family parameters: the stand-in has none of them.</summary>
        public FamilyParameter get_Parameter(BuiltInParameter parameterId) => null;

        public void RemoveParameter(FamilyParameter familyParameter)
        {
            if (!parameters.Remove(familyParameter))
            {
                throw new Exceptions.ArgumentException("The parameter is not in this family.");
            }
            document.RecordUndo(() => parameters.Add(familyParameter));
        }

        public void RenameParameter(FamilyParameter familyParameter, string name)
        {
            document.EnsureModifiable();
            var old = familyParameter.Definition;
            var renamed = new InternalDefinition(name, BuiltInParameter.INVALID) { ParameterType = old.ParameterType, ParameterGroup = old.ParameterGroup };
            // Revit keeps a renamed parameter as the same parameter, while this stub puts a new
            // FamilyParameter in its place, so an earlier reference to it no longer reads values
            // from any FamilyType; the new name is also not checked against existing names here,
            // unlike Revit, which throws on a duplicate.
            var replacement = new FamilyParameter(renamed, familyParameter.IsInstance, familyParameter.GUID) { Formula = familyParameter.Formula };
            replacement.associated.AddRange(familyParameter.associated);
            int index = parameters.IndexOf(familyParameter);
            parameters[index] = replacement;
            foreach (FamilyType type in Types)
            {
                type.Rename(familyParameter, replacement);
            }
        }

        public void MakeInstance(FamilyParameter familyParameter)
        {
            document.EnsureModifiable();
            familyParameter.IsInstance = true;
        }

        /// <summary>
        /// Revit parses the formula and throws on an invalid one; this stub stores the string
        /// unchecked and never evaluates it, so the parameter's values stay whatever Set last gave.
        /// </summary>
        public void SetFormula(FamilyParameter familyParameter, string formula)
        {
            document.EnsureModifiable();
            familyParameter.Formula = formula;
        }

        public void Set(FamilyParameter familyParameter, double value) => SetValue(familyParameter, StorageType.Double, value);

        public void Set(FamilyParameter familyParameter, int value) => SetValue(familyParameter, StorageType.Integer, value);

        public void Set(FamilyParameter familyParameter, string value) => SetValue(familyParameter, StorageType.String, value);

        public void Set(FamilyParameter familyParameter, ElementId value) => SetValue(familyParameter, StorageType.ElementId, value);

        private void SetValue(FamilyParameter familyParameter, StorageType storageType, object value)
        {
            document.EnsureModifiable();
            if (familyParameter.StorageType != storageType)
            {
                throw new Exceptions.ArgumentException("The value does not match the parameter's storage type.");
            }
            if (CurrentType == null)
            {
                var type = new FamilyType(document.Title);
                types.Add(type);
                CurrentType = type;
            }
            CurrentType.SetValue(familyParameter, value);
            foreach (var parameter in familyParameter.associated)
            {
                parameter.Value = value;
            }
        }

        /// <summary>The element parameter then takes the family parameter's value.</summary>
        public void AssociateElementParameterToFamilyParameter(Parameter elementParameter, FamilyParameter familyParameter)
        {
            if (elementParameter == null)
            {
                throw new Exceptions.ArgumentNullException("elementParameter");
            }
            document.EnsureModifiable();
            // A null familyParameter leaves any earlier association in place here, whereas Revit
            // then disassociates the element parameter; the element parameter also keeps its own
            // value until the next Set, since only SetValue pushes values to associated
            // parameters.
            if (familyParameter != null)
            {
                familyParameter.associated.Add(elementParameter);
            }
        }
    }

    public partial class FamilyType
    {
        private readonly Dictionary<FamilyParameter, object> values = new Dictionary<FamilyParameter, object>();

        internal void SetValue(FamilyParameter parameter, object value) => values[parameter] = value;

        internal object ValueOf(FamilyParameter familyParameter) => values.TryGetValue(familyParameter, out var v) ? v : null;

        internal void Rename(FamilyParameter from, FamilyParameter to)
        {
            if (values.TryGetValue(from, out var v))
            {
                values.Remove(from);
                values[to] = v;
            }
        }

        public string AsString(FamilyParameter familyParameter) => values.TryGetValue(familyParameter, out var v) ? v as string : null;

        public int? AsInteger(FamilyParameter familyParameter) => values.TryGetValue(familyParameter, out var v) && v is int i ? i : (int?)null;

        public double? AsDouble(FamilyParameter familyParameter) => values.TryGetValue(familyParameter, out var v) && v is double d ? d : (double?)null;

        public ElementId AsElementId(FamilyParameter familyParameter) => values.TryGetValue(familyParameter, out var v) ? v as ElementId : null;
    }
}

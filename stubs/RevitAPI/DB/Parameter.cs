// Stand-in for the host's (Autodesk Revit) parameters: a parameter stores one value of its storage
// type, described by its definition. Tests make definitions with the InternalDefinition constructor
// and read-only parameters with the IsReadOnly setter, which the host lacks.
using System;

namespace Autodesk.Revit.DB
{
    public enum StorageType
    {
        None,
        Integer,
        Double,
        String,
        ElementId
    }

    public partial class Parameter
    {
        private object value;

        /// <summary>Stand-in: a parameter of the element, with an empty value of its storage type.</summary>
        internal Parameter(Element element, Definition definition, StorageType storageType)
        {
            Element = element;
            Definition = definition;
            StorageType = storageType;
        }

        public Element Element { get; }

        public Definition Definition { get; }

        public StorageType StorageType { get; }

        public bool IsReadOnly { get; internal set; }

        public bool IsShared => GUID != Guid.Empty;

        /// <summary>The shared parameter's GUID; empty for a parameter that is not shared.</summary>
        public Guid GUID { get; internal set; }

        public bool HasValue => value != null;

        internal object Value
        {
            get => value;
            set
            {
                var old = this.value;
                this.value = value;
                Element?.Document?.RecordUndo(() => this.value = old);
            }
        }

        /// <summary>The unit the document shows this kind of value in; only double values have one.</summary>
        public DisplayUnitType DisplayUnitType
        {
            get
            {
                if (StorageType != StorageType.Double || Definition.UnitType == UnitType.UT_Undefined)
                {
                    throw new Exceptions.InvalidOperationException("The parameter has no display unit.");
                }
                return Element.Document.GetUnits().GetFormatOptions(Definition.UnitType).DisplayUnits;
            }
        }

        public int AsInteger() => StorageType == StorageType.Integer && value != null ? (int)value : 0;

        public double AsDouble() => StorageType == StorageType.Double && value != null ? (double)value : 0.0;

        public string AsString() => StorageType == StorageType.String ? (string)value : null;

        public ElementId AsElementId() => StorageType == StorageType.ElementId && value != null ? (ElementId)value : ElementId.InvalidElementId;

        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.Double:
                    return UnitFormatUtils.Format(Element.Document.GetUnits(), Definition.UnitType, AsDouble(), false, false);
                case StorageType.Integer:
                    return AsInteger().ToString();
                case StorageType.ElementId:
                    return Element.Document.GetElement(AsElementId())?.Name;
                default:
                    return AsString();
            }
        }

        public bool Set(int value) => Store(StorageType.Integer, value);

        public bool Set(double value) => Store(StorageType.Double, value);

        public bool Set(string value) => Store(StorageType.String, value);

        public bool Set(ElementId value) => Store(StorageType.ElementId, value);

        private bool Store(StorageType type, object newValue)
        {
            if (IsReadOnly)
            {
                throw new Exceptions.InvalidOperationException("The parameter is read-only.");
            }
            if (type != StorageType)
            {
                return false;
            }
            Value = newValue;
            return true;
        }
    }

    public abstract partial class Definition
    {
        internal Definition(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>The kind of quantity the values measure; undefined for values without units.</summary>
        public UnitType UnitType { get; internal set; } = UnitType.UT_Undefined;

        public ParameterType ParameterType { get; internal set; } = ParameterType.Invalid;
    }

    public partial class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, BuiltInParameter builtInParameter) : base(name)
        {
            BuiltInParameter = builtInParameter;
        }

        public BuiltInParameter BuiltInParameter { get; }

        public bool Visible { get; internal set; } = true;
    }
}

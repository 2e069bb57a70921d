// Stand-in for the host's (Autodesk Revit) extensible-storage schemas: a schema, built once per GUID
// in the session, names typed fields.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum ContainerType
    {
        Simple,
        Array,
        Map
    }

    public enum AccessLevel
    {
        Public
    }

    public partial class Schema
    {
        private static readonly Dictionary<Guid, Schema> registry = new Dictionary<Guid, Schema>();
        private readonly List<Field> fields;

        internal Schema(SchemaBuilder builder)
        {
            GUID = builder.Guid;
            fields = builder.Fields.Select(f => f.Build(this)).ToList();
        }

        public Guid GUID { get; }

        public static Schema Lookup(Guid guid) => registry.TryGetValue(guid, out var s) ? s : null;

        internal static Schema Register(SchemaBuilder builder)
        {
            if (registry.ContainsKey(builder.Guid))
            {
                throw new Exceptions.InvalidOperationException("A schema with this GUID exists already.");
            }
            return registry[builder.Guid] = new Schema(builder);
        }

        public Field GetField(string fieldName) => fields.FirstOrDefault(f => f.FieldName == fieldName);

        public IList<Field> ListFields() => fields.ToList();
    }

    public partial class SchemaBuilder
    {
        internal readonly List<FieldBuilder> Fields = new List<FieldBuilder>();

        public SchemaBuilder(Guid guid)
        {
            Guid = guid;
        }

        internal Guid Guid { get; }
        internal string Name { get; private set; }

        public SchemaBuilder SetSchemaName(string schemaName) { Name = schemaName; return this; }

        /// <summary>
        /// Vendor id, documentation and access levels are dropped in this stub, while Revit keeps
        /// them on the schema as VendorId, Documentation, ReadAccessLevel and WriteAccessLevel.
        /// </summary>
        public SchemaBuilder SetVendorId(string vendorId) => this;

        public SchemaBuilder SetDocumentation(string documentation) => this;

        public SchemaBuilder SetReadAccessLevel(AccessLevel access) => this;

        public SchemaBuilder SetWriteAccessLevel(AccessLevel access) => this;

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) => Add(new FieldBuilder(fieldName, ContainerType.Simple, null, fieldType));

        public FieldBuilder AddArrayField(string fieldName, Type fieldType) => Add(new FieldBuilder(fieldName, ContainerType.Array, null, fieldType));

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType) => Add(new FieldBuilder(fieldName, ContainerType.Map, keyType, valueType));

        private FieldBuilder Add(FieldBuilder field)
        {
            if (Fields.Any(f => f.Name == field.Name))
            {
                throw new Exceptions.ArgumentException("The field name is used already.");
            }
            Fields.Add(field);
            return field;
        }

        public Schema Finish()
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw new Exceptions.InvalidOperationException("The schema has no name.");
            }
            return Schema.Register(this);
        }
    }

    public partial class FieldBuilder
    {
        internal FieldBuilder(string name, ContainerType container, Type keyType, Type valueType)
        {
            Name = name;
            Container = container;
            KeyType = keyType;
            ValueType = valueType;
        }

        internal string Name { get; }
        internal ContainerType Container { get; }
        internal Type KeyType { get; }
        internal Type ValueType { get; }

        public FieldBuilder SetDocumentation(string documentation) => this;

        internal Field Build(Schema schema) => new Field(schema, this);
    }

    public partial class Field
    {
        internal Field(Schema schema, FieldBuilder builder)
        {
            Schema = schema;
            FieldName = builder.Name;
            ContainerType = builder.Container;
            KeyType = builder.KeyType;
            ValueType = builder.ValueType;
        }

        public Schema Schema { get; }

        public string FieldName { get; }

        public ContainerType ContainerType { get; }

        public Type KeyType { get; }

        public Type ValueType { get; }
    }
}

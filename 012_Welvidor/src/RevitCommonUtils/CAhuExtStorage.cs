/*
 * Provides the Revit extensible-storage schema for air-handling-unit data attached to an element.
 * Every instance shares one schema through a static field, which is built lazily. The first read
 * of the schema property calls createSchema. That method looks up a schema already registered
 * under its fixed GUID, and builds a new one with two string-to-string map fields only when the
 * lookup finds none. Once set, the schema is reused until something assigns the property.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    class CAhuExtStorage : CExtStorage
    {
        /// <summary>
        /// Shared by all instances; it stays null until the schema property is first read or
        /// explicitly assigned.
        /// </summary>
        protected static Schema sm_schema = null;

        public CAhuExtStorage(Element elem): base(elem)
        {
        }
        
        public override Schema schema
        {
            get
            {
                if (sm_schema == null)
                {
                    createSchema();
                }
                return sm_schema;
            }
            set
            {
                sm_schema = value;
            }
        }

        protected override void createSchema()
        {
            SchemaBuilder builder = null;
            Guid schemaGuid;
            FieldBuilder fieldBuilder;
            string name, vendorId, documentation;
            vendorId = null;
            documentation = null;
            name = null;
            fieldBuilder = null;

            if (sm_schema == null)
            {
                Guid ahuSchemaGuid = new Guid("4878e97d-7bdb-4012-a366-73f7cb238807");
                schemaGuid = ahuSchemaGuid;
                // Reusing a schema already registered under the same GUID avoids building a
                // duplicate.
                sm_schema = Schema.Lookup(schemaGuid);
                if (sm_schema == null)
                {
                    builder = new SchemaBuilder(schemaGuid);
                    name = "BelviLix_AhuData";
                    vendorId = "MAGI";
                    documentation = "Schema for BelviLix Ahu data";
                    builder.SetSchemaName(name);
                    builder.SetVendorId(vendorId);
                    builder.SetReadAccessLevel(AccessLevel.Public);
                    builder.SetWriteAccessLevel(AccessLevel.Public);
                    builder.SetDocumentation(documentation);
                    fieldBuilder = builder.AddMapField("properties", typeof(string), typeof(string));
                    fieldBuilder = builder.AddMapField("documents", typeof(string), typeof(string));

                    // Any exception from Finish becomes a null schema, so callers see the single
                    // InvalidOperationException below instead.
                    try
                    {
                        sm_schema = builder.Finish();
                    }
                    catch (Exception)
                    {
                        sm_schema = null;
                    }

                    if (sm_schema == null)
                    {
                        throw new InvalidOperationException("Schema could not be created.");
                    }
                }
            }
        }
    }
}

using System;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Windows.Forms;
namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Class for managing element - and family parameter setting objects.
    /// </summary>
    public class CSchemaFactory
    {
        #region CLASS-IMPLEMENTATION

        /// <summary>
        /// The guid for the element attachment settings schema
        /// </summary>
        public static Guid SchemaId_ElementSettings = new Guid("4142A05D-4095-4108-A86A-27180E33A2C8");

        /// <summary>
        /// The settings schema of the guid: the registered one, else a new one holding the string
        /// map "values" that ElementSettings reads.
        /// </summary>
        public static Schema GetSchema(Guid schemaId)
        {
            Schema schema = Schema.Lookup(schemaId);
            if (schema == null)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(schemaId);
                schemaBuilder.SetSchemaName("BelviLix_ElementSettings");
                schemaBuilder.SetVendorId("MAGI");
                schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                schemaBuilder.AddMapField("values", typeof(String), typeof(String));
                schema = schemaBuilder.Finish();
            }
            return schema;
        }
        #endregion CLASS-IMPLEMENTATION
    }
}

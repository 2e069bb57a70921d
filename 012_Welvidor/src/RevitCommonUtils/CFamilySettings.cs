using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Welvidor.RevitAPI.ExtStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Class for storing all different types of item settings.
    /// Settings are separated to two different lists: one for family element and one for project document.
    /// This object is value based, and therefore probable that some settings can be corrupted if Revit application or element is closed too early.
    /// </summary>
    public class CFamilySettings : ElementSettings
    {
        // The name of the placed element. Original name must be defined every created and placed element of family.
        protected string m_transName;

        // The schema
        protected static Schema sm_schema = null;

        /// <summary>
        /// Construct with command name.
        /// </summary>
        /// <param name="elem">The element where this object is connected.</param>
        /// <param name="transName">Name which defines who command place element.</param>
        public CFamilySettings(Element elem, string transName) : base( elem, getSchema() )
        {
            m_transName = transName;
        }

        /// <summary>
        /// Construct with empty command name.
        /// </summary>
        /// <param name="elem">The element where this object is connected.</param>
        public CFamilySettings(Element elem) : base(elem, getSchema())
        {
            m_transName = string.Empty;
        }

        /// <summary>
        /// The transaction name used in current document. Class logic assures that each application command which is used family
        /// set an unique name, and therefore settings can me manipulated after command execution.
        /// </summary>
        public string transName
        {
            get { return m_transName; }
            set { m_transName = value; }
        }

        public bool tryGetValue(string name, ref double value)
        {
            string str = null;

            // Get value from hashmap, if they are there.
            str = GetValue(name);

            if (str == null)
            {
                return false;
            }

            // Values are parsed with the invariant culture to match setValue, which writes '.' as
            // the decimal separator.
            return Double.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Just assign value from source.
        /// </summary>
        /// <param name="name">The name of destination</param>
        /// <param name="source">Where value comes from.</param>
        public void setValue(string name, CFamilySettings source)
        {
            // A missing source value passes null through to SetValue.
            SetValue(name, source.GetValue(name));
        }

        public void setValue(string name, double value)
        {
            string str = null;

            // A null name is stored under the empty key, since the map field can't hold a null
            // key.
            if (name == null)
                name = string.Empty;

            // ToString uses the current culture, for example 1,5 under a comma locale; the replace
            // turns it into 1.5 so parsing reads it back.
            str = value.ToString();

            // Rrevit does not support ',' separator in raw value always. Therefore change to '.'.
            str = str.Replace(",", ".");

            SetValue(name, str);
        }

        /// <summary>
        /// Set all listed valued from source.
        /// </summary>
        /// <param name="names">List of value names.</param>
        /// <param name="source">Value source.</param>
        public void setValues(List<string> names, CFamilySettings source)
        {
            foreach(string it in names)
            {
                setValue(it, source);
            }
        }

        public bool hasSetting(string name)
        {
            return Values.ContainsKey(name);
        }

        public void saveWithoutCommit()
        {
            SaveSettings();

            // Writes the entity to the element; it must run inside the caller's open transaction.
            Elem.SetEntityCompare(Entity);
        }

        /// <summary>
        /// Stored data is bound to this GUID, so changing it orphans existing settings.
        /// </summary>
        public static Guid schemaId()
        {
            return new Guid("4D6A1378-F081-4F5B-83AF-EF9D49BE003A");
        }

        // A helper function to create a new schema for settings.
        protected static Schema getSchema()
        {
            SchemaBuilder schemaBuilder = null;
            Guid guid;
            FieldBuilder fieldBuilder = null;
            String schema_name;
            String schema_vendorname;
            String schema_documentation;

            schema_name = null;
            schema_vendorname = null;
            schema_documentation = null;

            guid = schemaId();
            schema_name = "BelviLix_FamilySettings";
            schema_vendorname = "MAGI";
            schema_documentation = "BelviLix family settings";

            // The schema is cached per process; Lookup finds one already in memory so that the
            // same GUID is not built twice.
            if (sm_schema == null)
            {
                sm_schema = Schema.Lookup(guid);

                if (sm_schema == null)
                {
                    // The schema does not found. Build new one!

                    schemaBuilder = null;
                    fieldBuilder = null;

                    schemaBuilder = new SchemaBuilder(guid);
                    schemaBuilder.SetSchemaName(schema_name);
                    schemaBuilder.SetVendorId(schema_vendorname);
                    schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                    schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                    schemaBuilder.SetDocumentation(schema_documentation);

                    // A single map field that has setting name as key and setting vale as value.
                    fieldBuilder = schemaBuilder.AddMapField("values", typeof(String), typeof(String));

                    // A Finish failure is turned into a single clear exception instead of the
                    // API's own.
                    try
                    {
                        sm_schema = schemaBuilder.Finish();
                    }
                    catch (System.Exception)
                    {
                        sm_schema = null;
                    }

                    if (sm_schema == null)
                    {
                        throw new System.InvalidOperationException("Schema could not be created (main).");
                    }
                }
            }
            return sm_schema;
        }
    }

}

/*
 * Stores and retrieves product data on one Revit element through extensible storage, under one
 * schema shared by all instances in a static field that the schema getter fills on first use. Each
 * read or write first calls the base-class loadElementData, then maps the ElementDataField to its
 * stored name with fieldName and uses the base-class entity m_entity. The flags field is an int,
 * the qpd field is a byte array exchanged as hex text through CQbDataConverter, and every other
 * field is a string. While isEmpty is set, reads return 0 or an empty string and both setValue
 * overloads return without writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Reads and writes the BelviLix product data fields stored on one element under a shared
    /// schema.
    /// </summary>
    public class CMagiElementData : CExtStorage
    {
        /// <summary>
        /// Static member variable intialized by the schema getter.
        /// </summary>
        private static Schema sm_schema = null;

        public CMagiElementData(Element elem)  :  base(elem)
        {            
        }

        #region Properties
        /// <summary>
        /// Creates or looks up the schema on first access, so callers never need to call
        /// createSchema themselves.
        /// </summary>
        public override Schema schema
        {
            get 
            {
                if (sm_schema == null)
                {
                    createSchema();
                }

                Schema retVal = sm_schema;

                return retVal;
            }
            set
            {
                // Replaces the static schema, which affects every instance of this class, not just
                // this one.
                sm_schema = value;
            }
        }

        /// <summary>
        /// Each access reloads the element data and wraps the current qpd bytes in a new converter,
        /// so the result reflects the stored value at that moment.
        /// </summary>
        public CQbDataConverter qbData
        {
            get
            {
                CQbDataConverter retVal = null;

                IList<byte> qpdData = null;

                loadElementData();

                qpdData = m_entity.ApiEntity.Get<IList<byte>>(fieldName(ElementDataField.MagiQpd));

                retVal = new CQbDataConverter(qpdData);

                return retVal;
            }
        }
        #endregion

        #region Methods
		/// <summary>
		/// Gives any field as text: an empty string while isEmpty is set, flags in decimal, qpd as
		/// hex, and the stored string otherwise; for example flags 5 gives "5" and qpd bytes 0x0A,
		/// 0xFF give "0AFF".
		/// </summary>
		public string valueStr(ElementDataField field)
		{
            string retVal = null;

			CQbDataConverter helperObj = null;

			loadElementData();
			if (isEmpty)
            {
                retVal = String.Empty;
            }
			else if (field == ElementDataField.MagiFlags)
			{
                retVal = m_entity.ApiEntity.Get<int>(fieldName(field)).ToString();
            }
			else if (field == ElementDataField.MagiQpd)
			{
				helperObj = qbData;
                if (helperObj != null)
                    retVal = helperObj.ToString();
                else
                    retVal = String.Empty;
            }
			else
			{
				retVal = m_entity.ApiEntity.Get<string>(fieldName(field));
            }

            return retVal;
        }
		
		/// <summary>
		/// Only flags has an int form; it returns 0 while isEmpty is set, and any other field
		/// throws ArgumentException.
		/// </summary>
		public int valueInt(ElementDataField field)
		{	
			loadElementData();
            int retVal = 0;
            if (isEmpty)
            {
                retVal = 0;
            }
            else if (field == ElementDataField.MagiFlags)
            {
                retVal = m_entity.ApiEntity.Get<int>(fieldName(field));
            }
            else
            {
                throw new ArgumentException("Field doesn't supported int return type.", "field");
            }

            return retVal;
        }
		
		/// <summary>
		/// Non-flags fields go through the string overload as decimal text, so for qpd the digits
		/// are then read as hex: 12 becomes "12" and is stored as the single byte 0x12.
		/// </summary>
		public void setValue(ElementDataField field, int val)
		{
			loadElementData();			
			if (isEmpty)
			{
				return;
			}
			else if (field == ElementDataField.MagiFlags)
			{
				m_entity.SetFieldValue(fieldName(field), val);
			}
			else
			{
				setValue(field, val.ToString());
			}
		}
		
		/// <summary>
		/// qpd text must be hex with an even number of digits or the converter throws; flags text
		/// goes through int.Parse, which throws on non-numeric input; other fields are stored as
		/// given.
		/// </summary>
		public void setValue(ElementDataField field, string val)
		{
            CQbDataConverter helperObj = null;

			loadElementData();			
			if (isEmpty)
			{
                return;
            }
			else if (field == ElementDataField.MagiQpd)
			{
				helperObj = new CQbDataConverter(val);

				m_entity.SetFieldValue(fieldName(field), helperObj.bytes);
			}
			else if (field == ElementDataField.MagiFlags)
			{
                int xVal = int.Parse(val);

                m_entity.SetFieldValue(fieldName(field), xVal);
            }
			else
			{
				m_entity.SetFieldValue(fieldName(field), val);
			}
		}
		
		/// <summary>
		/// Writes the converter's bytes to qpd after loading, without consulting isEmpty.
		/// </summary>
		public void setQbData(CQbDataConverter qbd)
		{
			loadElementData();			
			m_entity.SetFieldValue(fieldName(ElementDataField.MagiQpd), qbd.bytes);
		}
        #endregion
        
        #region QPD field management
        /// <summary>
        /// Looks the schema up by its fixed GUID first, so a schema already registered in the
        /// session is reused and only built when absent; field names come from fieldName so they
        /// match what the readers and writers ask for.
        /// </summary>
        protected override void createSchema()
        {
            if (sm_schema == null)
            {
                FieldBuilder fieldBuilder;

                Guid schemaUUID = new Guid("4D6A1378-F081-4F5B-83AF-EF9D49BE0001");

                sm_schema = Schema.Lookup(schemaUUID);
                
                if (sm_schema == null)
                {
                    SchemaBuilder schemaBuilder = new SchemaBuilder(schemaUUID);
                    string schemaName = "BelviLix_ProductData";
                    string vendor = "MAGI";
                    string schemaDoc = "Schema for BelviLix product data";
                    schemaBuilder.SetSchemaName(schemaName);
                    schemaBuilder.SetVendorId(vendor);
                    schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                    schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                    schemaBuilder.SetDocumentation(schemaDoc);
                    
                    fieldBuilder = null;                    
                    fieldBuilder = schemaBuilder.AddSimpleField(fieldName(ElementDataField.MagiAdditionalSymbolId), typeof(string));
                    fieldBuilder.SetDocumentation("Reference to air flow symbol etc.");

                    fieldBuilder = schemaBuilder.AddSimpleField(fieldName(ElementDataField.MagiFlags), typeof(int));
                    fieldBuilder.SetDocumentation("Flags for different purposes in BelviLix");

                    fieldBuilder = schemaBuilder.AddSimpleField(fieldName(ElementDataField.MagiProductFamilyId), typeof(string));
                    fieldBuilder.SetDocumentation("Product family ID");

                    // qpd is an array field of bytes, which is why the qbData getter reads it as
                    // IList<byte>.
                    fieldBuilder = schemaBuilder.AddArrayField(fieldName(ElementDataField.MagiQpd), typeof(byte));
                    fieldBuilder.SetDocumentation("Qpd data");

                    fieldBuilder = schemaBuilder.AddSimpleField(fieldName(ElementDataField.Magi2DSymbolFile), typeof(string));
                    fieldBuilder.SetDocumentation("2D symbol file reference");

                    fieldBuilder = schemaBuilder.AddSimpleField(fieldName(ElementDataField.MagiSymbolId), typeof(string));
                    fieldBuilder.SetDocumentation("2d Symbol ID");

                    fieldBuilder = schemaBuilder.AddSimpleField(fieldName(ElementDataField.MagiXML), typeof(string));
                    fieldBuilder.SetDocumentation("XML data for AHUs");

                    // Any failure in Finish is turned into null and then into one
                    // InvalidOperationException, so callers see a single exception type.
                    try
                    {
                        sm_schema = schemaBuilder.Finish();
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

            return;
        }

        /// <summary>
        /// Reveals the field name matching a certain ElementDataField value.
        /// </summary>
        /// <param name="field"> The ElementDataField to reveal the name for. </param>
        static private string fieldName(ElementDataField field)
        {

            string retVal = null;

            // These strings are the stored field names; values are read and written only under the
            // names used to build the schema, so both sides must stay in step.
            switch (field)
            {
                case ElementDataField.MagiAdditionalSymbolId:
                    retVal = "additionalSymbolId";
                    break;

                case ElementDataField.MagiFlags:
                    retVal = "flags";
                    break;

                case ElementDataField.MagiProductFamilyId:
                    retVal = "ProductFamilyId";
                    break;

                case ElementDataField.MagiQpd:
                    retVal = "qpd";
                    break;

                case ElementDataField.Magi2DSymbolFile:
                    retVal = "symbolFileName";
                    break;

                case ElementDataField.MagiSymbolId:
                    retVal = "symbolId";
                    break;

                case ElementDataField.MagiXML:
                    retVal = "XML";
                    break;

                // If no match is found, throw an exception.
                default:
                    throw new ArgumentException("Unknown field identifier");
            }

            return retVal;
        }
        # endregion
    }
}

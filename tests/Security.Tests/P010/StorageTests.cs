/*
 * Checks the extensible-storage wrappers against a model. A wrapped entity is filled, written to a
 * symbol and read back through the Revit entity. Element settings keep string values on one
 * element, and a new wrapper over the same element and schema reads them back.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Welvidor.RevitAPI.ExtStorage;
using Xunit;

namespace Security.Tests.P010
{
    public class StorageTests
    {
        /// <summary>
        /// Each call takes a new random GUID, so every call yields a distinct schema with the same
        /// three fields.
        /// </summary>
        private static Schema MakeSchema()
        {
            var b = new SchemaBuilder(Guid.NewGuid());
            b.SetSchemaName("Test");
            b.AddSimpleField("Name", typeof(string));
            b.AddArrayField("Data", typeof(byte));
            b.AddMapField("values", typeof(string), typeof(string));
            return b.Finish();
        }

        [Fact]
        public void WritesOnlyChangedFieldValues()
        {
            var m = new Model();
            var entity = StorageEntity.FromEntity(new Entity(MakeSchema()));
            entity.SetFieldValue("Name", "x");
            entity.SetFieldValue<IList<byte>>("Data", new List<byte> { 1, 2 });
            Model.Change(m.Doc, () => entity.SaveTo(m.A));

            var stored = m.A.GetEntity(entity.ApiEntity.Schema);
            Assert.Equal("x", stored.Get<string>("Name"));
            Assert.Equal(new byte[] { 1, 2 }, stored.Get<IList<byte>>("Data"));
            // Setting values equal to those just saved must leave no change pending, even though
            // the list is a new instance with the same contents.
            entity.SetFieldValue("Name", "x");
            entity.SetFieldValue<IList<byte>>("Data", new List<byte> { 1, 2 });
            Assert.False(entity.ChangesPending);
        }

        [Fact]
        public void ElementSettingsKeepValuesOnTheElement()
        {
            var m = new Model();
            var schema = MakeSchema();
            var settings = new ElementSettings(m.A, schema);
            // A wrapper over an element that holds no entity of this schema starts empty.
            Assert.True(settings.IsEmpty);
            settings.SetValue("QmdPrimitiveId", "42");
            Model.Change(m.Doc, () => settings.SaveSettings());

            var read = new ElementSettings(m.A, schema);
            Assert.Equal("42", read.GetValue("QmdPrimitiveId"));
            // A key never set reads as null rather than failing. Symbol B was never saved to, so
            // it has no value for the key set on A.
            Assert.Null(read.GetValue("missing"));
            Assert.Null(new ElementSettings(m.B, schema).GetValue("QmdPrimitiveId"));
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitAPI.ExtStorage
{
    /// <summary>
    /// Named string settings of an element, kept in the string-to-string map field of the given
    /// schema on the element's extensible-storage entity.
    /// </summary>
    public class ElementSettings
    {
        private readonly Field valuesField;

        public ElementSettings(Autodesk.Revit.DB.Element elem, Schema schema)
        {
            Elem = elem;
            Schema = schema;
            valuesField = schema.ListFields().First(f => f.ContainerType == ContainerType.Map
                && f.KeyType == typeof(string) && f.ValueType == typeof(string));
            Entity = elem.GetEntity(schema);
            Values = Entity.IsValid()
                ? new Dictionary<string, string>(Entity.Get<IDictionary<string, string>>(valuesField))
                : new Dictionary<string, string>();
        }

        public Autodesk.Revit.DB.Element Elem { get; private set; }

        public Schema Schema { get; private set; }

        public Entity Entity { get; private set; }

        public Dictionary<string, string> Values { get; private set; }

        public bool IsEmpty
        {
            get { return Values.Count == 0; }
        }

        /// <summary>
        /// The stored value, or null when the setting is not there.
        /// </summary>
        public string GetValue(string name)
        {
            string value;
            return Values.TryGetValue(name, out value) ? value : null;
        }

        public void SetValue(string name, string value)
        {
            Values[name] = value;
        }

        public void Reset()
        {
            Values.Clear();
        }

        /// <summary>
        /// Writes the settings to the element; it must run inside an open transaction.
        /// </summary>
        public void SaveSettings()
        {
            Entity = new Entity(Schema);
            Entity.Set<IDictionary<string, string>>(valuesField, Values);
            Elem.SetEntity(Entity);
        }
    }
}

using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitAPI.ExtStorage
{
    /// <summary>
    /// String settings (key to value) kept on an element in the "values" map field of an
    /// extensible storage schema. Changes stay in memory until SaveSettings.
    /// </summary>
    public class ElementSettings
    {
        private const string ValuesField = "values";

        public ElementSettings(Autodesk.Revit.DB.Element elem, Schema schema)
        {
            Elem = elem;
            Entity = elem.GetEntity(schema);
            if (Entity == null || !Entity.IsValid())
            {
                Entity = new Entity(schema);
                Values = new Dictionary<string, string>();
            }
            else
            {
                Values = new Dictionary<string, string>(Entity.Get<IDictionary<string, string>>(ValuesField));
            }
        }

        public Autodesk.Revit.DB.Element Elem { get; private set; }

        public Entity Entity { get; private set; }

        public IDictionary<string, string> Values { get; private set; }

        public bool IsEmpty
        {
            get { return Values.Count == 0; }
        }

        /// <summary>
        /// The value of the key, or null when it has none.
        /// </summary>
        public string GetValue(string key)
        {
            string value;
            return key != null && Values.TryGetValue(key, out value) ? value : null;
        }

        public void SetValue(string key, string value)
        {
            Values[key] = value;
        }

        public void Reset()
        {
            Values.Clear();
        }

        /// <summary>
        /// Writes the values to the element, in a transaction of its own when none is open.
        /// </summary>
        public void SaveSettings()
        {
            Entity.Set<IDictionary<string, string>>(ValuesField, Values);
            Document doc = Elem.Document;
            if (doc.IsModifiable)
            {
                Elem.SetEntityCompare(Entity);
                return;
            }
            using (Transaction t = new Transaction(doc, "Save element settings"))
            {
                t.Start();
                Elem.SetEntityCompare(Entity);
                t.Commit();
            }
        }
    }
}

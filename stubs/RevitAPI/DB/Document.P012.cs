// Stand-in for the host's (Autodesk Revit) document services used by 012: saving, family editing and
// loading from files, combining family forms and the default element types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public partial class SaveAsOptions
    {
        public bool OverwriteExistingFile { get; set; }
    }

    /// <summary>
    /// The host's ElementTypeGroup has many more members; this stub keeps only these two.
    /// </summary>
    public enum ElementTypeGroup { TextNoteType, ModelTextType }

    public partial class Document
    {
        private static readonly Dictionary<Family, Document> familySources = new Dictionary<Family, Document>();

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && !options.OverwriteExistingFile)
            {
                throw new Exceptions.InvalidOperationException("The file exists already: " + filepath);
            }
            PathName = Path.GetFullPath(filepath);
            Title = Path.GetFileNameWithoutExtension(filepath);
            Application.Save(this, filepath);
        }

        /// <summary>
        /// A document of its own with this one's content (its elements, family, types and parameters), as
        /// the host reads it from a file; open in the session when asked. Elements and categories of other
        /// documents stay shared.
        /// </summary>
        internal Document Copy(Application application, bool open)
        {
            var copies = new Dictionary<object, object>(new SameObject()) { [Application] = application };
            var copy = (Document)CopyOf(this, copies);
            copy.ActiveTransaction = null;
            copy.ActiveTransactionGroup = null;
            copy.closed = false;
            if (open)
            {
                application.Documents.Insert(copy);
            }
            return copy;
        }

        private static object CopyOf(object o, Dictionary<object, object> copies)
        {
            if (o == null)
            {
                return null;
            }
            if (copies.TryGetValue(o, out var done))
            {
                return done;
            }
            var type = o.GetType();
            bool own = type.Assembly == typeof(Document).Assembly, collection = type.IsArray || type.Namespace == "System.Collections.Generic";
            var owner = (o as Element)?.Document ?? (o as Category)?.Document;
            if (!own && !collection || type.IsEnum || o is ExtensibleStorage.Schema || (owner != null && !copies.ContainsKey(owner)))
            {
                return o;
            }
            if (o is Array array)
            {
                var items = (Array)array.Clone();
                copies[o] = items;
                for (int i = 0; i < array.Length; i++)
                {
                    items.SetValue(CopyOf(array.GetValue(i), copies), i);
                }
                return items;
            }
            if (o is IDictionary dictionary)
            {
                var entries = (IDictionary)Activator.CreateInstance(type, type.GetProperty("Comparer").GetValue(o));
                copies[o] = entries;
                foreach (DictionaryEntry entry in dictionary)
                {
                    entries.Add(CopyOf(entry.Key, copies), CopyOf(entry.Value, copies));
                }
                return entries;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(HashSet<>))
            {
                var set = Activator.CreateInstance(type, type.GetProperty("Comparer").GetValue(o));
                copies[o] = set;
                foreach (var item in (IEnumerable)o)
                {
                    type.GetMethod("Add").Invoke(set, new[] { CopyOf(item, copies) });
                }
                return set;
            }
            var copy = type.IsValueType ? RuntimeHelpers.GetObjectValue(o) : FormatterServices.GetUninitializedObject(type);
            copies[o] = copy;
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, CopyOf(field.GetValue(o), copies));
                }
            }
            return copy;
        }

        private class SameObject : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
        }

        /// <summary>A family document of its own with the family as it was loaded, or a new one of its category.</summary>
        public Document EditFamily(Family loadedFamily)
        {
            if (IsFamilyDocument && loadedFamily == OwnerFamily)
            {
                throw new Exceptions.ArgumentException("The family is the document's own family.");
            }
            if (familySources.TryGetValue(loadedFamily, out var source))
            {
                var opened = source.Copy(Application, true);
                opened.Title = loadedFamily.Name;
                return opened;
            }
            // When no source was recorded, the stub opens an empty family document with only the
            // category copied, while the host opens the loaded family's own content.
            var document = new Document(Application, loadedFamily.Name, true);
            document.OwnerFamily.FamilyCategory = loadedFamily.FamilyCategory;
            familySources[loadedFamily] = document;
            return document;
        }

        public bool LoadFamily(string filename, out Family family) => LoadFamily(filename, null, out family);

        /// <summary>Loads a family file in this document's open transaction.</summary>
        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            family = null;
            EnsureModifiable();
            var source = Application.Saved(filename);
            if (source == null)
            {
                if (!File.Exists(filename))
                {
                    return false;
                }
                source = Application.OpenDocumentFile(filename);
            }
            var typeNames = source.FamilyManager.Types.Cast<FamilyType>().Select(t => t.Name).ToList();
            if (typeNames.Count == 0)
            {
                typeNames.Add(source.Title);
            }
            string title = Path.GetFileNameWithoutExtension(filename);
            var found = AllElements.OfType<Family>().FirstOrDefault(f => f.Name == title);
            family = found;
            if (found != null)
            {
                bool inUse = AllElements.OfType<FamilyInstance>().Any(i => i.Symbol?.Family == found);
                bool overwrite;
                // The overwrite value the options return is not used here; on the host, true makes
                // the loaded types overwrite the parameter values of existing ones.
                if (familyLoadOptions == null || !familyLoadOptions.OnFamilyFound(inUse, out overwrite))
                {
                    return false;
                }
            }
            else
            {
                family = new Family(this, title) { FamilyCategory = source.OwnerFamily.FamilyCategory };
            }
            var loaded = family;
            var existing = loaded.Symbols.Select(s => s.Name).ToList();
            foreach (var name in typeNames.Where(n => !existing.Contains(n)))
            {
                new FamilySymbol(this, loaded, name);
            }
            familySources[loaded] = source;
            loaded.LoadedFrom(source);
            loaded.TakeParameters(source);
            return true;
        }

        /// <summary>
        /// The members are ignored here: the stub returns an empty combination, while the host
        /// joins the given forms.
        /// </summary>
        public GeomCombination CombineElements(CombinableElementArray members)
        {
            if (!IsFamilyDocument)
            {
                throw new Exceptions.InvalidOperationException("Only family documents combine forms.");
            }
            return new GeomCombination(this);
        }

        /// <summary>The document's default type of the group, made on first use.</summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId)
        {
            return ByHost(() => DefaultElementType(defaultTypeId));
        }

        private ElementId DefaultElementType(ElementTypeGroup defaultTypeId)
        {
            Element type;
            switch (defaultTypeId)
            {
                case ElementTypeGroup.TextNoteType:
                    type = AllElements.OfType<TextNoteType>().FirstOrDefault() ?? new TextNoteType(this) { Name = "Default text" };
                    break;
                case ElementTypeGroup.ModelTextType:
                    type = AllElements.OfType<ModelTextType>().FirstOrDefault() ?? new ModelTextType(this) { Name = "Default model text" };
                    break;
                default:
                    return ElementId.InvalidElementId;
            }
            return type.Id;
        }
    }
}

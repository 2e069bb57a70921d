// Stand-in for the host's (Autodesk Revit) document services used by 012: saving, family editing and
// loading from files, combining family forms and the default element types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public partial class SaveAsOptions
    {
        public bool OverwriteExistingFile { get; set; }
    }

    public enum ElementTypeGroup { TextNoteType, ModelTextType, DimensionType, FilledRegionType }

    public partial class Document
    {
        private static readonly Dictionary<Family, Document> familySources = new Dictionary<Family, Document>();

        public void SaveAs(string filepath) => SaveAs(filepath, new SaveAsOptions());

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && !options.OverwriteExistingFile)
            {
                throw new Exceptions.InvalidOperationException("The file exists already: " + filepath);
            }
            Application.Save(this, filepath);
            PathName = Path.GetFullPath(filepath);
            Title = Path.GetFileNameWithoutExtension(filepath);
        }

        /// <summary>The family document the family was loaded from (opened again when closed), or a new one of its category.</summary>
        public Document EditFamily(Family loadedFamily)
        {
            if (IsFamilyDocument && loadedFamily == OwnerFamily)
            {
                throw new Exceptions.ArgumentException("The family is the document's own family.");
            }
            if (familySources.TryGetValue(loadedFamily, out var source))
            {
                source.closed = false;
                Application.Documents.Insert(source);
                return source;
            }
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

        public GeomCombination CombineElements(CombinableElementArray members)
        {
            if (!IsFamilyDocument)
            {
                throw new Exceptions.InvalidOperationException("Only family documents combine forms.");
            }
            return new GeomCombination(this, members.Cast<CombinableElement>().Select(e => e.Id));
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

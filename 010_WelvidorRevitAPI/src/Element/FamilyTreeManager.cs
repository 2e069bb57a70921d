using System.Collections.Generic;
using System.Linq;
using System;
using Welvidor.RevitAPI.Element.Providers;

using Autodesk.Revit.DB;

#if REVIT2013
using System.Windows.Forms;
#else
using System.Windows;
#endif

namespace Welvidor.RevitAPI.Element
{
    public class FamilyTreeManager
    {
        private Dictionary<ElementId, List<Autodesk.Revit.DB.Element>> elemDict;
        private Dictionary<ElementId, List<Autodesk.Revit.DB.Element>> elemViewDict;

        private Dictionary<BuiltInCategory, List<Autodesk.Revit.DB.Element>> typeDict;
        private Dictionary<BuiltInCategory, List<Autodesk.Revit.DB.Family>> familyDict;
        private Dictionary<string, List<Autodesk.Revit.DB.Element>> instanceCategoryViewDict;

        public FamilyTreeManager(List<Autodesk.Revit.DB.Element> elements)
        {
            Init(elements, FamilyTreeManagerInitMode.typeAndInstance);
        }

        public FamilyTreeManager(List<Autodesk.Revit.DB.Element> elements, FamilyTreeManagerInitMode mode)
        {
            Init(elements, mode);
        }

        public FamilyTreeManager(IEnumerable<Autodesk.Revit.DB.Element> elements, FamilyTreeManagerInitMode mode)
        {
            Init(elements, mode);
        }

        public FamilyTreeManager(DocumentElementsProvider elementsProvider, FamilyTreeManagerInitMode mode)
        {
            Init(elementsProvider, mode);
        }

        public FamilyTreeManager(DocumentElementsProvider elementsProvider)
        {
            Init(elementsProvider, FamilyTreeManagerInitMode.typeAndInstance);
        }

        public FamilyTreeManager(Document document, List<BuiltInCategory> categories)
        {
            DocumentElementsProvider elementsProvider = GetDocumentProvidersByCategories(document, categories);
            Init(elementsProvider, FamilyTreeManagerInitMode.typeAndInstance);
        }

        public FamilyTreeManager(Document document, BuiltInCategory category)
            : this(document, new List<BuiltInCategory> { category })
        {
        }

        /// <summary>
        /// Gets dictionary of elements ordered by ID of ElementType of given element.
        /// </summary>
        public Dictionary<ElementId, List<Autodesk.Revit.DB.Element>> TypeInstanceDict { get { return elemDict; } }

        public void Add(Document document, BuiltInCategory category)
        {
            var elementsProvider = GetDocumentProvidersByCategories(document, new List<BuiltInCategory> { category });

            FetchTypeAndInstanceElementDictionary(elementsProvider);
            // The category dictionaries are built again on the next query, with the added types.
            typeDict = null;
            familyDict = null;
        }

        public Dictionary<ElementId, List<T>> ElementsDictionary<T>() where T : Autodesk.Revit.DB.Element
        {
            return elemDict.ToDictionary(item=> item.Key, item=> item.Value.OfType<T>().ToList());
        }

        public List<T> InstancesByType<T>(ElementType typeElem) where T : Autodesk.Revit.DB.Element
        {
            if (elemDict.ContainsKey(typeElem.Id))
            {
                return elemDict[typeElem.Id].OfType<T>().ToList();
            }
            return new List<T>();
        }

        public List<T> InstancesByType<T>(ElementId typeId) where T : Autodesk.Revit.DB.Element
        {
            if (elemDict.ContainsKey(typeId))
            {
                return elemDict[typeId].OfType<T>().ToList();
            }
            return new List<T>();
        }

        public bool HasInstance(ElementType typeElem)
        {
            if (elemDict.ContainsKey(typeElem.Id) && elemDict[typeElem.Id].Count > 0)
            {
                return true;
            }
            return false;
        }

        public List<Autodesk.Revit.DB.Element> InstancesByType(ElementType typeElem)
        {
            if (elemDict.ContainsKey(typeElem.Id))
            {
                return elemDict[typeElem.Id];
            }
            return new List<Autodesk.Revit.DB.Element>();
        }

        public List<Autodesk.Revit.DB.Element> InstancesByViewId(ElementId viewId)
        {
            if (elemViewDict != null && elemViewDict.ContainsKey(viewId))
            {
                return elemViewDict[viewId];
            }
            return new List<Autodesk.Revit.DB.Element>();
        }

        public List<Autodesk.Revit.DB.Element> InstancesByCategoryAndViewId(BuiltInCategory cat, ElementId viewId)
        {
            if (instanceCategoryViewDict != null)
            {
                string catViewId = cat.ToString() + viewId.IntegerValue.ToString();
                if (instanceCategoryViewDict.ContainsKey(catViewId))
                {
                    return instanceCategoryViewDict[catViewId];
                }
            }
            return new List<Autodesk.Revit.DB.Element>();
        }

        public List<Autodesk.Revit.DB.Element> InstancesByCategory(Document doc, BuiltInCategory cat)
        {
            FetchCategoryDictionaries(doc);
            List<Autodesk.Revit.DB.Element> instances = new List<Autodesk.Revit.DB.Element>();
            if (typeDict.ContainsKey(cat))
            {
                foreach (ElementType typeElem in typeDict[cat])
                {
                    List<Autodesk.Revit.DB.Element> elems = InstancesByType(typeElem);
                    if (elems.Count > 0)
                    {
                        instances.AddRange(elems);
                    }
                }
            }
            return instances;
        }

        public List<Autodesk.Revit.DB.Element> ElementTypes(Document doc, BuiltInCategory cat)
        {
            FetchCategoryDictionaries(doc);
            if (typeDict.ContainsKey(cat))
            {
                return typeDict[cat];
            }
            return new List<Autodesk.Revit.DB.Element>();
        }

        public List<Family> Families(Document doc, BuiltInCategory cat)
        {
            FetchCategoryDictionaries(doc);
            if (familyDict.ContainsKey(cat))
            {
                return familyDict[cat];
            }
            return new List<Family>();
        }

        public Family Family(Document doc, BuiltInCategory cat, string name)
        {
            FetchCategoryDictionaries(doc);
            if (!familyDict.ContainsKey(cat))
            {
                return null;
            }

            return familyDict[cat]
                .Where((Family elem) => elem.Name == name)
                .FirstOrDefault();
        }

        private DocumentElementsProvider GetDocumentProvidersByCategories(Document document, List<BuiltInCategory> categories)
        {
            var provider = new DocumentElementsProvider(document);
            var filter1 = new ElementMulticategoryFilter(categories);
            var filter2 = new ElementClassFilter(typeof(DirectShape), true);
            var filter = new LogicalAndFilter(filter1, filter2);
            provider.WherePasses(filter);
            return provider;
        }

        private void Init(IEnumerable<Autodesk.Revit.DB.Element> elements, FamilyTreeManagerInitMode mode)
        {
            elemDict = new Dictionary<ElementId, List<Autodesk.Revit.DB.Element>>();
            elemViewDict = null;

            typeDict = null;
            familyDict = null;

            if (elements == null)
                return;

            if (mode == FamilyTreeManagerInitMode.typeAndInstance)
            {
                FetchTypeAndInstanceElementDictionary(elements);
            }
            else if (mode == FamilyTreeManagerInitMode.view)
            {
                FetchElementViewDictionary(elements);
            }
        }

        private void FetchCategoryDictionaries(Document doc)
        {
            if (typeDict != null && familyDict != null)
            {
                return;
            }
            typeDict = new Dictionary<BuiltInCategory, List<Autodesk.Revit.DB.Element>>();
            familyDict = new Dictionary<BuiltInCategory, List<Family>>();
            HashSet<ElementId> fffetchedIds = new HashSet<ElementId>();
            foreach (ElementId id in elemDict.Keys)
            {
                Autodesk.Revit.DB.Element el = doc.GetElement(id);
                BuiltInCategory builtInCategory = (BuiltInCategory)el.Category.Id.IntegerValue;
                if (!typeDict.ContainsKey(builtInCategory))
                {
                    typeDict.Add(builtInCategory, new List<Autodesk.Revit.DB.Element>());
                }
                typeDict[builtInCategory].Add(el);

                // family
                if (el is FamilySymbol)
                {
                    Family family = ((FamilySymbol)el).Family;
                    ElementId fetchedId = family.Id;
                    if (!fffetchedIds.Contains(fetchedId))
                    {
                        if (!familyDict.ContainsKey(builtInCategory))
                        {
                            familyDict.Add(builtInCategory, new List<Family>());
                        }
                        fffetchedIds.Add(family.Id);
                        familyDict[builtInCategory].Add(family);
                    }
                }
            }
        }

        private void FetchTypeAndInstanceElementDictionary(IEnumerable<Autodesk.Revit.DB.Element> elements)
        {
            foreach (Autodesk.Revit.DB.Element el in elements)
            {
                ElementId elTypeId = el.GetTypeId();
                if (elTypeId != null && elTypeId != ElementId.InvalidElementId)
                {
                    if (!elemDict.ContainsKey(elTypeId))
                    {
                        elemDict.Add(elTypeId, new List<Autodesk.Revit.DB.Element>());
                    }
                    elemDict[elTypeId].Add(el);
                }
                else
                {
                    if (!elemDict.ContainsKey(el.Id))
                    {
                        elemDict.Add(el.Id, new List<Autodesk.Revit.DB.Element>());
                    }
                }
            }
        }

        private void FetchElementViewDictionary(IEnumerable<Autodesk.Revit.DB.Element> elements)
        {
            elemViewDict = new Dictionary<ElementId, List<Autodesk.Revit.DB.Element>>();
            instanceCategoryViewDict = new Dictionary<string, List<Autodesk.Revit.DB.Element>>();

            foreach (Autodesk.Revit.DB.Element el in elements)
            {
                ElementId viewId = el.OwnerViewId;
                BuiltInCategory categ = (BuiltInCategory)el.Category.Id.IntegerValue;
                
                if (viewId != null && viewId != ElementId.InvalidElementId)
                {
                    if (!elemViewDict.ContainsKey(viewId))
                    {
                        elemViewDict.Add(viewId, new List<Autodesk.Revit.DB.Element>());
                    }
                    elemViewDict[viewId].Add(el);
                }

                string catViewId = categ.ToString() + viewId.IntegerValue.ToString();
                if (!instanceCategoryViewDict.ContainsKey(catViewId))
                {
                    instanceCategoryViewDict.Add(catViewId, new List<Autodesk.Revit.DB.Element>());
                }
                instanceCategoryViewDict[catViewId].Add(el);
            }
        }
    }
}

/*
 * Builds a lookup from the string that IfcGuid.IfcGUID returns for each element instance of a
 * document, optionally limited to one category, to that element's ElementId. The dictionary is
 * filled once in the constructor and later lookups read only it, so elements added to the document
 * afterwards are not found. GetElement resolves the stored id through the document at call time.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Element;

namespace Welvidor.RevitAPI.IFC
{
    public class ElementIfcGuidMap
    {
        private Dictionary<string, ElementId> elementIfGuidMap;
        private Autodesk.Revit.DB.Document document;

        public ElementIfcGuidMap(Autodesk.Revit.DB.Document doc)
        {
            this.document = doc;
            this.elementIfGuidMap = new Dictionary<string, ElementId>();
            foreach(Autodesk.Revit.DB.Element el in ElementIter.ElementInstances(doc))
            {
                // Dictionary.Add throws ArgumentException when two elements produce the same key,
                // so construction fails rather than keeping one of them.
                this.elementIfGuidMap.Add(IfcGuid.IfcGUID(el), el.Id);
            }
        }

        public ElementIfcGuidMap(Autodesk.Revit.DB.Document doc, BuiltInCategory category)
        {
            this.document = doc;
            this.elementIfGuidMap = new Dictionary<string, ElementId>();
            foreach (Autodesk.Revit.DB.Element el in ElementIter.ElementInstances(doc, category))
            {
                this.elementIfGuidMap.Add(IfcGuid.IfcGUID(el), el.Id);
            }
        }

        /// <summary>
        /// Returns null for an unknown key; a null ifcGuid makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public Autodesk.Revit.DB.ElementId GetElementId(string ifcGuid)
        {
            ElementId ifcEl = null;
            if(elementIfGuidMap.TryGetValue(ifcGuid,out ifcEl))
            {
                return ifcEl;
            }
            return null;
        }
        public Autodesk.Revit.DB.Element GetElement(string ifcGuid)
        {
            ElementId ifcEl = null;
            if (elementIfGuidMap.TryGetValue(ifcGuid, out ifcEl))
            {
                return document.GetElement(ifcEl);
            }
            return null;
        }
    }
}

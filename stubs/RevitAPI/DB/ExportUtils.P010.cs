// Stand-in for the host's (Autodesk Revit) ExportUtils: the GUID an element has in DWF and IFC export,
// its UniqueId's GUID with the last 32 bits XORed with the element id.
using System;

namespace Autodesk.Revit.DB
{
    public static partial class ExportUtils
    {
        public static Guid GetExportId(Document document, ElementId elementId)
        {
            var element = document.GetElement(elementId) ?? throw new Exceptions.ArgumentException("The element does not exist in the document.");
            string hex = Guid.Parse(element.UniqueId.Substring(0, 36)).ToString("N");
            uint last = Convert.ToUInt32(hex.Substring(24), 16) ^ (uint)elementId.IntegerValue;
            return Guid.ParseExact(hex.Substring(0, 24) + last.ToString("x8"), "N");
        }
    }
}

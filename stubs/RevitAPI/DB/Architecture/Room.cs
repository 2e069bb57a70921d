// Stand-in for the host's (Autodesk Revit) rooms and the spatial element base class.
namespace Autodesk.Revit.DB
{
    public partial class SpatialElement : Element
    {
        internal SpatialElement(Document document) : base(document)
        {
        }
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Room : SpatialElement
    {
        internal Room(Document document) : base(document)
        {
        }
    }
}

// Stand-in for the host's (Autodesk Revit) structural usage of a placed family instance.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        NonStructural
    }
}

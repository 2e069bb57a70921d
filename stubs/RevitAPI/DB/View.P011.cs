// Stand-in for the host's (Autodesk Revit) plan view level: the instances the user places in the
// view stand on it. Tests set it with the GenLevel setter, which the host lacks.
namespace Autodesk.Revit.DB
{
    public partial class View
    {
        public Level GenLevel { get; internal set; }
    }
}

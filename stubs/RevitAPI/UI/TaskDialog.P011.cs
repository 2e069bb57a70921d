// Stand-in for the host's (Autodesk Revit) task dialogs. There is no user: each dialog shown is
// closed at once.

namespace Autodesk.Revit.UI
{
    public enum TaskDialogResult
    {
        Close
    }

    public partial class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction) => TaskDialogResult.Close;
    }

    public partial class UIDocument
    {
        /// <summary>Stand-in: the UI session showing the document, set by whoever opens it.</summary>
        public UIApplication Application { get; set; }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        public Autodesk.Revit.DB.LanguageType Language { get; internal set; } = Autodesk.Revit.DB.LanguageType.English_USA;
    }
}

// Stand-in for the host's (Autodesk Revit) task dialogs. There is no user: each dialog shown is kept
// in order, and the user closes it.
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public enum TaskDialogResult
    {
        None,
        Cancel,
        Yes,
        No,
        Close
    }

    public partial class TaskDialog
    {
        /// <summary>The title and main instruction of each dialog shown.</summary>
        public static IList<KeyValuePair<string, string>> Shown { get; } = new List<KeyValuePair<string, string>>();

        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Shown.Add(new KeyValuePair<string, string>(title, mainInstruction));
            return TaskDialogResult.Close;
        }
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
        public Autodesk.Revit.DB.LanguageType Language { get; set; } = Autodesk.Revit.DB.LanguageType.English_USA;
    }
}

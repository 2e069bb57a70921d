// Stand-in for the host's (Autodesk Revit) model paths and worksharing checks. The stand-in has no
// central server: a document that is not workshared owns all its elements.
using System;

namespace Autodesk.Revit.DB
{
    public enum CheckoutStatus
    {
        OwnedByCurrentUser,
        NotOwned
    }

    public partial class ModelPath
    {
        internal ModelPath(string path)
        {
            Path = path ?? string.Empty;
        }

        internal string Path { get; }

        public bool Empty => Path.Length == 0;

        public int Compare(ModelPath other) => string.Compare(Path, other?.Path, StringComparison.OrdinalIgnoreCase);
    }

    public static partial class ModelPathUtils
    {
        public static ModelPath ConvertUserVisiblePathToModelPath(string strPath) => new ModelPath(strPath);
    }

    public static partial class WorksharingUtils
    {
        public static CheckoutStatus GetCheckoutStatus(Document document, ElementId elementId, out string owner)
        {
            owner = string.Empty;
            if (document.GetElement(elementId) == null)
            {
                throw new Exceptions.ArgumentException("The element is not in the document.");
            }
            return document.IsWorkshared ? CheckoutStatus.NotOwned : CheckoutStatus.OwnedByCurrentUser;
        }
    }
}

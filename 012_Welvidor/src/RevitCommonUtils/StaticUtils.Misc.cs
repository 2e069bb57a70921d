using System;
using System.IO;
using System.Text;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils.Trace;

namespace Welvidor.RevitCommonUtils
{
    public partial class StaticUtils
    {
        #region // Error tracing

        /// <summary>
        /// Writes an error to the trace and to the host's journal.
        /// </summary>
        public static void traceError(Autodesk.Revit.ApplicationServices.Application app, string msg)
        {
            MTrace.WriteLine(MTrace.Error, msg);
            if (app != null)
            {
                app.WriteJournalComment(msg, true);
            }
        }

        /// <summary>
        /// Writes an error about an element; a null element only traces.
        /// </summary>
        public static void traceError(Element element, string msg)
        {
            traceError(element != null && element.Document != null ? element.Document.Application : null, msg);
        }

        #endregion

        #region // Names

        private static readonly char[] sm_illegalRevitChars = { '\\', ':', '{', '}', '[', ']', '|', ';', '<', '>', '?', '`', '~' };
        private static readonly char[] sm_illegalRfaChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        /// <summary>
        /// Removes the characters a Revit name may not hold.
        /// </summary>
        public static void RemoveIllegalRevitCharacters(ref string name)
        {
            name = removeChars(name, sm_illegalRevitChars);
        }

        /// <summary>
        /// Removes the characters a family file name may not hold.
        /// </summary>
        public static void RemoveIllegalRfaCharacters(ref string name)
        {
            name = removeChars(name, sm_illegalRfaChars);
        }

        private static string removeChars(string name, char[] chars)
        {
            if (name == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(name.Length);
            foreach (char c in name)
            {
                if (Array.IndexOf(chars, c) < 0 && !char.IsControl(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        #endregion

        #region // Families

        /// <summary>
        /// Loads a family file into the document in its own transaction. Returns null when the file
        /// is missing, cannot be loaded or its family is not of the given category.
        /// </summary>
        public static Family loadFamilyFromDisk(Document doc, BuiltInCategory category, string path)
        {
            Family family = null;
            if (!File.Exists(path))
            {
                traceError(doc.Application, "Family file not found: " + path);
                return null;
            }
            using (Transaction tr = new Transaction(doc, "Load family"))
            {
                tr.Start();
                if (!doc.LoadFamily(path, new AutomaticFamilyLoadOptions(), out family) || family == null)
                {
                    tr.RollBack();
                    return null;
                }
                if (family.FamilyCategory == null || family.FamilyCategory.Id.IntegerValue != (int)category)
                {
                    tr.RollBack();
                    traceError(doc.Application, "Family is not of category " + category + ": " + path);
                    return null;
                }
                tr.Commit();
            }
            return family;
        }

        #endregion
    }
}

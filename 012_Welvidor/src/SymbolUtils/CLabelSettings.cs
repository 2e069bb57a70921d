using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Welvidor.RevitCommonUtils;

namespace Welvidor.SymbolUtils
{
    /// <summary>
    /// This class is used to store all labels with all types and instances which should be used to insert MCLabels.
    /// </summary>
    public class CLabelSettings
    {
        /// <summary>
        /// Dictionary [datatype, LabelData].
        /// </summary>
        private Dictionary<int, CLabelData> m_labels;

        /// <summary>
        /// Default consturctor.
        /// </summary>
        public CLabelSettings()
        {
            m_labels = new Dictionary<int, CLabelData>();
        }

        /// <summary>
        /// This function init'a this instance.
        /// </summary>
        /// <param name="document">In this document context the lookup go on.</param>
        /// <returns>true if the label ids of all datatypes were found; false on the first datatype without label ids.</returns>
        public bool init(Document document)
        {
            CLabelData data = null;
            // The three parameter names are read in this fixed order, and init stops at the first
            // one that yields no ids.
            data = readLabelSettings(document, "LabelIDs_Text", DataType.value);
            // Dictionary.Add throws on a duplicate key, so calling init twice on the same instance
            // fails at the first datatype.
            if (data.labelElemIds.Count > 0) { m_labels.Add((int)DataType.value, data); }
            else { return false; }
            data = readLabelSettings(document, "LabelIDs_Length", DataType.length);
            if (data.labelElemIds.Count > 0) { m_labels.Add((int)DataType.length, data); }
            else { return false; }
            data = readLabelSettings(document, "Text_NoteIDs", DataType.description);
            if (data.labelElemIds.Count > 0) { m_labels.Add((int)DataType.description, data); }
            else { return false; }
            // A false result leaves the datatypes read before the failure stored in m_labels.
            return true;
        }

        /// <summary>
        /// Get requested datatype.
        /// </summary>
        /// <param name="datatype">The datatype you want to have.</param>
        /// <returns>Datatype</returns>
        public CLabelData getLabel(DataType datatype)
        {
            CLabelData ret = null;
            ret = null;
            // TryGetValue sets ret to null when the key is missing, so callers must handle a null
            // result.
            m_labels.TryGetValue((int)datatype, out ret);
            return ret;
        }

        /// <summary>
        /// This function aggregates all elementids from all label data.
        /// </summary>
        /// <returns>Compact list of ids.</returns>
        public List<ElementId> getAllElementIds()
        {
            List<ElementId> ret = null;
            CLabelData data = null;
            ret = new List<ElementId>();
            // Ids are concatenated without removing duplicates; an id stored under two datatypes
            // appears twice.
            foreach (var item in m_labels.Values)
            {
                data = item;
                ret.AddRange(data.labelElemIds);
            }
            return ret;
        }

        /// <summary>
        /// This function reads the labelIDs and textIDs.
        /// </summary>
        /// <param name="document">The documont in wich the loockup go on.</param>
        /// <param name="parameterName">The base id.</param>
        /// <param name="dataType">The requested type.</param>
        /// <returns>Initialized domain object. On exception the idslists are empty.</returns>
        private CLabelData readLabelSettings(Document document, string parameterName, DataType dataType)
        {
            CLabelData ret = null;
            int idCounter;
            String elemId;
            String[] splitedIDs;
            ret = null;

            // FamilyManager is only available in a family document, so this lookup assumes one.
            FamilyParameter lableIdsParams = document.FamilyManager.get_Parameter(parameterName);

            ret = new CLabelData();
            ret.dataType = dataType;
            if (lableIdsParams != null)
            {
                // AsString can return null for an unset value, which is treated as an empty id list.
                var idStringOfTextIDs = document.FamilyManager.CurrentType.AsString(lableIdsParams) ?? string.Empty;

                // The parameter holds ids separated by ';'; empty or blank entries, such as after
                // a trailing ';', are skipped.
                splitedIDs = idStringOfTextIDs.Split(';');
                for (idCounter = 0; idCounter < splitedIDs.Length; ++idCounter)
                {
                    elemId = splitedIDs[idCounter];
                    if (!string.IsNullOrWhiteSpace(elemId))
                    {
                        try
                        {
                            // GetElement by string looks the element up by its unique id; a string
                            // that matches nothing returns null and is handled like a bad entry.
                            var element = document.GetElement(elemId);
                            if (element == null)
                            {
                                StaticUtils.traceError(document.Application, "CLabelSettings::readLabelSettings, no element for id: " + elemId);
                                ret.labelElemIds.Clear();
                                break;
                            }
                            ret.labelElemIds.Add(element.Id);
                        }
                        catch (Autodesk.Revit.Exceptions.ArgumentNullException ex)
                        {
                            StaticUtils.traceError(document.Application, "CLabelSettings::readLabelSettings, exception: " + ex.Message);
                            // One bad entry clears all ids read so far, so init treats this
                            // datatype as missing.
                            ret.labelElemIds.Clear();
                            break;//Abort on the first excetion.
                        }
                    }
                }
            }
            return ret;
        }
    }
}

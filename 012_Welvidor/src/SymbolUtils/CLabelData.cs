using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.SymbolUtils
{
    /// <summary>
    /// This class stores the Revit element ids of "MCLabel" and "Reference" element (MCLabel means in this context the family instance of family Family MCLabel type MaCueStandard,
    /// "Reference"means in this context the Revit object of type DetailCurve. 
    /// More than one instance could be available in the project. And the family instances are builded on the reference curve.
    /// The information contained in this class will be later used to build new family instance on the new reference line.
    /// The class is a simple structure with attributes and getter and setter functions to administrate the information.
    /// </summary>
    public class CLabelData
    {
        /// <summary>
        /// default constructor.
        /// </summary>
        public CLabelData()
        {
            // The list is created here so that readLabelSettings and getAllElementIds can add to
            // it without a null check.
            labelElemIds = new List<ElementId>();
        }

        /// <summary>
        /// Gets the datatype of this instance.
        /// </summary>
        public DataType dataType
        {
            get { return m_dataType; }
            set { m_dataType = value; }
        }

        /// <summary>
        /// ElementIds of MCLabel and Reference line.
        /// </summary>
        public List<ElementId> labelElemIds
        {
            // The setter replaces the whole list, so a list obtained earlier from the getter no
            // longer reflects the instance.
            get { return m_labelElemIds; }
            set { m_labelElemIds = value; }
        }

        /// <summary>
        /// The type of this class.
        /// </summary>
        private DataType m_dataType;

        /// <summary>
        /// The list of element ids.
        /// </summary>
        private List<ElementId> m_labelElemIds;
    }
}

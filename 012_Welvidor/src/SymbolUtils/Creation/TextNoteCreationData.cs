/*
 * Stores the placement, orientation vectors, size, alignment choice and text for one text note; a
 * constructor sets them once and getters read them. It carries no tag or value type. Each of the
 * two constructors records one of two alignment forms, a textAlignmentFlag or a Revit
 * HorizontalTextAlignment.
 */
using Autodesk.Revit.DB;

namespace Welvidor.SymbolUtils.Creation
{
    class TextNoteCreationData
    {
        #region member variables
        XYZ m_origin;
        XYZ m_baseVec;
        XYZ m_upVec;
        double m_textSize;
        HorizontalTextAlignment m_textAlign;
        textAlignmentFlag m_txtAlignFlag;
        string m_text;
        #endregion

        #region constructer
        /// <summary>
        /// Leaves m_textAlign at HorizontalTextAlignment's zero value, so textAlign carries a
        /// chosen value only for objects built by the other constructor.
        /// </summary>
        public TextNoteCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, textAlignmentFlag textAlignFlag, string text)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
        }
        /// <summary>
        /// m_txtAlignFlag is left at the enum's default here.
        /// </summary>
        public TextNoteCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, HorizontalTextAlignment textAlign, string text)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_textAlign = textAlign;
            m_text = text;
        }
        #endregion

        #region properties
        /// <summary>
        /// Read this only when the object came from the HorizontalTextAlignment constructor;
        /// otherwise it is the enum's zero value.
        /// </summary>
        public HorizontalTextAlignment textAlign
        {
            get
            {
                return m_textAlign;
            }
        }
        public XYZ origin
        {
            get
            {
                return m_origin;
            }
        }
        public XYZ baseVec
        {
            get
            {
                return m_baseVec;
            }
        }
        public XYZ upVec
        {
            get
            {
                return m_upVec;
            }
        }
        public double textSize
        {
            get
            {
                return m_textSize;
            }
        }
        public textAlignmentFlag textAlignFlag
        {
            get
            {
                return m_txtAlignFlag;
            }
        }
        public string text
        {
            get
            {
                return m_text;
            }
        }
        #endregion
    }
}

/*
 * Carries the position, orientation vectors, size, alignment, text, tag and value type for one
 * model text item; a constructor sets these values once and getters read them back. The two
 * constructors differ only in which alignment they record. One stores a textAlignmentFlag and the
 * other a Revit HorizontalAlign, and the one not passed stays at its enum's zero value. A reader
 * therefore has to know which overload built the object before trusting either alignment getter.
 */
using Autodesk.Revit.DB;

namespace Welvidor.SymbolUtils.Creation
{
    /// <summary>
    /// モデル文字タグ属性を保持するクラス
    /// </summary>
    class ModelTextCreationData
    {
        #region member variables
        XYZ m_origin;
        XYZ m_baseVec;
        XYZ m_upVec;
        double m_textSize;
        HorizontalAlign m_horizontalAlign;
        textAlignmentFlag m_txtAlignFlag;
        string m_text;
        string m_tag;
        DataType m_dType;
        #endregion

        #region constructer
        public ModelTextCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, textAlignmentFlag textAlignFlag, string text, string tag, DataType dType)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
        }
        public ModelTextCreationData(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, HorizontalAlign textAlign, string text, string tag, DataType dType)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_horizontalAlign = textAlign;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
        }
        #endregion

        #region properties
        /// <summary>
        /// Holds a chosen value only for objects built with the second constructor.
        /// </summary>
        public HorizontalAlign horizontalAlign
        {
            get
            {
                return m_horizontalAlign;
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
        /// <summary>
        /// Holds a chosen value only for objects built with the first constructor.
        /// </summary>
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
        public string tag
        {
            get
            {
                return m_tag;
            }
        }
        /// <summary>
        /// Returned exactly as passed in; neither constructor checks it against the tag.
        /// </summary>
        public DataType dataType
        {
            get
            {
                return m_dType;
            }
        }
        #endregion
    }
}

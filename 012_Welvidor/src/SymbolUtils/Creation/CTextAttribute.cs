/*
 * Holds the settings for one piece of text to be placed in a Revit family: an origin point, base
 * and up vectors, a text size, alignment flags, the text itself, a tag, a value type and,
 * optionally, the group and instance flag for the parameter the tag stands for. The three
 * constructors fill growing subsets of these fields. Any field a constructor skips keeps its
 * default value, so callers must pick the overload that sets what later code reads. After
 * construction the object is read-only through its getters. The static getAttributeType maps a tag
 * code to the DataType it should carry.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.SymbolUtils.Creation
{
    /// <summary>
    /// There are no setters, so changing any text setting needs a new object.
    /// </summary>
    class CTextAttribute
    {
        #region member variables
        XYZ m_origin;
        XYZ m_baseVec;
        XYZ m_upVec;
        double m_textSize;
        /// <summary>
        /// Horizontal and vertical alignment; only the second and third constructors set them,
        /// otherwise both hold TextAlignFlags' zero value.
        /// </summary>
        TextAlignFlags m_hAlign;
        TextAlignFlags m_vAlign;
        textAlignmentFlag m_txtAlignFlag;
        string m_text;
        string m_tag;
        DataType m_dType;
        /// <summary>
        /// Only the third constructor sets these two fields; otherwise the group is
        /// BuiltInParameterGroup's zero value and the instance flag is false.
        /// </summary>
        BuiltInParameterGroup m_tagParamGroup;
        bool m_tagParamIsIntsance;
        #endregion

        #region constructer
        /// <summary>
        /// Sets position, size, the textAlignmentFlag, text, tag and type, but neither
        /// TextAlignFlags alignment nor the tag parameter settings.
        /// </summary>
        public CTextAttribute(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, textAlignmentFlag textAlignFlag, string text, 
                              string tag, DataType dType)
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
        public CTextAttribute(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, TextAlignFlags hAlign, TextAlignFlags vAlign, string text,
                              string tag, DataType dType, textAlignmentFlag textAlignFlag)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_hAlign = hAlign;
            m_vAlign = vAlign;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
        }
        /// <summary>
        /// The only overload that records which parameter group the tag's parameter belongs to and
        /// whether it is an instance parameter.
        /// </summary>
        public CTextAttribute(XYZ origin, XYZ baseVec, XYZ upVec, double textSize, TextAlignFlags hAlign, TextAlignFlags vAlign, string text,
                              string tag, DataType dType, textAlignmentFlag textAlignFlag, BuiltInParameterGroup tagParamGroup, bool tagParamIsInstance)
        {
            m_origin = origin;
            m_baseVec = baseVec;
            m_upVec = upVec;
            m_textSize = textSize;
            m_hAlign = hAlign;
            m_vAlign = vAlign;
            m_txtAlignFlag = textAlignFlag;
            m_text = text;
            m_tag = tag;
            m_dType = dType;
            m_tagParamGroup = tagParamGroup;
            m_tagParamIsIntsance = tagParamIsInstance;
        }
        #endregion

        #region properties
        public TextAlignFlags hAlign
        {
            get
            {
                return m_hAlign;
            }
        }
        public TextAlignFlags vAlign
        {
            get
            {
                return m_vAlign;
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
        public string tag
        {
            get
            {
                return m_tag;
            }
        }
        public DataType dataType
        {
            get
            {
                return m_dType;
            }
        }
        /// <summary>
        /// Maps a tag code to a value type by exact, case-sensitive comparison: DL, DW and DH give
        /// DOUBLE_LENGTH, every other code listed here gives DOUBLE, and any unlisted code falls
        /// through to STRING. For example, "P3" yields DOUBLE while "p3" yields STRING. A null tag
        /// throws NullReferenceException at the first Equals call.
        /// </summary>
        public static DataType getAttributeType(string tag)
        {
            DataType rResult = DataType.STRING;
            if (tag.Equals("SC")) rResult = DataType.DOUBLE;
            else if (tag.Equals("PC")) rResult = DataType.DOUBLE;
            else if (tag.Equals("PP")) rResult = DataType.DOUBLE;
            else if (tag.Equals("PD")) rResult = DataType.DOUBLE;
            else if (tag.Equals("P1")) rResult = DataType.DOUBLE;
            else if (tag.Equals("P2")) rResult = DataType.DOUBLE;
            else if (tag.Equals("P3")) rResult = DataType.DOUBLE;
            else if (tag.Equals("P4")) rResult = DataType.DOUBLE;
            else if (tag.Equals("P5")) rResult = DataType.DOUBLE;
            else if (tag.Equals("IC")) rResult = DataType.DOUBLE;
            else if (tag.Equals("IP")) rResult = DataType.DOUBLE;
            else if (tag.Equals("EX")) rResult = DataType.DOUBLE;
            else if (tag.Equals("R1")) rResult = DataType.DOUBLE;
            else if (tag.Equals("X2")) rResult = DataType.DOUBLE;
            else if (tag.Equals("X3")) rResult = DataType.DOUBLE;
            else if (tag.Equals("X4")) rResult = DataType.DOUBLE;
            else if (tag.Equals("R2")) rResult = DataType.DOUBLE;
            else if (tag.Equals("R3")) rResult = DataType.DOUBLE;
            else if (tag.Equals("GN")) rResult = DataType.DOUBLE;
            else if (tag.Equals("DL")) rResult = DataType.DOUBLE_LENGTH;
            else if (tag.Equals("DW")) rResult = DataType.DOUBLE_LENGTH;
            else if (tag.Equals("DH")) rResult = DataType.DOUBLE_LENGTH;
            else if (tag.Equals("DI")) rResult = DataType.DOUBLE;
            else if (tag.Equals("O1")) rResult = DataType.DOUBLE;
            else if (tag.Equals("O2")) rResult = DataType.DOUBLE;
            else if (tag.Equals("O3")) rResult = DataType.DOUBLE;
            else if (tag.Equals("O4")) rResult = DataType.DOUBLE;
            else if (tag.Equals("NC")) rResult = DataType.DOUBLE;
            else if (tag.Equals("LS")) rResult = DataType.DOUBLE;
            return rResult;
        }

        public BuiltInParameterGroup tagParamGroup
        {
            get
            {
                return m_tagParamGroup;
            }
        }
        public bool tagParamIsInstance
        {
            get
            {
                return m_tagParamIsIntsance;
            }
        }
        #endregion
    }
}

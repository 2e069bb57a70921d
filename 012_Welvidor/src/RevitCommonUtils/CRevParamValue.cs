/*
 * Wraps a single parameter value of one of four kinds: ElementId, string, int or double. Each
 * constructor stores its value in the matching field and sets exactly one is_ flag. The other
 * value fields keep their defaults of 0, 0.0 or null, and the other flags stay false. Callers test
 * the is_ flags first and then read the matching value property, because the other value
 * properties return those defaults rather than failing.
 */
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Revitパラメータの値
    /// </summary>
    public class CRevParamValue
    {
        #region methods
        /// Constructors

        /// <summary>
        /// ElementId用
        /// </summary>        
        public CRevParamValue(ElementId value)
        {
            m_valueElementId = value;
            // Only is_ElementId becomes true; a null ElementId argument is still stored and still
            // flagged.
            m_is_ElementId = true;
        }

        /// <summary>
        /// 文字列用
        /// </summary>        
        public CRevParamValue(string value)
        {
            m_valueString = value;
            // A null or empty string is stored as is and is_String is still true, so the flag
            // tells the kind, not whether any text is present.
            m_is_String = true;
        }

        /// <summary>
        /// 整数値用
        /// </summary>        
        public CRevParamValue(int value)
        {
            // Zero is a valid stored value here; since valueInt also returns 0 for the other
            // kinds, is_int is what tells them apart.
            m_valueInt = value;
            m_is_int = true;
        }

        /// <summary>
        /// 倍精度浮動小数値用
        /// </summary>        
        public CRevParamValue(double value)
        {
            // Same reasoning as the int form: valueDouble returns 0.0 for non-double kinds, so
            // check is_double first.
            m_valueDouble = value;
            m_is_double = true;
        }
        #endregion
        #region Accessors (read-only)

        /// <summary>
        /// m_valueint
        /// </summary>
        public int valueInt
        {
            get
            {
                return m_valueInt;
            }
        }

        /// <summary>
        /// 小数点値
        /// </summary>
        public double valueDouble
        {
            get
            {
                return m_valueDouble;
            }
        }

        /// <summary>
        /// 文字列値
        /// </summary>
        public string valueString
        {
            get
            {
                return m_valueString;
            }
        }

        /// <summary>
        /// ElementId
        /// </summary>
        public ElementId valueElementId
        {
            get
            {
                return m_valueElementId;
            }
        }

        /// <summary>
        /// is_int
        /// </summary>
        public bool is_int
        {
            // U1 marshalling returns the flag as a one-byte bool across interop.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_is_int;
            }
        }

        /// <summary>
        /// is_double
        /// </summary>
        public bool is_double
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_is_double;
            }
        }

        /// <summary>
        /// 文字列判定
        /// </summary>
        public bool is_String
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_is_String;
            }
        }

        /// <summary>
        /// ElementID判定
        /// </summary>
        public bool is_ElementId
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // True only for an instance built with the ElementId constructor.
                return m_is_ElementId;
            }
        }
        #endregion

        #region members

        /// <summary>
        /// int value
        /// </summary>
        private int m_valueInt;

        /// <summary>
        /// double value
        /// </summary>
        private double m_valueDouble;

        /// <summary>
        /// string value
        /// </summary>
        private string m_valueString;

        /// <summary>
        /// ElementId value
        /// </summary>
        private ElementId m_valueElementId;

        /// <summary>
        /// is_int
        /// </summary>
        private bool m_is_int;

        /// <summary>
        /// is_double
        /// </summary>
        private bool m_is_double;

        /// <summary>
        /// is_String
        /// </summary>
        private bool m_is_String;

        /// <summary>
        /// is_ElementId
        /// </summary>
        private bool m_is_ElementId;
        #endregion
    }
}

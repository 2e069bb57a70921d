/*
 * Holds one parameter entry used when joining elements. It has a parameter key, an optional
 * CRevParamValue and an optional CRevFamilyParam it is tied to. The key is given either as a Revit
 * BuiltInParameter or as a string name. Each constructor fills one key form and leaves the other
 * at its default, so the name is null or the enum keeps its default value. Callers read whichever
 * key matches how the object was built. All state is set once in a constructor and exposed through
 * read-only properties.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// 結合情報のパラメータを示す。
    /// </summary>
    public class CRevElementParam
    {
        #region メソッド
        /// BuiltInParamName, Value
        /// <param name="builtInParamName"></param>
        /// <param name="value"></param>
        public CRevElementParam(BuiltInParameter builtInParamName,
                                CRevParamValue value)
        {
            // Built-in key only; m_name stays null, so readers of name get null for this form.
            m_builtInParamName = builtInParamName;
            m_value = value;
            m_associatedFamilyParam = null;
        }

        /// <summary>
        /// String ParamName, Value
        /// </summary>
        public CRevElementParam(string paramName,
                                CRevParamValue value)
        {
            // String key only; m_builtInParamName keeps the enum's default value rather than a
            // chosen parameter.
            m_name = paramName;
            m_value = value;
            m_associatedFamilyParam = null;
        }

        /// <summary>
        /// 親か？
        /// </summary>
        public CRevElementParam(BuiltInParameter builtInParamName,
                                CRevFamilyParam associatedFamilyP,
                                CRevParamValue value)
        {
            // Full form: the key, the linked family parameter and the value are all set.
            m_builtInParamName = builtInParamName;
            m_associatedFamilyParam = associatedFamilyP;
            m_value = value;
        }

        /// <summary>
        /// Constructors
        /// </summary>
        public CRevElementParam(BuiltInParameter builtInParamName,
                                CRevFamilyParam associatedFamilyP)
        {
            // No value is supplied in this form, so value returns null and only the key and the
            // family parameter are carried.
            m_builtInParamName = builtInParamName;
            m_associatedFamilyParam = associatedFamilyP;
            m_value = null;
        }

        /// <summary>
        /// String ParamName, 親か？
        /// </summary>
        public CRevElementParam(string paramName,
                                CRevFamilyParam associatedFamilyParam)
        {
            // Same null-value form as the built-in variant, keyed by name instead.
            m_name = paramName;
            m_associatedFamilyParam = associatedFamilyParam;
            m_value = null;
        }

        #endregion
        #region Accessors (read-only)

        /// <summary>
        /// 名前
        /// </summary>
        public BuiltInParameter builtInParamName
        {
            get
            {
                return m_builtInParamName;
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// 値
        /// </summary>
        public CRevParamValue value
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// associatedFamilyParam
        /// </summary>
        public CRevFamilyParam associatedFamilyParam
        {
            get
            {
                // Null for the two constructors that take only a key and a value.
                return m_associatedFamilyParam;
            }
        }
        #endregion

        #region members

        /// <summary>
        /// 名前
        /// </summary>
        private BuiltInParameter m_builtInParamName;

        /// <summary>
        /// 名前（Family.xmlで定義）
        /// </summary>
        private string m_name;

        /// <summary>
        /// 値
        /// </summary>
        private CRevParamValue m_value;

        /// <summary>
        /// 設定は親の型か？
        /// </summary>
        private CRevFamilyParam m_associatedFamilyParam;
        #endregion
    }
}

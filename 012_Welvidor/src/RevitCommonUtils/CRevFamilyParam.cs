/*
 * Describes a Revit family parameter: its name or BuiltInParameter, parameter type, group, shared,
 * instance and built-in flags, an optional formula and a GUID. Built-in parameters, definitions
 * looked up by id, shared definitions and freely named parameters each have their own
 * constructors. Every constructor assigns all fields, so no flag depends on defaults. Only the
 * formula can change after construction; every other field is read-only. Parameters not identified
 * by a built-in value carry BuiltInParameter.INVALID. Those whose type and group come neither from
 * a definition nor from arguments carry ParameterType.Invalid and BuiltInParameterGroup.INVALID.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Revitファミリーパラメータ
    /// </summary>
    public class CRevFamilyParam
    {
        #region メソッド

        /// <summary>
        /// BuiltInParameter用コンストラクター
        /// </summary>
        public CRevFamilyParam(BuiltInParameter builtInParam)
        {
            // A built-in parameter is identified only by the enum, so name and formula are empty
            // strings, type and group are invalid, and the GUID is Guid.Empty.
            m_name = "";
            m_builtInParameter = builtInParam;
            m_isBuiltIn = true;
            m_type = ParameterType.Invalid;
            m_group = BuiltInParameterGroup.INVALID;
            m_isShared = false;
            // The instance flag is false for every constructor except the two that take isInstant
            // explicitly.
            m_isInstant = false;
            m_formula = "";
            m_guid = Guid.Empty;
        }

        /// <summary>
        /// 非共通パラメータId用コンストラクター
        /// </summary>
        public CRevFamilyParam(Document doc, CParamId paramId)
        {
            CParamDef pDef = null;
            // Name, type and group come from the definition that CParamDefs returns for this id,
            // using the instance obtained for the document's Application.
            CParamDefs defs = CParamDefs.instance(doc.Application);
            pDef = defs.definition(paramId);
            m_name = pDef.name;
            m_builtInParameter = BuiltInParameter.INVALID;
            m_type = pDef.parameterType;
            m_group = pDef.group;
            // Definitions reached through CParamId are marked not shared and carry no GUID.
            m_isShared = false;
            m_isInstant = false;
            m_isBuiltIn = false;
            m_formula = "";
            m_guid = Guid.Empty;
        }

        /// <summary>
        /// 共通パラメータId用コンストラクター
        /// </summary>
        public CRevFamilyParam(Document doc, CSharedParamId paramId)
        {
            CSharedParamDef pDef = null;
            CParamDefs defs = CParamDefs.instance(doc.Application);
            pDef = defs.definition(paramId);
            m_name = pDef.name;
            m_builtInParameter = BuiltInParameter.INVALID;
            m_type = pDef.parameterType;
            m_group = pDef.group;
            // Shared definitions are the only constructor case that copies a GUID, taken from the
            // looked-up definition.
            m_isShared = true;
            m_isInstant = false;
            m_isBuiltIn = false;
            m_formula = "";
            Guid guid = pDef.guid;
            m_guid = guid;
        }

        /// <summary>
        /// TYPE制約付けパラメータId用コンストラクター 　廃止
        /// </summary>
        public CRevFamilyParam(string paramName)
        {
            m_name = paramName;
            m_builtInParameter = BuiltInParameter.INVALID;
            m_type = ParameterType.Invalid;
            m_group = BuiltInParameterGroup.INVALID;
            // This name-only form is flagged shared while its GUID stays Guid.Empty and its type
            // and group are invalid.
            m_isShared = true;
            m_isInstant = false;
            m_isBuiltIn = false;
            m_formula = "";
            m_guid = Guid.Empty;
        }

        /// <summary>
        /// TYPE制約付けパラメータId用コンストラクター 　数式付きで作る場合
        /// </summary>
        public CRevFamilyParam(string paramName,
                               ParameterType paramType,
                               BuiltInParameterGroup paramGroup,
                               [MarshalAs(UnmanagedType.U1)] bool isInstant,
                               string formula)
        {
            // Explicit type, group and instance flag, with the formula string stored as given; the
            // parameter is neither shared nor built-in.
            m_name = paramName;
            m_builtInParameter = BuiltInParameter.INVALID;
            m_type = paramType;
            m_group = paramGroup;
            m_isShared = false;
            m_isInstant = isInstant;
            m_isBuiltIn = false;
            m_formula = formula;
            m_guid = Guid.Empty;
        }

        /// <summary>
        /// TYPE制約付けパラメータId用コンストラクター  数式無しで作る場合
        /// </summary>
        public CRevFamilyParam(string paramName,
                               ParameterType paramType,
                               BuiltInParameterGroup paramGroup,
                               [MarshalAs(UnmanagedType.U1)] bool isInstant)
        {
            // Same as the formula form except that the formula starts as an empty string; it can
            // be filled later through the formula setter.
            m_name = paramName;
            m_builtInParameter = BuiltInParameter.INVALID;
            m_type = paramType;
            m_group = paramGroup;
            m_isShared = false;
            m_isInstant = isInstant;
            m_isBuiltIn = false;
            m_formula = "";
            m_guid = Guid.Empty;
        }
        #endregion

        #region Accessors (read-only)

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
        /// builtInParameter
        /// </summary>
        public BuiltInParameter builtInParameter
        {
            get
            {
                return m_builtInParameter;
            }
        }      

        /// <summary>
        /// 字型
        /// </summary>
        public ParameterType type
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// Group under which the parameter is placed; BuiltInParameterGroup.INVALID for the
        /// built-in and name-only constructors.
        /// </summary>
        public BuiltInParameterGroup group
        {
            get
            {
                return m_group;
            }
        }

        /// <summary>
        /// isShared判定
        /// </summary>
        public bool isShared
        {
            // MarshalAs U1 makes the bool marshal as a one-byte value when the getter is called
            // across interop.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_isShared;
            }
        }

        /// <summary>
        /// isBuiltIn判定
        /// </summary>
        public bool isBuiltIn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_isBuiltIn;
            }
        }

        /// <summary>
        /// is_Instant判定
        /// </summary>
        public bool isInstant
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_isInstant;
            }
        }

        /// <summary>
        /// GUID
        /// </summary>
        public System.Guid guid
        {
            get
            {
                return m_guid;
            }
        }
        #endregion

        #region Accessors (read and write)

        /// <summary>
        /// formula
        /// </summary>
        public string formula
        {
            get
            {
                return m_formula;
            }
            // This is the only mutable field; the formula holds an empty string unless a
            // constructor argument or this setter supplies text.
            set
            {
                m_formula = value;
            }
        }
        #endregion

        #region members
        /// <summary>
        /// Name
        /// </summary>
        private string m_name;

        /// <summary>
        /// builtInParameter  BuiltInParameter.INVALID
        /// </summary>
        private BuiltInParameter m_builtInParameter;

        /// <summary>
        /// 字型
        /// </summary>
        private ParameterType m_type;

        /// <summary>
        /// Parameter group taken from the looked-up definition or from the constructor argument.
        /// </summary>
        private BuiltInParameterGroup m_group;

        /// <summary>
        /// is_Shared
        /// </summary>
        private bool m_isShared;

        /// <summary>
        /// is_BuiltIn
        /// </summary>
        private bool m_isBuiltIn;

        /// <summary>
        /// is_Instant
        /// </summary>
        private bool m_isInstant;

        /// <summary>
        /// 数式
        /// </summary>
        private string m_formula;

        /// <summary>
        /// GUID
        /// </summary>
        private System.Guid m_guid;
        #endregion
    }
}

/*
 * Partial class that keeps the Revit application, family manager and document, three dictionaries
 * of family, built-in and shared parameter definitions, and an error count with error text. The
 * two-argument overloads here forward to three-argument versions with false as the third argument.
 * The property getters hand out the stored dictionaries themselves, so callers see and can change
 * the same instances.
 */
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyDocument
    {
        /// <summary>
        /// Public flag; nothing in this part of the class reads or sets it.
        /// </summary>
        public bool isNonMC = false;
        private Autodesk.Revit.ApplicationServices.Application m_app = null;
        private FamilyManager m_manager = null;
        private Document m_doc = null;
        private int m_errCount = 0;
        /// <summary>
        /// errInfo calls ToString on this builder, so it must be assigned before errInfo is read.
        /// </summary>
        private StringBuilder m_errorInfo = null;
        private Dictionary<string, CFamilyParamDef> m_familyParams = null;
        private Dictionary<string, CParamDef> m_builtInParams = null;
        private Dictionary<string, CSharedParamDef> m_familySharedParams = null;

        /// <summary>
        /// Calls the three-argument overload with false and returns its result unchanged; the
        /// return value is marshalled as a one-byte boolean.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] public bool addParameters(BuiltInCategory builtInCate, int PartClassId)
        {
            bool isAdded = addParameters(builtInCate, PartClassId, false);
            return isAdded;
        }

        public Dictionary<string, CFamilyParamDef> FamilyParams
        {
            get { return m_familyParams; }
        }
    
        public Dictionary<string, CParamDef> FamilyBuiltInParams
        {
            get { return m_builtInParams; }
        }

        public Dictionary<string, CSharedParamDef> FamilySharedParams
        {
            get { return m_familySharedParams; }
        }

        public int errCount
        {
            get { return m_errCount; }
        }

        public string errInfo
        {
            get { return m_errorInfo.ToString();}
        }

        /// <summary>
        /// Private counterpart of addParameters that forwards to the three-argument
        /// addFamilyParameters with false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] private bool addFamilyParameters(BuiltInCategory builtInCate, int partClassId)
        {
            bool result = addFamilyParameters(builtInCate, partClassId, false);
            return result;
        }
    }
}

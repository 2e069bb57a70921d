/*
 * Describes how a parameter is bound, either to a Revit built-in category or to an integer part
 * class id, and finds, reads and sets parameters on Revit elements and family documents. Each
 * binding keeps its default value as one string: constructors and typed setters write it, and the
 * typed getters parse it on every read. A category binding can rewrite its formula using the
 * shared parameter catalog returned by CParamDefs.instance for the document's application.
 * CParameterManager holds one document and its application. It wraps element parameters into
 * CParameter or CSharedParameter objects and writes formulas and values through FamilyManager,
 * which needs a family document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Electrical;

using Welvidor.RevitAPI.Unit.ForgeEmulate;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Common state for category and part-class bindings: instance and project flags, one default
    /// value string and a formula string.
    /// </summary>
    public class CParameterBinding : IDisposable//class to store the parameter binding information
    {
        protected bool m_isInstance;//information the the parameter is instance parameter
        protected bool m_isProject;

        /// <summary>
        /// The only store behind defaultValueStr, defaultValueInt, defaultValueDouble and
        /// defaultValueElementId, so writing one typed form replaces the others. An empty string
        /// means no default and reads as 0, 0.0 or InvalidElementId.
        /// </summary>
        protected string m_defaultValue;
        protected string m_formula;

        /// <summary>
        /// Starts the default and formula as empty strings rather than null, so the IsNullOrEmpty
        /// checks in the getters and in getFormula take their empty path.
        /// </summary>
        public CParameterBinding()
        {
            m_isInstance = false;
            m_isProject = false;
            m_defaultValue = "";
            m_formula = "";
        }
        /// <summary>
        /// is-instance parameter switch
        /// </summary>
        public bool isInstance
        {
            get
            {
                return m_isInstance;
            }
            set
            {
                m_isInstance = value;
            }
        }

        public bool isProject
        {
            get
            {
                return m_isProject;
            }
            set
            {
                m_isProject = value;
            }
        }

        public String defaultValueStr
        {
            get
            {
                return m_defaultValue;
            }
            set
            {
                m_defaultValue = value;
            }
        }

        /// <summary>
        /// Reads the stored text as an Int32. Empty text gives 0, and text that does not parse
        /// gives -1, which cannot be told apart from a stored "-1". For example, "12" gives 12,
        /// "1.5" throws FormatException and gives -1, and "3000000000" throws OverflowException and
        /// gives -1.
        /// </summary>
        public int defaultValueInt
        {
            get
            {
                if (String.IsNullOrEmpty(m_defaultValue))
                    return 0;
                else
                {
                    try
                    {
                        return (Convert.ToInt32(m_defaultValue));
                    }
                    catch (FormatException)
                    {
                        return (-1);
                    }
                    catch (OverflowException)
                    {
                        return (-1);
                    }
                }
            }
            set
            {
                int number = value;
                m_defaultValue = number.ToString();
            }
        }

        /// <summary>
        /// Empty text reads as 0.0. Otherwise StaticUtils.StringToDouble parses it. The setter
        /// formats with StaticUtils.DoubleToString, so values written here come back through the
        /// matching helper pair.
        /// </summary>
        public double defaultValueDouble
        {
            get
            {
                if (String.IsNullOrEmpty(m_defaultValue))
                    return 0.0;
                else
                {
                    return StaticUtils.StringToDouble(m_defaultValue);
                }
            }
            set
            {
                m_defaultValue = StaticUtils.DoubleToString(value);
            }
        }

        /// <summary>
        /// Empty text gives InvalidElementId. Otherwise the text is parsed as an Int32 and wrapped,
        /// so "123" gives new ElementId(123), and text like "abc" or a number beyond Int32 gives
        /// InvalidElementId.
        /// </summary>
        public ElementId defaultValueElementId
        {
            get
            {
                ElementId id = null;

                if (String.IsNullOrEmpty(m_defaultValue))
                    return (ElementId.InvalidElementId);
                else
                {
                    id = null;
                    try
                    {
                        id = new ElementId(Convert.ToInt32(m_defaultValue));
                    }
                    catch (FormatException)
                    {
                        id = ElementId.InvalidElementId;
                    }
                    catch (OverflowException)
                    {
                        id = ElementId.InvalidElementId;
                    }

                    return id;
                }

            }

            set
            {
                m_defaultValue = value.ToString();
            }
        }

        public string formula
        {
            get
            {
                return m_formula;
            }
            set
            {
                m_formula = value;
            }
        }



    #region Dispose pattern

        /// <summary>
        /// Dispose method
        /// </summary>
        protected
        virtual void Dispose(bool disposing)
        {
            if (disposing)
            {//free manacged resources
            }
            else
            {//free unmanaged resources
            }
        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers 
        /// </summary>
        public void Dispose()
        {
            //free resources
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion
    }//CParameterBinding


    /// <summary>
    /// Parameter binding to the category
    /// </summary>
    public class CCategoryBinding : CParameterBinding
    {
        /// <summary>
        /// BuiltInCategory.INVALID when built with the parameterless constructor.
        /// </summary>
        private Autodesk.Revit.DB.BuiltInCategory m_category;

        /// <summary>
        /// Converts defaultValue from the given unit to internal units with the ForgeEmulate
        /// UnitUtils before storing it as text, so defaultValueDouble later returns the
        /// internal-unit number and not the value passed in.
        /// </summary>
        public CCategoryBinding(Autodesk.Revit.DB.BuiltInCategory category, bool isInstance, bool isProject, double defaultValue, Welvidor.RevitAPI.Unit.ForgeEmulate.ForgeTypeId unit, string formula)
        {
            // bCreated stays false if any step throws, for example the unit conversion. The
            // finally block then calls Dispose(true) before the exception continues to the caller,
            // because nothing catches it here.
            bool bCreated = false;
            try
            {
                m_category = category;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_formula = formula;
                double intValue = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils.ConvertToInternalUnits(defaultValue, unit);
                m_defaultValue = StaticUtils.DoubleToString(intValue);
                bCreated = true;
            }
            finally
            {
                if (!bCreated) Dispose(true);
            }

        }

        /// <summary>
        /// Stores the default text unchanged, with no unit conversion, so the caller must pass text
        /// in the form the typed getters parse.
        /// </summary>
        public CCategoryBinding(Autodesk.Revit.DB.BuiltInCategory category, bool isInstance, bool isProject, string defaultValue, string formula)
        {
            bool bCreated = false;
            try
            {
                m_category = category;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_defaultValue = defaultValue;
                m_formula = formula;
                bCreated = true;
            }
            finally
            {
                if (!bCreated) Dispose(true);
            }
        }

        /// <summary>
        /// Leaves the default and the formula as the empty strings set by the base constructor. The
        /// category is INVALID until the property is set.
        /// </summary>
        public CCategoryBinding()
        {
            bool bCreated = false;
            try
            {
                m_category = BuiltInCategory.INVALID;
                bCreated = true;
            }
            finally
            {
                if (!bCreated) Dispose(true);
            }
        }

        /// <summary>
        /// revit category - BuiltInCategories
        /// </summary>
        public BuiltInCategory category
        {
            get
            {
                return m_category;
            }
            set
            {
                m_category = value;
            }
        }

        /// <summary>
        /// The formula with shared parameter names as the document's shared parameter file names them.
        /// </summary>
        public string getFormula(Document document)
        {
            // An empty or null formula comes back unchanged without loading the shared parameter
            // catalog.
            string formula = m_formula;
            if (String.IsNullOrEmpty(formula))
            {
                return formula;
            }
            // Visits every shared definition in the application's catalog. When a definition has
            // an external definition and its originalName differs from its name, every occurrence
            // of originalName in the formula is replaced by name. For example, with originalName
            // "Len" and name "Len_A", "Len * 2" becomes "Len_A * 2".
            foreach (CSharedParamDef def in CParamDefs.instance(document.Application).sharedParamDefinitions.Values)
            {
                if (def.externalDefinition != null && def.originalName != def.name)
                {
                    formula = formula.Replace(def.originalName, def.name);
                }
            }
            return formula;
        }

        #region dispose pattern

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                //free resources
                try
                {
                }
                finally
                {
                    // Calls the base Dispose from a finally block, so it still runs if cleanup
                    // added to the try block throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion
    }//CCategoryBinding



    /// <summary>
    /// Parameter binding to the part class
    /// </summary>
    public class CPartClassBinding : CParameterBinding
    {
        /// <summary>
        /// Set to 0 by the parameterless constructor.
        /// </summary>
        private int m_partClassId;

        #region constructors

        /// <summary>
        /// Works like the unit-converting category constructor, but keys the binding by an integer
        /// part class id.
        /// </summary>
        public CPartClassBinding(int partClassId, bool isInstance, bool isProject, double defaultValue, Welvidor.RevitAPI.Unit.ForgeEmulate.ForgeTypeId unit, string formula)
        {
            bool bCreated = false;
            try
            {
                m_partClassId = partClassId;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_formula = formula;
                double intValue = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils.ConvertToInternalUnits(defaultValue, unit);
                m_defaultValue = StaticUtils.DoubleToString(intValue);
                bCreated = true;
            }
            finally
            {
                if (!bCreated) Dispose(true);
            }

        }

        /// <summary>
        /// Stores the default text without unit conversion, like the matching category constructor.
        /// </summary>
        public CPartClassBinding(int partClassId, bool isInstance, bool isProject, string defaultValue, string formula)
        {
            bool bCreated = false;
            try
            {
                m_partClassId = partClassId;
                m_isInstance = isInstance;
                m_isProject = isProject;
                m_defaultValue = defaultValue;
                m_formula = formula;
                bCreated = true;
            }
            finally
            {
                if (!bCreated) Dispose(true);
            }
        }

        public CPartClassBinding()
        {
            bool bCreated = false;
            try
            {
                m_partClassId = 0;
                bCreated = true;
            }
            finally
            {
                if (!bCreated) Dispose(true);
            }
        }
        #endregion
        /// <summary>
        /// part class id - CPartClassField.raafId
        /// </summary>
        public int partClassId
        {
            get
            {
                return m_partClassId;
            }
            set
            {
                m_partClassId = value;
            }
        }

        #region dispose pattern

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                //free resources
                try
                {
                }
                finally
                {
                    // The base Dispose runs in finally, as in the category binding.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion
    }//CPartClassBinding


    /// <summary>
    /// parameter creation manager class
    /// </summary>
    public partial class CParameterManager : IDisposable
    {
        /// <summary>
        /// Target of every FamilyManager call. The family-only methods check IsFamilyDocument
        /// before using it.
        /// </summary>
        private Document m_document;
        /// <summary>
        /// Taken from the document at construction and used as the key for CParamDefs.instance, so
        /// definition lookups use that application's catalog.
        /// </summary>
        private Autodesk.Revit.ApplicationServices.Application m_application;

        /// <summary>
        /// class constructor
        /// </summary>
        /// <param name="document">Revit document where parameter manager is used</param>
        public CParameterManager(Document document)
        {
            m_document = document;
            m_application = document.Application;

        }

    #region methods to find parameters and parameter definitions

        /// <summary>
        /// returns parameter which corresponds to CParameter object
        /// </summary>
        /// <param name="paramGuid">parameter guid</param>
        /// <param name="element">Revit element</param>
        /// <returns>parameter</returns>
        public CParameter parameter(Guid paramGuid, Element element)
        {

            Parameter param = null;

            System.Collections.IEnumerator it = null;

            param = null;

            // get_Parameter(Guid) here only checks that the parameter exists, because the loop
            // below overwrites param. When it finds nothing, the method returns null without
            // scanning. Otherwise the first parameter of the element that is shared and has the
            // same GUID is wrapped as CSharedParameter.
            param = element.get_Parameter(paramGuid);

            if (param != null)
            {
                it = element.Parameters.GetEnumerator();
                try
                {
                    while (it.MoveNext())
                    {
                        param = (Parameter)it.Current;

                        if ((param != null) && (param.IsShared) && (param.GUID == paramGuid))
                        {
                            return (new CSharedParameter(param));
                        }
                    }
                }
                finally
                {
                    // Element.Parameters enumerators may hold resources, so the enumerator is
                    // disposed whether the loop returns early, ends normally or throws.
                    IDisposable disposable = it as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
            }

            // Reached when no matching shared parameter is found.
            return null;
        }

        /// <summary>
        /// Find parameter by name
        /// </summary>
        /// <param name="paramName">parameter name</param>
        /// <param name="element">Revit element</param>
        /// <returns>
        /// parameter
        /// </returns>
        public CParameter parameter(string paramName, Element element)
        {
            Parameter param = null;

            // Looks up by name on the element. A match is wrapped as a plain CParameter, even if
            // the parameter is shared, and a miss returns null.
            param = element.LookupParameter(paramName);

            if (param != null)
            {
                return (new CParameter(param));
            }

            return null;
        }

        /// <summary>
        /// find parameter by parameter definition - CParamDef
        /// </summary>
        /// <param name="def">CParamDef object</param>
        /// <param name="element">Revit element</param>
        /// <returns>parameter</returns>
        public CParameter parameter(CParamDef def, Element element)
        {
            Boolean bExists = true;
            CParameter param = null;

            param = null;

            // The CParameter constructor resolves the definition against the element. The wrapper
            // is returned only when it reports that the parameter exists, and null is returned
            // otherwise.
            param = new CParameter(def, element);

            if ((param != null) && (param.paramExists == bExists))
            {
                return param;
            }
            return null;
        }



        /// <summary>
        /// finds built-in parameter for the given element
        /// </summary>
        /// <param name="paramId">parameter identifier - BuiltInParameter</param>
        /// <param name="element">Revit element</param>
        /// <returns>
        /// parameter
        /// </returns>
        public CParameter parameter(BuiltInParameter paramId, Element element)
        {
            Parameter param = null;

            // A built-in parameter missing on this element returns null rather than throwing.
            param = element.get_Parameter(paramId);

            if (param != null)
            {
                return (new CParameter(param));
            }
            return null;
        }

        /// <summary>
        /// finds shared parameter by CSharedParamId - created using CR paramId
        /// </summary>
        /// <param name="paramId">CSharedParamId - CR parameter id</param>
        /// <param name="element">Revit element where parameter is located</param>
        /// <returns>
        /// parameter
        /// </returns>
        public CSharedParameter parameter(CSharedParamId paramId, Element element)
        {
            CSharedParamDef def = null;

            // Unlike the lookups above, a definition missing from the catalog is treated as an
            // error. It is traced with the enum member name and then InvalidOperationException is
            // thrown.
            def = CParamDefs.instance(m_application).definition(paramId);

            if (def == null)
            {
                StaticUtils.traceError(element, "CParameterManager::parameter: Parameter definition not found CSharedParamId." + Enum.GetName(typeof(CSharedParamId), paramId));
                throw new InvalidOperationException("Shared parameter definition not found");
            }

            return new CSharedParameter(def, element);
        }

        /// <summary>
        /// returns parameter object created using defsID from RevitSharedParameters.txt
        /// </summary>
        /// <param name="paramId">defsID - CLR application id for Revit parameter</param>
        /// <param name="element">Revit element</param>
        /// <returns>parameter</returns>
        public CParameter parameter(CParamId paramId, Element element)
        {
            CParamDef def = null;

            // Same rule as the CSharedParamId overload: a missing definition is traced and then
            // throws, and a found definition is always wrapped, without checking that the element
            // has the parameter.
            def = CParamDefs.instance(m_application).definition(paramId);

            if (def == null)
            {
                StaticUtils.traceError(element, "CParameterManager::parameter: Parameter definition not found CParamId." + Enum.GetName(typeof(CParamId), paramId));
                throw new InvalidOperationException("Parameter definition not found");
            }

            return new CParameter(def, element);
        }
    #endregion

    #region methods to set and update parameters of family and family types

        /// <summary>
        /// adds or updates family parameters using given communication objects
        /// </summary>
        /// <param name="paramDefinitions">collection of the parameter definitions - CSharedParamDef</param>
        /// <returns>true if successful</returns>
        public
        Boolean setSharedFamilyParameters(List<CSharedParamDef> paramDefinitions)
        {
            CSharedParamDef paramDef = null;

            // Definitions are handled in list order. The method returns true once the loop
            // finishes, whatever setSharedFamilyParameter returns. An exception thrown for one
            // definition leaves the later ones unhandled.
            foreach (CSharedParamDef paramDef_iterator in paramDefinitions)
            {
                paramDef = paramDef_iterator;
                setSharedFamilyParameter(paramDef);
            }
            return true;
        }//setSharedFamilyParameters

        /// <summary>
        /// Sets the family parameter formula, no matter, shared or non-shared.
        /// Does nothing if the formula is not specified in the communication object
        /// or the family parameter already has a formula.
        /// </summary>
        /// <param name="def">parameter definition object</param>
        /// <returns>true - update successful, false - error</returns>
        public
        Boolean setFamilyParameterFormula(CParamDef def)
        {
            FamilyParameter familyParam = null;

            CCategoryBinding binding = null;

            familyParam = null;

            // Project documents have no FamilyManager parameters to edit, so they are rejected
            // with an exception instead of a false result.
            if (m_document.IsFamilyDocument == false)
            {
                throw new InvalidOperationException("Allowed only for family documents");
            }

            // The formula comes from the definition's binding for BuiltInCategory.INVALID. An
            // empty or null formula there returns false before any family lookup.
            binding = def.categoryBinding(BuiltInCategory.INVALID);

            if (String.IsNullOrEmpty(binding.formula) == true)
            {
                return false;//nothing to do
            }

            familyParam = null;

            // An exact type check: only a CFamilyParamDef is looked up by name. Every other
            // definition type, including any class derived from CFamilyParamDef, is looked up by
            // casting its paramId to BuiltInParameter.
            if (def.GetType() == typeof(CFamilyParamDef))
            {
                familyParam = m_document.FamilyManager.get_Parameter(def.name);
            }
            else
            {
                familyParam = m_document.FamilyManager.get_Parameter((BuiltInParameter)def.paramId);
            }

            // Returns false when the family has no such parameter, and also when it already has a
            // formula, so an existing formula is never overwritten.
            if ((familyParam == null) || !String.IsNullOrEmpty(familyParam.Formula))
            {//formula can be set only for the existing parameter without formula
                return false;
            }



            // getFormula replaces original shared parameter names with the catalog names before
            // SetFormula. Like any document change in Revit, this call must run inside an open
            // transaction.
            m_document.FamilyManager.SetFormula(familyParam, binding.getFormula(m_document));

            return true;
        }

    
        /// <summary>
        /// adds all shared project parameters
        /// </summary>
        /// <returns>true if successful</returns>
        public
        Boolean addAllSharedParameters()
        {
            Boolean bSuccess = true;

            List<CSharedParamDef> definitions = null;
            CSharedParamDef def = null;

            CParamDefs storageCatalog = null;

            definitions = null;
            def = null;
            // Loads the catalog for the manager's application. The definitions are copied into a
            // list so they can be sorted by name and bound in a fixed order.
            storageCatalog = CParamDefs.instance(m_application);

            bSuccess = true;

            definitions = new List<CSharedParamDef>(storageCatalog.sharedParamDefinitions.Values);
            definitions.Sort(CSharedParamDef.sortByName);

            foreach (CSharedParamDef def_iterator in definitions)
            {
                def = def_iterator;

                // The non-short-circuit & keeps binding later definitions after one fails, and the
                // result stays false from then on. For example, results true, false, true give
                // false, and the third definition is still bound.
                bSuccess = bSuccess & def.bindToAllCategories(m_document);
            }

            return bSuccess;
        }

        /// <summary>
        /// Writes a string value only when the family parameter exists and stores strings. A null
        /// parameter or another storage type returns false without touching the document.
        /// </summary>
        internal
        static Boolean setFamilyTypeParameter(Document familyDocument, FamilyParameter familyParam, string parameterValue)
        {
            if ((familyParam == null) || (familyParam.StorageType != StorageType.String))
                return false;

            familyDocument.FamilyManager.Set(familyParam, parameterValue);

            return true;
        }

        /// <summary>
        /// Accepts only parameters with Double storage. For example, a double sent to an Integer
        /// parameter returns false and sets nothing.
        /// </summary>
        internal
        static Boolean setFamilyTypeParameter(Document familyDocument, FamilyParameter familyParam, double parameterValue)
        {
            if ((familyParam == null) || (familyParam.StorageType != StorageType.Double))
                return false;

            familyDocument.FamilyManager.Set(familyParam, parameterValue);

            return true;
        }

        /// <summary>
        /// Accepts only parameters with Integer storage. The value is passed through as is, without
        /// range checks.
        /// </summary>
        internal
        static Boolean setFamilyTypeParameter(Document familyDocument, FamilyParameter familyParam, int parameterValue)
        {
            if ((familyParam == null) || (familyParam.StorageType != StorageType.Integer))
                return false;

            familyDocument.FamilyManager.Set(familyParam, parameterValue);

            return true;
        }
    #endregion

        /// <summary>
        /// returns definition of the parameter
        /// </summary>
        /// <param name="parameterName">query key</param>
        /// <returns></returns>
        internal static FamilyParameter familyDocumentParameter(Document familyDocument, String parameterName)
        {
            // A thin wrapper over FamilyManager.get_Parameter by name. The caller receives null
            // when no family parameter has that name.
            FamilyParameter d = familyDocument.FamilyManager.get_Parameter(parameterName);

            return d;
        }

        /// <summary>
        /// returns definition of the parameter
        /// </summary>
        /// <param name="builtInParameter">query key</param>
        /// <returns></returns>
        internal static FamilyParameter familyDocumentParameter(Document familyDocument, BuiltInParameter builtInParameter)
        {
            // Looks up a built-in parameter among the family parameters and returns null when the
            // family does not expose it.
            FamilyParameter d = familyDocument.FamilyManager.get_Parameter(builtInParameter);

            return d;
        }

        /// <summary>
        /// returns family document parameter regardless it shared or not
        /// </summary>
        /// <param name="parameterGuid">query key</param>
        /// <returns></returns>
        internal static FamilyParameter familyDocumentParameter(Document familyDocument, Guid parameterGuid)
        {
            // Looks up by GUID, so it finds a shared family parameter and returns null when none
            // carries that GUID.
            FamilyParameter d = familyDocument.FamilyManager.get_Parameter(parameterGuid);

            return d;
        }


        #region dispose pattern

        /// <summary>
        /// Dispose method
        /// </summary>
        protected
        virtual void Dispose(bool disposing)
        {
            if (disposing)
            {//free managed resources
            }
            else
            {//free unmanaged resources
            }

        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers 
        /// </summary>
        public void Dispose()
        {
            //free resources
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion

    }//class CParameterManager
}

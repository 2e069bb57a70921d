/*
 * Wraps one Revit element so its parameters can be found, tested, read, written, copied and reset
 * by GUID, by name, by built-in id or by the two project id enums. Each instance pairs the element
 * with a CParameterManager built from that element's document, and most lookup overloads forward
 * to the manager together with the stored element. getParameter adds a lookup driven by a string:
 * it picks the kind of key from the text and falls back from the element to its type. The static
 * overloads create a short-lived wrapper in a using block, call the matching instance method and
 * dispose it, so callers need no instance of their own. The double-valued setters and readers
 * require Double storage and throw on any other storage type; a missing parameter yields false or
 * null everywhere except in the private getValue readers, which throw.
 */
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Parameter;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitAPI.Unit.ForgeEmulate;
using System;

namespace Welvidor.RevitCommonUtils
{
    public partial class CElementParameters : IDisposable
    {
        /// <summary>
        /// The element whose parameters every instance overload searches. It is set once in the
        /// constructor and never replaced, so a wrapper always stays tied to one element.
        /// </summary>
        private Element m_element;

        /// <summary>
        /// Lookup helper created from m_element's document. The overloads that take an explicit
        /// element also pass through it, so those elements are looked up with a manager bound to
        /// this document.
        /// </summary>
        private CParameterManager m_manager;

        /// <summary>
        /// A null element throws a NullReferenceException here, because element.Document is read at
        /// once. Each new wrapper builds its own manager; nothing is shared between instances.
        /// </summary>
        public CElementParameters(Element element)
        {
            m_element = element;
            m_manager = new CParameterManager(element.Document);
        }

        /// <summary>
        /// Returns a wrapper for the element's type rather than for the element itself, or null
        /// when the type id does not resolve to an element. That happens, for example, when the
        /// element has no type, because GetElement then returns null.
        /// </summary>
        public static CElementParameters typeParameters(Element element)
        {
            Element typeElement = element.Document.GetElement(element.GetTypeId());
            if (typeElement != null)
            {
                return new CElementParameters(typeElement);
            }
            return null;
        }

        /// <summary>
        /// Resolves a parameter described by an IParameter against either the instance or its type,
        /// following the reference's IsInstance flag. The identifier string goes through
        /// getParameter, so it may hold a number, a GUID or a name. Example: for an instance
        /// element with IsInstance false, the type element is wrapped and searched. For a type
        /// element with IsInstance true, there is no instance to search, so the method returns
        /// null.
        /// </summary>
        public static CParameter parameter(IParameter paramRef, Element element)
        {
            CElementParameters cElementParameters = null;
            Element instanceElement = null;
            Element typeElement = null;
            // For an instance, both candidates are collected; for a type element, only typeElement
            // is set and instanceElement stays null.
            if (element.IsInstance())
            {
                instanceElement = element;
                typeElement = element.Document.GetElement(element.GetTypeId());
            }
            else
            {
                typeElement = element;
            }
            Parameter parameter = null;
            // Because getParameter also falls back to the wrapped element's own type, an
            // instance-flagged lookup that misses on the instance can still be satisfied by its
            // type.
            if (paramRef.IsInstance && instanceElement != null)
            {
                cElementParameters = new CElementParameters(instanceElement);
                cElementParameters.getParameter(ref parameter, paramRef.IdentifierString);
            }
            else if (!paramRef.IsInstance && typeElement != null)
            {
                cElementParameters = new CElementParameters(typeElement);
                cElementParameters.getParameter(ref parameter, paramRef.IdentifierString);
            }
            else
            {
                // Reached when the flag asks for a side that does not exist, such as an instance
                // parameter on a type element, or a type parameter whose type id did not resolve.
                return null;
            }
            // getParameter leaves the ref variable untouched when nothing is found, and it started
            // as null here, so null reliably means not found.
            if (parameter == null)
            {
                return null;
            }
            return new CParameter(parameter);
        }

        /// <summary>
        /// The GUID takes precedence. A non-empty GUID is used alone and the name is ignored, even
        /// when the GUID finds nothing. With Guid.Empty and the name "Width", the lookup is done by
        /// name. With Guid.Empty and a null name, the result is null with no lookup at all.
        /// </summary>
        public CParameter parameter(Guid paramGuid, string paramName)
        {
            CParameter result;
            if (!paramGuid.Equals(Guid.Empty))
            {
                result = parameter(paramGuid);
            }
            else if (paramName != null)
            {
                result = parameter(paramName);
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Searches elem instead of the wrapped element. getParameter uses this to probe
        /// m_element's type with the same manager, and that type lies in the same document.
        /// </summary>
        public CParameter parameter(Guid paramGuid, Element elem)
        {
            return m_manager.parameter(paramGuid, elem);
        }

        /// <summary>
        /// The single-key overloads below all search only m_element and leave any type fallback to
        /// the manager; only getParameter adds an explicit fallback to the type.
        /// </summary>
        public CParameter parameter(Guid paramGuid)
        {
            return m_manager.parameter(paramGuid, m_element);
        }

        public CParameter parameter(string paramName)
        {
            return m_manager.parameter(paramName, m_element);
        }

        public CParameter parameter(CParamDef def)
        {
            return m_manager.parameter(def, m_element);
        }

        public CParameter parameter(BuiltInParameter paramId)
        {
            return m_manager.parameter(paramId, m_element);
        }

        public CSharedParameter parameter(CSharedParamId paramId)
        {
            return m_manager.parameter(paramId, m_element);
        }

        public CParameter parameter(CParamId paramId)
        {
            return m_manager.parameter(paramId, m_element);
        }

        /// <summary>
        /// Fills param from a textual identifier and returns whether a parameter was found. An
        /// integer selects by range: 2000 to 2999 is read as a CSharedParamId, 1000 to 1999 as a
        /// CParamId, and any other integer, including negatives, is cast to BuiltInParameter. Text
        /// that is not an integer but parses as a GUID is searched by GUID. Anything else is
        /// treated as a parameter name. In every branch the wrapped element is tried first and its
        /// type second. When no branch assigns param, the caller's incoming value is returned
        /// unchanged and decides the result.
        /// </summary>
        public bool getParameter(ref Parameter param, string paramId)
        {
            Element element = null;
            int num = 0;
            CParameter cParameter = null;
            CParamDef cParamDef = null;
            CSharedParamDef cSharedParamDef = null;
            Guid guid = default(Guid);
            // The type is resolved up front, even though some paths never need it. When m_element
            // has no resolvable type this is null, and every fallback below is skipped.
            element = m_element.Document.GetElement(m_element.GetTypeId());
            // Integers are tested before GUIDs, so a purely numeric string is never read as a
            // name. Example: "2005" goes to the shared-definition path, "1500" to the
            // named-definition path, and "-1001" is cast straight to BuiltInParameter.
            if (int.TryParse(paramId, out num))
            {
                if (num >= 2000 && num < 3000)
                {
                    // The definition catalogue is obtained per application and returns null for an
                    // id it does not define. In that case param is left as it came in.
                    cSharedParamDef = CParamDefs.instance(m_element.Document.Application).definition((CSharedParamId)num);
                    if (cSharedParamDef != null)
                    {
                        cParameter = parameter(cSharedParamDef.guid, m_element);
                        // Falls back to the type when the manager returned no wrapper at all, or a
                        // wrapper holding no Revit parameter.
                        if ((cParameter == null || cParameter.parameter == null) && element != null)
                        {
                            cParameter = parameter(cSharedParamDef.guid, element);
                        }
                        if (cParameter != null)
                        {
                            param = cParameter.parameter;
                        }
                    }
                }
                else if (num >= 1000 && num < 2000)
                {
                    // For these ids, the definition supplies only a name, and the lookup is then
                    // done by that name instead of by GUID.
                    cParamDef = CParamDefs.instance(m_element.Document.Application).definition((CParamId)num);
                    if (cParamDef != null)
                    {
                        // LookupParameter matches by name, so with several parameters sharing a
                        // name the result depends on Revit's choice among them.
                        param = m_element.LookupParameter(cParamDef.name);
                        if (param == null && element != null)
                        {
                            param = element.LookupParameter(cParamDef.name);
                        }
                    }
                }
                else
                {
                    // The cast accepts any integer outside the two custom ranges. get_Parameter
                    // then finds nothing when the number matches no parameter on the element.
                    param = m_element.get_Parameter((BuiltInParameter)num);
                    if (param == null && element != null)
                    {
                        param = element.get_Parameter((BuiltInParameter)num);
                    }
                }
            }
            else if (Guid.TryParse(paramId, out guid))
            {
                // A GUID string is searched through the manager, the same way as a shared
                // definition's GUID.
                cParameter = parameter(guid, m_element);
                if ((cParameter == null || cParameter.parameter == null) && element != null)
                {
                    cParameter = parameter(guid, element);
                }
                if (cParameter != null)
                {
                    param = cParameter.parameter;
                }
            }
            else
            {
                // The fallback for plain text: the whole string is used as the parameter name,
                // with no trimming.
                param = m_element.LookupParameter(paramId);
                if (param == null && element != null)
                {
                    param = element.LookupParameter(paramId);
                }
            }
            // The result is true whenever param ends up non-null, including a non-null value the
            // caller passed in when no branch assigned it.
            return param != null;
        }

        /// <summary>
        /// The paramExists overloads return false when no wrapper comes back; otherwise they return
        /// the wrapper's own paramExists flag. This means a wrapper can exist while still reporting
        /// that the parameter does not.
        /// </summary>
        public bool paramExists(Guid paramGuid)
        {
            CParameter cParameter = parameter(paramGuid);
            return cParameter != null && cParameter.paramExists;
        }

        public bool paramExists(string paramName)
        {
            CParameter cParameter = parameter(paramName);
            return cParameter != null && cParameter.paramExists;
        }

        public bool paramExists(BuiltInParameter paramId)
        {
            CParameter cParameter = parameter(paramId);
            return cParameter != null && cParameter.paramExists;
        }

        public bool paramExists(CSharedParamId paramId)
        {
            CParameter cParameter = parameter(paramId);
            return cParameter != null && cParameter.paramExists;
        }

        public bool paramExists(CParamId paramId)
        {
            CParameter cParameter = parameter(paramId);
            return cParameter != null && cParameter.paramExists;
        }

        /// <summary>
        /// The hasValue overloads follow the same pattern: false without a wrapper, otherwise the
        /// wrapper's hasValue flag.
        /// </summary>
        public bool hasValue(Guid paramGuid)
        {
            CParameter cParameter = parameter(paramGuid);
            return cParameter != null && cParameter.hasValue;
        }

        public bool hasValue(string paramName)
        {
            CParameter cParameter = parameter(paramName);
            return cParameter != null && cParameter.hasValue;
        }

        public bool hasValue(BuiltInParameter paramId)
        {
            CParameter cParameter = parameter(paramId);
            return cParameter != null && cParameter.hasValue;
        }

        public bool hasValue(CSharedParamId paramId)
        {
            CParameter cParameter = parameter(paramId);
            return cParameter != null && cParameter.hasValue;
        }

        public bool hasValue(CParamId paramId)
        {
            CParameter cParameter = parameter(paramId);
            return cParameter != null && cParameter.hasValue;
        }

        /// <summary>
        /// Each static tryGetValue overload wraps element for the length of one call and passes the
        /// key, the ref value and the unit to the instance overload with the same signature. Its
        /// result is returned before the wrapper is disposed.
        /// </summary>
        public static bool tryGetValue(Element element, Guid paramGuid, ref double value, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.tryGetValue(paramGuid, ref value, unit);
            }
        }

        public static bool tryGetValue(Element element, string paramName, ref double value, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.tryGetValue(paramName, ref value, unit);
            }
        }

        public static bool tryGetValue(Element element, BuiltInParameter paramId, ref double value, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.tryGetValue(paramId, ref value, unit);
            }
        }

        public static bool tryGetValue(Element element, CSharedParamId paramId, ref double value, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.tryGetValue(paramId, ref value, unit);
            }
        }

        public static bool tryGetValue(Element element, CParamId paramId, ref double value, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.tryGetValue(paramId, ref value, unit);
            }
        }

        /// <summary>
        /// The generic static readers take no unit and forward value by ref, so the instance method
        /// decides whether and how value is written.
        /// </summary>
        public static bool tryGetValue<T>(Element element, Guid paramGuid, ref T value)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.tryGetValue<T>(paramGuid, ref value);
            }
        }

        public static bool tryGetValue<T>(Element element, string paramName, ref T value)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.tryGetValue<T>(paramName, ref value);
            }
        }

        public static bool tryGetValue<T>(Element element, BuiltInParameter paramId, ref T value)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.tryGetValue<T>(paramId, ref value);
            }
        }

        public static bool tryGetValue<T>(Element element, CSharedParamId paramId, ref T value)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.tryGetValue<T>(paramId, ref value);
            }
        }

        public static bool tryGetValue<T>(Element element, CParamId paramId, ref T value)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.tryGetValue<T>(paramId, ref value);
            }
        }

        /// <summary>
        /// The static double setters build a temporary wrapper and return the instance setValue
        /// result, including any exception it throws for a wrong storage type.
        /// </summary>
        public static bool setValue(Element element, Guid paramGuid, double value, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.setValue(paramGuid, value, unit);
            }
        }

        public static bool setValue(Element element, string paramName, double value, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.setValue(paramName, value, unit);
            }
        }

        public static bool setValue(Element element, BuiltInParameter paramId, double value, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.setValue(paramId, value, unit);
            }
        }

        public static bool setValue(Element element, CSharedParamId paramId, double value, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.setValue(paramId, value, unit);
            }
        }

        public static bool setValue(Element element, CParamId paramId, double value, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.setValue(paramId, value, unit);
            }
        }

        /// <summary>
        /// Writes a double converted from unit. It returns false when the parameter is absent,
        /// whether no wrapper came back or the wrapper has no Revit parameter. It throws when the
        /// parameter exists but is not stored as a double, so a misuse is reported instead of
        /// silently failing. Otherwise it returns whatever CParameter.set reports.
        /// </summary>
        public bool setValue(Guid paramGuid, double value, ForgeTypeId unit)
        {
            CParameter cParameter = parameter(paramGuid);
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            // Integer, string and ElementId parameters all land here, so unit-based writes apply
            // only to Double storage.
            if (cParameter.storageType != StorageType.Double)
            {
                throw new InvalidOperationException("Invalid storage type");
            }
            return cParameter.set(value, unit);
        }

        public bool setValue(string paramName, double value, ForgeTypeId unit)
        {
            CParameter cParameter = parameter(paramName);
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            if (cParameter.storageType != StorageType.Double)
            {
                throw new InvalidOperationException("Invalid storage type");
            }
            return cParameter.set(value, unit);
        }

        public bool setValue(BuiltInParameter paramId, double value, ForgeTypeId unit)
        {
            CParameter cParameter = parameter(paramId);
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            if (cParameter.storageType != StorageType.Double)
            {
                throw new InvalidOperationException("Invalid storage type");
            }
            return cParameter.set(value, unit);
        }

        public bool setValue(CSharedParamId paramId, double value, ForgeTypeId unit)
        {
            // The shared-parameter overload checks both the wrapper and its inner parameter, like
            // the other overloads.
            CSharedParameter cParameter = parameter(paramId);
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            // The same storage rule as for the other keys: only Double parameters accept the
            // unit-converted value.
            if (cParameter.storageType != StorageType.Double)
            {
                throw new InvalidOperationException("Invalid storage type");
            }
            return cParameter.set(value, unit);
        }

        public bool setValue(CParamId paramId, double value, ForgeTypeId unit)
        {
            CParameter cParameter = parameter(paramId);
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            if (cParameter.storageType != StorageType.Double)
            {
                throw new InvalidOperationException("Invalid storage type");
            }
            return cParameter.set(value, unit);
        }

        /// <summary>
        /// The generic static setters take no unit and pass value through unchanged to the instance
        /// setValue&lt;T&gt; for the matching key.
        /// </summary>
        public static bool setValue<T>(Element element, Guid paramGuid, T value)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.setValue<T>(paramGuid, value);
            }
        }

        public static bool setValue<T>(Element element, string paramName, T value)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.setValue<T>(paramName, value);
            }
        }

        public static bool setValue<T>(Element element, BuiltInParameter paramId, T value)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.setValue<T>(paramId, value);
            }
        }

        public static bool setValue<T>(Element element, CSharedParamId paramId, T value)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.setValue<T>(paramId, value);
            }
        }

        public static bool setValue<T>(Element element, CParamId paramId, T value)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.setValue<T>(paramId, value);
            }
        }

        /// <summary>
        /// Copies one parameter's value from another element into this wrapper's element, looking
        /// up the same key on both. The target is resolved first, from m_element; the source comes
        /// from a temporary wrapper around element.
        /// </summary>
        public bool copyValueFrom(Guid paramGuid, Element element)
        {
            CParameter target = parameter(paramGuid);
            CParameter source = null;
            // The source CParameter is kept after this wrapper is disposed, and it is used
            // afterwards by copyValueFrom.
            using (CElementParameters sourceParameters = new CElementParameters(element))
            {
                source = sourceParameters.parameter(paramGuid);
            }
            // Only the wrappers are checked for null here. Whether either one actually holds a
            // Revit parameter is left to CParameter.copyValueFrom.
            if (target == null || source == null)
            {
                return false;
            }
            return target.copyValueFrom(source);
        }

        public bool copyValueFrom(string paramName, Element element)
        {
            CParameter target = parameter(paramName);
            CParameter source = null;
            using (CElementParameters sourceParameters = new CElementParameters(element))
            {
                source = sourceParameters.parameter(paramName);
            }
            if (target == null || source == null)
            {
                return false;
            }
            return target.copyValueFrom(source);
        }

        public bool copyValueFrom(BuiltInParameter paramId, Element element)
        {
            CParameter target = parameter(paramId);
            CParameter source = null;
            using (CElementParameters sourceParameters = new CElementParameters(element))
            {
                source = sourceParameters.parameter(paramId);
            }
            if (target == null || source == null)
            {
                return false;
            }
            return target.copyValueFrom(source);
        }

        public bool copyValueFrom(CSharedParamId paramId, Element element)
        {
            CSharedParameter target = parameter(paramId);
            CSharedParameter source = null;
            using (CElementParameters sourceParameters = new CElementParameters(element))
            {
                source = sourceParameters.parameter(paramId);
            }
            if (target == null || source == null)
            {
                return false;
            }
            return target.copyValueFrom(source);
        }

        public bool copyValueFrom(CParamId paramId, Element element)
        {
            CParameter target = parameter(paramId);
            CParameter source = null;
            using (CElementParameters sourceParameters = new CElementParameters(element))
            {
                source = sourceParameters.parameter(paramId);
            }
            if (target == null || source == null)
            {
                return false;
            }
            return target.copyValueFrom(source);
        }

        /// <summary>
        /// Resets the parameter through CParameter.resetValue, and returns false when either the
        /// wrapper or its Revit parameter is missing.
        /// </summary>
        public bool resetValue(Guid paramGuid)
        {
            CParameter cParameter = parameter(paramGuid);
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            return cParameter.resetValue();
        }

        public bool resetValue(string paramName)
        {
            CParameter cParameter = parameter(paramName);
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            return cParameter.resetValue();
        }

        public bool resetValue(BuiltInParameter paramId)
        {
            CParameter cParameter = parameter(paramId);
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            return cParameter.resetValue();
        }

        /// <summary>
        /// The shared-parameter result is held in a CParameter variable; only resetValue and the
        /// parameter checks are needed here.
        /// </summary>
        public bool resetValue(CSharedParamId paramId)
        {
            CParameter cParameter = parameter(paramId);
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            return cParameter.resetValue();
        }

        public bool resetValue(CParamId paramId)
        {
            CParameter cParameter = parameter(paramId);
            if (cParameter == null || cParameter.parameter == null)
            {
                return false;
            }
            return cParameter.resetValue();
        }

        /// <summary>
        /// The static double readers wrap element for a single read and return the instance
        /// getValue result, so its exceptions for a missing or non-double parameter propagate to
        /// the caller.
        /// </summary>
        private static double getValue(Element element, Guid paramGuid, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.getValue(paramGuid, unit);
            }
        }

        private static double getValue(Element element, string paramName, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.getValue(paramName, unit);
            }
        }

        private static double getValue(Element element, BuiltInParameter paramId, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.getValue(paramId, unit);
            }
        }

        private static double getValue(Element element, CSharedParamId paramId, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.getValue(paramId, unit);
            }
        }

        private static double getValue(Element element, CParamId paramId, ForgeTypeId unit)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.getValue(paramId, unit);
            }
        }

        /// <summary>
        /// Unlike setValue, a missing parameter makes this throw instead of returning a sentinel.
        /// That is because a double result has no free value to signal absence. The message carries
        /// the key so the failing lookup can be identified.
        /// </summary>
        private double getValue(Guid paramGuid, ForgeTypeId unit)
        {
            CParameter cParameter = parameter(paramGuid);
            if (cParameter == null || cParameter.parameter == null)
            {
                // Guid.ToString here gives the default hyphenated form, for example
                // 00000000-0000-0000-0000-000000000000 for Guid.Empty.
                throw new InvalidOperationException("Parameter not found: " + paramGuid.ToString());
            }
            if (cParameter.storageType != StorageType.Double)
            {
                throw new InvalidOperationException("Invalid storage type");
            }
            return cParameter.asDouble(unit);
        }

        private double getValue(string paramName, ForgeTypeId unit)
        {
            CParameter cParameter = parameter(paramName);
            if (cParameter == null || cParameter.parameter == null)
            {
                throw new InvalidOperationException("Parameter not found: " + paramName);
            }
            if (cParameter.storageType != StorageType.Double)
            {
                throw new InvalidOperationException("Invalid storage type");
            }
            return cParameter.asDouble(unit);
        }

        private double getValue(BuiltInParameter paramId, ForgeTypeId unit)
        {
            CParameter cParameter = parameter(paramId);
            if (cParameter == null || cParameter.parameter == null)
            {
                // Enum.GetName returns null for a value with no named member. Concatenating null
                // adds nothing, so the message then ends right after the prefix.
                throw new InvalidOperationException("Parameter not found: BuiltInParameter." + Enum.GetName(typeof(BuiltInParameter), paramId));
            }
            if (cParameter.storageType != StorageType.Double)
            {
                throw new InvalidOperationException("Invalid storage type");
            }
            return cParameter.asDouble(unit);
        }

        private double getValue(CSharedParamId paramId, ForgeTypeId unit)
        {
            CSharedParameter cParameter = parameter(paramId);
            if (cParameter == null || cParameter.parameter == null)
            {
                throw new InvalidOperationException("Parameter not found: CSharedParamId." + Enum.GetName(typeof(CSharedParamId), paramId));
            }
            if (cParameter.storageType != StorageType.Double)
            {
                throw new InvalidOperationException("Invalid storage type");
            }
            return cParameter.asDouble(unit);
        }

        private double getValue(CParamId paramId, ForgeTypeId unit)
        {
            CParameter cParameter = parameter(paramId);
            if (cParameter == null || cParameter.parameter == null)
            {
                throw new InvalidOperationException("Parameter not found: CParamId." + Enum.GetName(typeof(CParamId), paramId));
            }
            if (cParameter.storageType != StorageType.Double)
            {
                throw new InvalidOperationException("Invalid storage type");
            }
            return cParameter.asDouble(unit);
        }

        /// <summary>
        /// The generic static readers wrap element and call the instance getValue&lt;T&gt; with the
        /// same key, disposing the wrapper once the value is returned.
        /// </summary>
        private static T getValue<T>(Element element, Guid paramGuid)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.getValue<T>(paramGuid);
            }
        }

        private static T getValue<T>(Element element, string paramName)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.getValue<T>(paramName);
            }
        }

        private static T getValue<T>(Element element, BuiltInParameter paramId)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.getValue<T>(paramId);
            }
        }

        private static T getValue<T>(Element element, CSharedParamId paramId)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.getValue<T>(paramId);
            }
        }

        private static T getValue<T>(Element element, CParamId paramId)
        {
            using (CElementParameters cElementParameters = new CElementParameters(element))
            {
                return cElementParameters.getValue<T>(paramId);
            }
        }

        /// <summary>
        /// The hook receives true from Dispose. A subclass can override it to release its own
        /// resources, and the using blocks in the static helpers call it after every single call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Called at the end of every using block in the static helpers, so each temporary wrapper
        /// is disposed right after its single call.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector not to run a finalizer for this object once disposal has
            // happened.
            GC.SuppressFinalize(this);
        }
    }
}

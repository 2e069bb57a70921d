/*
 * Builds a function name for tracing, either taken as given or derived from a MethodBase as
 * "Type.Method". Derived names are cached per thread in a dictionary keyed by the method. Both
 * constructors set the name before calling Init, and Dispose with disposing true calls Cleanup, so
 * the object is meant to bracket a scope, for example with a using block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;

namespace Welvidor.RevitCommonUtils.Trace
{
    public partial class MTraceFunc : IDisposable
    {
        private String m_funcName;

        /// <summary>
        /// ThreadStatic gives each thread its own cache, so no locking is needed. The field starts
        /// null on every thread, which is why GetMethodName creates it lazily.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<MethodBase, string> sm_funcNames;

        public MTraceFunc(MethodBase method)
        {
            m_funcName = GetMethodName(method);

            Init();
        }

        public MTraceFunc(String funcName)
        {
            m_funcName = funcName;

            Init();
        }

        /// <summary>
        /// A null method returns an empty string without touching the cache. A missing type or
        /// method name becomes "Unknown": method Run on type Loader gives "Loader.Run", and a null
        /// ReflectedType gives "Unknown.Run".
        /// </summary>
        private String GetMethodName(MethodBase method)
        {
            String funcName = null;

            if (method == null)
                return string.Empty;

            if (sm_funcNames == null)
            {
                sm_funcNames = new Dictionary<MethodBase, string>();
            }

            funcName = null;
            // A cached entry is used only when it is non-empty; otherwise the name is rebuilt.
            if (sm_funcNames.TryGetValue(method, out funcName) && !string.IsNullOrEmpty(funcName))
            {
                return funcName;
            }

            //
            // format: Type.Method
            //
            funcName = null;

            String funcType = null;
            // ReflectedType, not DeclaringType, is used, so an inherited method is named after the
            // type it was obtained through.
            Type type = method.ReflectedType;
            if (type != null)
            {
                funcType = type.Name;
            }

            String funcMethod = method.Name;

            StringBuilder name = new StringBuilder();

            name.
                Append(!string.IsNullOrEmpty(funcType) ? funcType : "Unknown").
                Append(".").
                Append(!string.IsNullOrEmpty(funcMethod) ? funcMethod : "Unknown");

            funcName = name.ToString();

            if (!string.IsNullOrEmpty(funcName))
            {
                sm_funcNames[method] = funcName;
            }

            return funcName;
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed resources
                Cleanup();
            }
        }


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}

/*
 * Pipe shunt family that holds a native pipe-connection-info pointer and several integer-keyed
 * lookup tables. Dispose routes on its flag. With true it runs managed cleanup and then base
 * disposal; with false it runs unmanaged cleanup and then base disposal. In both cases the finally
 * block makes sure the base call still runs if the cleanup throws.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB;


namespace Welvidor.RevitCommonUtils
{
    public partial class CPipeShuntFamily : CProductFamily
    {
        protected unsafe qpdpipeconnectioninfotype* m_pipeConnectionInfoType;
        protected Dictionary<int, int> m_portFncIdByQmdCncId;
        protected Dictionary<int, CRevElementParam> m_revSystemForConnectorInfo;
        protected Dictionary<int, CRevElementParam> m_revFlowConfigForConnectorInfo;
        protected Dictionary<int, CRevElementParam> m_revFlowDirForConnectorInfo;
        protected Dictionary<int, CRevElementParam> m_revLossMethodForConnectorInfo;

        /// <summary>
        /// Returns the stored pointer as is, so whoever allocated the pointed-to data keeps it
        /// alive and frees it.
        /// </summary>
        public unsafe qpdpipeconnectioninfotype* pipeconnectioninfotype
        {
            get
            {
                return m_pipeConnectionInfoType;
            }
        }


        [
        HandleProcessCorruptedStateExceptions
        ]
        protected override void Dispose([
                MarshalAs(UnmanagedType.U1)
                ]
          bool A_0)
        {
            if (A_0)
            {

                try
                {
                    //
                    // Get rid of the managed resources - 
                    // other CRefControl subclasses, if any
                    //
                    this.disposeManagedResources();
                }
                finally
                {
                    // Runs even if the cleanup above throws, so the base class always gets its
                    // disposal call.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Let go of unmanaged resources, like .NET wrappers around native resources - like file services, not
                    // e.g. db handlers, file access, etc
                    this.disposeUnmanagedResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

}

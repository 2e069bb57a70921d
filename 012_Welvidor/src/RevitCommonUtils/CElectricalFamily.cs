using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB;


namespace Welvidor.RevitCommonUtils
{
    public partial class CElectricalFamily : CProductFamily
    {
        /// <summary>
        /// Raw pointer to size data, exposed through the dimensions property.
        /// </summary>
        protected unsafe CQpdSize* m_dimensions;
        public unsafe CQpdSize* dimensions
        {
            get
            {
                return m_dimensions;
            }
        }

        /// <summary>
        /// Same pattern as the other families: local cleanup first, then the base Dispose, which
        /// runs in a finally so it always happens.
        /// </summary>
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
                    base.Dispose(true);
                }
            }
            else
            {
                // Finalizer path only, so no managed objects are touched here.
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

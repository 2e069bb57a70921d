using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB;


namespace Welvidor.RevitCommonUtils
{
    public partial class CDistributionBoxFamily : CProductFamily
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
        /// There are no managed resources of its own to release.
        /// </summary>
        private void disposeManagedResources()
        {
        }

        /// <summary>
        /// The disposing flag selects the cleanup path, and the base Dispose always runs through
        /// finally.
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
                // Finalizer path only, so just unmanaged resources are released.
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

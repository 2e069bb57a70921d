/*
 * Extends the family template creator with a sheet view and a native pointer to a symbol model,
 * and overrides disposal. An explicit dispose releases managed resources, while the non-disposing
 * path releases native ones. In both paths the base Dispose runs in a finally block with the same
 * flag, so the base class is reached even if the release step throws.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

using Welvidor.RevitCommonUtils;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Welvidor.RevitCommonUtils
{
    public partial class CDetailItemTemplateCreator : CFamilyTemplateCreator
    {
        protected View m_sheetView;
        /// <summary>
        /// Unmanaged pointer to a symbol model; the garbage collector does not track what it points
        /// to.
        /// </summary>
        protected unsafe CMcSymbolModel* m_mcsModel;

        /// <summary>
        /// 删除相关对象
        /// </summary>
        /// <param name="disposing">bool</param>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The disposing flag picks exactly one release routine: managed resources when true,
            // native resources when false.
            if (disposing)
            {
                try
                {
                    releaseManagedResources();
                }
                finally
                {
                    // Sits in finally so the base class still disposes if releaseManagedResources
                    // throws.
                    base.Dispose(true);
                }
                // Returning here keeps the disposing path from also running
                // releaseNativeResources.
                return;
            }
            try
            {
                this.releaseNativeResources();
            }
            finally
            {
                base.Dispose(false);
            }
        }

    }
}

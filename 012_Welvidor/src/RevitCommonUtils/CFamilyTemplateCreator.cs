/*
 * Base class for family template creators: it stores the target Revit document and a content
 * folder path for derived classes. It implements the dispose pattern, in which Dispose() calls
 * Dispose(true) and then suppresses finalization. The default create reports failure, so derived
 * classes override it.
 */
using System;
using Autodesk.Revit.DB;


namespace Welvidor.RevitCommonUtils
{
    public class CFamilyTemplateCreator : System.IDisposable
    {
        protected Document m_document;
        protected string m_mrvContentFolder;

        public CFamilyTemplateCreator(Document documentIn, String mrvContentFolder)
        {
            m_document = documentIn;
            m_mrvContentFolder = mrvContentFolder;
        }

        private void releaseResources()
        {
        }

        /// <summary>
        /// Returns false unless a derived class overrides it, so callers of the base type see
        /// failure by default.
        /// </summary>
        public virtual bool create()
        {
            bool result = false;
            return result;
        }

        #region IDisposable member

        /// <summary>
        /// Only the disposing path does any work here; Dispose(false) returns without releasing
        /// anything at this level.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.releaseResources();

                return;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Called after Dispose(true) so the runtime skips finalization for an object that has
            // already been cleaned up.
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}

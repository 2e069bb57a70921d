/*
 * Wraps a Revit Transaction so callers get boolean results and disposal through IDisposable. The
 * expected order is construct, start, then commit or rollBack. A successful commit or rollback
 * disposes and clears the inner transaction, after which start, commit and rollBack all return
 * false and Dispose does nothing. Disposing a wrapper whose transaction was started but not
 * finished disposes that transaction, and Revit rolls it back.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.Exceptions;

namespace Welvidor.SymbolUtils.Utility
{
    public class CTransaction : IDisposable
    {
        Transaction m_trans;

        public CTransaction(Document doc, string transName)
        {
            m_trans = null;
            m_trans = new Transaction(doc, transName);        
        }

        void Dispose_Reference()
        {
            if (m_trans != null)
            {
                Transaction trans = m_trans;
                if (trans != null)
                {
                    trans.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true only when Revit reports Started; once a commit or rollback has cleared the
        /// inner transaction, this returns false.
        /// </summary>
        public bool start()
        {
            if (m_trans != null)
            {
                if (m_trans.Start() == TransactionStatus.Started)
                {
                    return true;
                }
            }
            return false;
        }

        public bool commit()
        {
            if (m_trans != null && m_trans.GetStatus() == TransactionStatus.Started)
            {
                TransactionStatus status = m_trans.Commit();
                // Commit can end in a failed or rolled-back state, so the wrapper keeps the transaction and
                // returns false unless the commit reports Committed.
                if (status == TransactionStatus.Committed)
                {
                    Transaction trans = m_trans;
                    if (trans != null)
                    {
                        trans.Dispose();
                    }
                    m_trans = null;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only a started transaction is rolled back, and a successful rollback disposes and clears
        /// it the same way a successful commit does.
        /// </summary>
        public bool rollBack()
        {
            if (m_trans != null && m_trans.GetStatus() == TransactionStatus.Started)
            {
                if (m_trans.RollBack() == TransactionStatus.RolledBack)
                {
                    Transaction trans = m_trans;
                    if (trans != null)
                    {
                        trans.Dispose();
                    }
                    m_trans = null;
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Called with false it releases nothing, since the only resource held is the managed
        /// Transaction.
        /// </summary>
        protected virtual void Dispose(bool disposeManagedResource)
        {
            if (disposeManagedResource)
            {
                Dispose_Reference();
            }
        }

        #region IDisposable メンバ

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

// Stand-in for the host's (Autodesk Revit) Transaction: records undo steps while started, commits or
// rolls them back.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus
    {
        Uninitialized,
        Started,
        RolledBack,
        Committed
    }

    public partial class Transaction : IDisposable
    {
        private readonly List<Action> undo = new List<Action>();
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public Transaction(Document document) : this(document, null)
        {
        }

        public Transaction(Document document, string name)
        {
            Document = document;
            Name = name;
        }

        internal Document Document { get; }

        internal string Name { get; private set; }

        public TransactionStatus Start()
        {
            if (status == TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The transaction has already started.");
            }
            if (Document.ActiveTransaction != null)
            {
                throw new Exceptions.InvalidOperationException("The document has another transaction open.");
            }
            if (Document.IsReadOnly)
            {
                throw new Exceptions.InvalidOperationException("The document is read-only: a read-only command can't start a transaction.");
            }
            if (string.IsNullOrEmpty(Name))
            {
                throw new Exceptions.InvalidOperationException("The transaction has no name.");
            }
            undo.Clear();
            Document.ActiveTransaction = this;
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string name)
        {
            Name = name;
            return Start();
        }

        /// <summary>
        /// Always reports Committed: no failure processing runs, so warnings or errors that the
        /// host would handle, possibly rolling back, are not raised here.
        /// </summary>
        public TransactionStatus Commit()
        {
            EnsureStarted();
            RunUpdaters();
            Document.ActiveTransactionGroup?.Keep(undo);
            undo.Clear();
            Document.ActiveTransaction = null;
            return status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            EnsureStarted();
            for (int i = undo.Count - 1; i >= 0; i--)
            {
                undo[i]();
            }
            undo.Clear();
            Document.ActiveTransaction = null;
            return status = TransactionStatus.RolledBack;
        }

        public bool HasStarted() => status == TransactionStatus.Started;

        public bool HasEnded() => status == TransactionStatus.Committed || status == TransactionStatus.RolledBack;

        public TransactionStatus GetStatus() => status;

        public bool IsValidObject { get; private set; } = true;

        internal void Log(Action undoStep) => undo.Add(undoStep);

        private void EnsureStarted()
        {
            if (status != TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The transaction has not started.");
            }
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started)
            {
                RollBack();
            }
            IsValidObject = false;
        }
    }
}

// Stand-in for the host's (Autodesk Revit) failure handling in transactions: the failure messages a
// preprocessor reads, deletes or resolves. The stand-in posts no failures, so no commit calls a
// preprocessor (the transaction's failure handling options don't keep it).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum FailureSeverity { None, Warning }

    public enum FailureProcessingResult { Continue, ProceedWithCommit }

    public partial interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public partial class FailureMessageAccessor
    {
        private readonly ICollection<ElementId> failing;

        internal FailureMessageAccessor(FailureSeverity severity, ICollection<ElementId> failingElementIds)
        {
            Severity = severity;
            failing = failingElementIds;
        }

        internal FailureSeverity Severity { get; }

        public FailureSeverity GetSeverity() => Severity;

        public ICollection<ElementId> GetFailingElementIds() => new List<ElementId>(failing);
    }

    public partial class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> messages;

        internal FailuresAccessor(IEnumerable<FailureMessageAccessor> messages)
        {
            this.messages = new List<FailureMessageAccessor>(messages);
        }

        public IList<FailureMessageAccessor> GetFailureMessages() => new List<FailureMessageAccessor>(messages);

        public void DeleteWarning(FailureMessageAccessor failure) => messages.Remove(failure);

        public void ResolveFailure(FailureMessageAccessor failure) => messages.Remove(failure);
    }
}

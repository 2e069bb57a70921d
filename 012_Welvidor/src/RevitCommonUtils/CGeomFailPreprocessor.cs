using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{
    public partial class CGeomFailPreprocessor : IFailuresPreprocessor 
    {
        readonly private List<ElementId> m_failedElems = new List<ElementId>();

        /// <summary>
        /// Deletes the warnings and collects the elements of the failing errors, which are then
        /// resolved; geometry failures do not stop the transaction.
        /// </summary>
        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            foreach (FailureMessageAccessor failure in failuresAccessor.GetFailureMessages())
            {
                if (failure.GetSeverity() == FailureSeverity.Warning)
                {
                    failuresAccessor.DeleteWarning(failure);
                }
                else
                {
                    m_failedElems.AddRange(failure.GetFailingElementIds());
                    failuresAccessor.ResolveFailure(failure);
                }
            }
            return FailureProcessingResult.ProceedWithCommit;
        }

        public void clearFailedElements()
        {
            m_failedElems.Clear();
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a later clearFailedElements call also
        /// empties what the caller holds.
        /// </summary>
        public List<ElementId> failedElements()
        {
            return m_failedElems;
        }
    }//End of a class CGeomFailPreprocessor
}//End of a namespace Welvidor.RevitCommonUtils

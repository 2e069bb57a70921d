/*
 * The static builder makes the product's type current and sets its parameters. It then links the
 * connectors and runs the post-creation operations, the second only when the linking succeeds.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyBuilderStatic
    {
        public override Boolean addType(Transaction projDocTr)
        {
            selectCurrentType();
            m_isFirstType = false;
            return setFamilyTypeParameters();
        }

        /// <summary>
        /// Links the product's connectors and runs its own post-creation steps.
        /// </summary>
        protected override unsafe Boolean runPostHandlings()
        {
            return m_currentProductFamily.linkConnectors()
                && m_currentProductFamily.runPostRFACreationOperations(ref m_familyDocument, null);
        }
    }
}

/*
 * Adds the parameter definitions for a part class or a category to a family document.
 * addParameters adds the family parameters one by one, then the shared ones in one batch,
 * rebuilding a name-keyed set of definitions each time. A failure raises the error count and
 * appends a line to the error text instead of stopping. addParamsToRfa runs this in one
 * transaction, commits it only when everything was added, and returns the document with the
 * collected error text.
 */
using System.Collections.Generic;
using System.Text;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CFamilyDocument
    {
        /// <summary>
        /// Keeps the document's application and family manager and starts with empty error text.
        /// </summary>
        public CFamilyDocument(Document familyDoc)
        {
            m_doc = familyDoc;
            m_app = familyDoc.Application;
            m_manager = familyDoc.FamilyManager;
            m_errorInfo = new StringBuilder();
        }

        /// <summary>
        /// Adds the family and shared parameters defined for the part class (or, for a family not
        /// of the plugin, for the category).
        /// </summary>
        private bool addParameters(BuiltInCategory builtInCate, int partClassId, bool isNonMCFamily)
        {
            bool result = addFamilyParameters(builtInCate, partClassId, isNonMCFamily);
            CParamDefs defs = CParamDefs.instance(m_app);
            // The shared set is rebuilt on each call; a repeated name keeps the later definition,
            // so each name is added once.
            m_familySharedParams = new Dictionary<string, CSharedParamDef>();
            foreach (CSharedParamDef def in isNonMCFamily ? defs.getSharedParameters(builtInCate, false) : defs.getSharedParameters(partClassId, false))
            {
                m_familySharedParams[def.name] = def;
            }
            using (CParameterManager manager = new CParameterManager(m_doc))
            {
                // One flag covers the whole batch, so the error text does not say which shared
                // parameter failed.
                if (!manager.addSharedFamilyParameters(new List<CSharedParamDef>(m_familySharedParams.Values), true))
                {
                    m_errCount++;
                    m_errorInfo.AppendLine("Shared family parameters could not all be added");
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds each family parameter defined for the part class, or for the category when
        /// isNonMCFamily, with no type given; every definition is tried, and each one not added is
        /// named in the error text.
        /// </summary>
        private bool addFamilyParameters(BuiltInCategory builtInCate, int partClassId, bool isNonMCFamily)
        {
            CParamDefs defs = CParamDefs.instance(m_app);
            m_familyParams = new Dictionary<string, CFamilyParamDef>();
            foreach (CFamilyParamDef def in isNonMCFamily ? defs.getFamilyParameters(builtInCate, false) : defs.getFamilyParameters(partClassId, false))
            {
                m_familyParams[def.name] = def;
            }
            bool result = true;
            using (CParameterManager manager = new CParameterManager(m_doc))
            {
                foreach (CFamilyParamDef def in m_familyParams.Values)
                {
                    if (manager.addFamilyParameter(def, null) == null)
                    {
                        m_errCount++;
                        m_errorInfo.AppendLine("Family parameter not added: " + def.name);
                        result = false;
                    }
                }
            }
            return result;
        }
    }

    public partial class CFamilyDocumentManger
    {
        /// <summary>
        /// Adds to the family document the parameters its template and part class call for, in
        /// one transaction; errors are returned as text. With isNonMCFamily the category decides.
        /// </summary>
        public static Document addParamsToRfa(Document familyDoc, BuiltInCategory builtInCate, int partTypeId, int hostType, int geomType, ref string errors, bool isNonMCFamily)
        {
            CFamilyDocument familyDocument = new CFamilyDocument(familyDoc);
            familyDocument.isNonMC = isNonMCFamily;
            using (Transaction transaction = new Transaction(familyDoc, "Add family parameters"))
            {
                transaction.Start();
                // On any failure nothing from the transaction is kept, yet the error count and
                // text still describe what failed.
                if (familyDocument.addParameters(builtInCate, partTypeId))
                {
                    transaction.Commit();
                }
                else
                {
                    transaction.RollBack();
                }
            }
            // With no errors the text is empty, so callers can test it for emptiness; the same
            // document is always returned.
            errors = familyDocument.errCount > 0 ? familyDocument.errInfo : string.Empty;
            return familyDoc;
        }
    }
}

/*
 * Loads a family document into a target project document through a wrapper that carries a
 * transaction, then renames the loaded family and picks and renames one of its types. Load commits
 * the target's transaction before `LoadFamily`, so no transaction is open during the load. It then
 * restarts the transaction for the renames, and in `finally` brings the transaction back to the
 * state it had on entry. The source wrapper is disposed at the end when the constructor flag asks
 * for it. When the static ribbon flag is set, Load calls `RemoveFamilyEditorUIRibbons`, which
 * creates a throwaway model line, rolls it back, clears the flag and restarts the transaction.
 */
using Welvidor.RevitAPI.Common;
using Welvidor.RevitAPI.Element;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.RevitAPI.FamilyDocument
{
    /// <summary>
    /// Family Document loader
    /// </summary>
    public class FamilyDocumentLoader
    {

        /// <summary>
        /// The family document being loaded; Load returns null at once unless its `Document` is a
        /// family document.
        /// </summary>
        private DocumentWrapper sourceFamilyDoc;
        /// <summary>
        /// When true, Load disposes the source wrapper in its `finally` block, whatever the
        /// outcome, so the wrapper serves one Load call.
        /// </summary>
        private bool closeSourceDoc;

        /// <summary>
        /// FamilyDocumentLoader Constructor
        /// </summary>
        /// <param name="sourceFamilyDocIn"></param>
        /// <param name="closeSourceDocIn"></param>
        public FamilyDocumentLoader(
            DocumentWrapper sourceFamilyDocIn,
            bool closeSourceDocIn
            )
        {
            this.sourceFamilyDoc = sourceFamilyDocIn;
            this.closeSourceDoc = closeSourceDocIn;
        }

        /// <summary>
        /// Indicates whether Family document UI Ribbons (in Project document) are hidden.
        /// This properties must be reset explicitly, after Project document was activated
        /// with Family document UI Ribbons (implicitly)
        /// </summary>
        public static Boolean IsFamilyEditorUIRibbonsVisibleAtProject { get; set; }

        /// <summary>
        /// Remove Family editor UI Ribbons, which are implicitly occour
        /// 
        /// Note: 1) All changes will be Rollbacked
        ///       2) Temporary created element (line) is deleted
        /// 
        /// </summary>
        /// <param name="targetDoc"></param>
        /// <param name="targetDocTransaction"></param>
        /// <returns></returns>
        public static bool RemoveFamilyEditorUIRibbons(Autodesk.Revit.DB.Document targetDoc, Autodesk.Revit.DB.Transaction targetDocTransaction)
        {

            Boolean isSuccess = false;
            // Precondition: the caller's transaction must already be running and the target must
            // be a project; otherwise false is returned and nothing is changed.
            if (!targetDocTransaction.HasStarted() || targetDoc.IsFamilyDocument)
            {
                return isSuccess;
            }
            
            try
            {
                // UI Ribbons comes due to AIL2-class element to be created.
                // Remove its graveyard

                Line lineElem = Line.CreateBound(
                    XYZ.Zero,
                    XYZ.Zero.Add(XYZ.BasisX.Multiply(0.1))
                    );

                // The temporary line runs 0.1 units along X on a Z-normal sketch plane through the
                // origin; it exists only to create an element and is undone by the rollback below.
                var modCurveElem = targetDoc.Create.NewModelCurve(
                    lineElem,
                    SketchPlane.Create(
                        targetDoc,
                        Plane.CreateByNormalAndOrigin(
                            XYZ.BasisZ,
                            XYZ.Zero)
                        )
                    );

                // Element is created (i.e. Family editor UI Ribbons are activated and visible)
                // Let's remove this initial element, and rollback the result to clean the graveyard
                targetDocTransaction.RollBack();

                // Success means the rollback was reached without an exception.
                isSuccess = true;
            }
            catch (Exception ex)
            {
                // Any exception yields false; the `finally` block still clears the flag and
                // restarts the transaction.
                isSuccess = false;
            }
            finally
            {
                // The flag is cleared whether or not the cleanup succeeded, so Load does not
                // repeat it until something sets the flag again.
                IsFamilyEditorUIRibbonsVisibleAtProject = false;
                // After a successful rollback the transaction has ended, so it is restarted and
                // the caller gets back a started transaction, as on entry.
                if (!targetDocTransaction.HasStarted())
                {
                    targetDocTransaction.Start();
                }
            }

            return isSuccess;
        }


        /// <summary>
        /// Load family to target document
        /// </summary>
        /// <param name="targetDocument"></param>
        /// <param name="overWriteParamters"></param>
        /// <param name="loadedFamilyName"></param>
        /// <param name="loadedSymbolName"></param>
        /// <returns></returns>
        public FamilySymbol Load(
            DocumentWrapper targetDocument,
            bool overWriteParamters,
            String loadedFamilyName,
            String loadedSymbolName)
        {
            // Guard: the source must be a family document and the target wrapper must carry a
            // transaction; otherwise null is returned and neither document is touched.
            if (!this.sourceFamilyDoc.Document.IsFamilyDocument ||
                targetDocument.Transaction == null)
            {
                return null;
            }

            // The entry status is captured before anything changes; the `finally` block uses it to
            // restore the caller's transaction state.
            TransactionStatus targetDocStatus = targetDocument.Transaction.GetStatus();
            FamilySymbol familySymbol = null;

            IFamilyLoadOptions flo = new FamilyLoadOptions(overWriteParamters);
            try
            {
                BuiltInCategory catInternal = (BuiltInCategory)
                    this.sourceFamilyDoc.Document.OwnerFamily.FamilyCategory.Id.IntegerValue;

                Family fam = ElementIter.Family(targetDocument.Document, catInternal, loadedFamilyName);
                // Stays null when the target holds no family of this category and name; that null
                // selects the first-type branch below.
                List<FamilySymbol> sourceFamilySymbols = null;
                if (fam != null)
                {
                    sourceFamilySymbols = FamilyExtension.Symbols(fam);
                }

                if (targetDocument.Transaction.HasStarted())
                {
                    // Commits pending work so that no transaction is open during `LoadFamily`.
                    targetDocument.Transaction.Commit();
                }

                fam = this.sourceFamilyDoc.Document.LoadFamily(targetDocument.Document, flo);

                // Restarts the transaction for the renames that follow.
                targetDocument.Transaction.Start();

                if (fam.Name != loadedFamilyName)
                {
                    fam.Name = loadedFamilyName;
                }

                List<FamilySymbol> loadedFamilySymbols = FamilyExtension.Symbols(fam);

                if (sourceFamilySymbols != null)
                {

                    Dictionary<String, FamilySymbol> dictSource =
                        sourceFamilySymbols.ToDictionary(x => x.Name);

                    Dictionary<String, FamilySymbol> dictLoaded =
                        loadedFamilySymbols.ToDictionary(x => x.Name);

                    // Example: the target already had types {A, B} and the load yields {A, B, C}.
                    // Asking for "A" takes the loaded A; asking for "X" takes the first loaded
                    // name not seen before, C. If every loaded name existed before, `familySymbol`
                    // stays null, the rename below throws, and Load returns null.
                    if (dictSource.ContainsKey(loadedSymbolName))
                    {
                        familySymbol = dictLoaded[loadedSymbolName];
                    }
                    else
                    {
                        foreach (String symName in dictLoaded.Keys)
                        {
                            if (!dictSource.ContainsKey(symName))
                            {
                                familySymbol = dictLoaded[symName];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // With no earlier family to compare against, the first type of the loaded
                    // family is taken.
                    familySymbol = loadedFamilySymbols[0];
                }

                if (familySymbol.Name != loadedSymbolName)
                {
                    familySymbol.Name = loadedSymbolName;
                }

                targetDocument.Transaction.Commit();

                // The ribbon cleanup needs a started transaction; the helper rolls that
                // transaction back and then restarts it.
                if (IsFamilyEditorUIRibbonsVisibleAtProject)
                {
                    targetDocument.Transaction.Start();
                    FamilyDocumentLoader.RemoveFamilyEditorUIRibbons(
                        targetDocument.Document, targetDocument.Transaction);
                }

            }
            catch (Exception e)
            {
                // An open transaction is rolled back, undoing renames in progress.
                if (targetDocument.Transaction.HasStarted())
                {
                    targetDocument.Transaction.RollBack();
                }
                familySymbol = null;
            }
            finally
            {
                if (closeSourceDoc)
                {
                    this.sourceFamilyDoc.Dispose();
                }

                // Example: entry status Started, then a commit at the end of the try leaves it
                // ended, so the second branch restarts it. Entry status Committed, with the ribbon
                // path leaving a transaction running, so the first branch commits it.
                if (targetDocStatus == TransactionStatus.Committed &&
                    targetDocument.Transaction.GetStatus() != TransactionStatus.Committed &&
                    targetDocument.Transaction.HasStarted())
                {
                    targetDocument.Transaction.Commit();
                }
                else if (targetDocStatus == TransactionStatus.Started &&
                    !targetDocument.Transaction.HasStarted())
                {
                    targetDocument.Transaction.Start();
                }
            }

            // Null whenever the guard failed or an exception was caught.
            return familySymbol;
        }

    }
}

/*
 * Adds 2D content to an open family document (model curves, thin extrusions, text notes and model
 * text) and renames the family. Every creating method first checks that the family's category is
 * Generic Model. It then makes its changes in one CTransaction that is committed on success and
 * rolled back otherwise, so a failed batch is not kept. Sketch planes come from
 * CSupport.createSketchPlane, and getView supplies the "Ref. Level" view used for text notes. The
 * family document is set in the constructor and can be swapped through the familyDocument setter
 * between calls.
 */
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitCommonUtils;
using Welvidor.SymbolUtils.Geometry;
using Welvidor.SymbolUtils.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.SymbolUtils.Creation
{
    class CStatic2D
    {
        /// <summary>
        /// Refreshed from m_familyDocument.FamilyCreate at the start of each creating method, so it
        /// follows a document swapped in through the setter.
        /// </summary>
        private Autodesk.Revit.Creation.FamilyItemFactory creationFamily;
        private CSupport m_util;
        private Autodesk.Revit.DB.Document m_familyDocument;

        private int m_errCount;
        private string m_errorInfo;

        public CStatic2D(Autodesk.Revit.DB.Document familyDocument)
        {
            m_familyDocument = familyDocument;

            m_util = new CSupport();
        }

        public Autodesk.Revit.DB.Document familyDocument
        {
            set { m_familyDocument = value; }
        }

        public int errCount
        {
            get { return m_errCount; }
        }

        public string errInfo
        {
            get { return m_errorInfo; }
        }

        /// <summary>
        /// Draws the curves as model curves on a new sketch plane and returns true only if at least
        /// one curve was created and the commit succeeded. A family that is not Generic Model, or
        /// an empty array, returns rollBack's result without starting the transaction.
        /// </summary>
        public bool createModelCurves(CurveArray curveArr)
        {
            CTransaction transaction = null;
            transaction = new CTransaction(m_familyDocument, "Family Document 01");
            try
            {
                creationFamily = m_familyDocument.FamilyCreate;

                if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_GenericModel)
                {
                    return transaction.rollBack();
                }

                if (curveArr.IsEmpty)
                {
                    return (transaction.rollBack());
                }

                transaction.start();

                SketchPlane sketchPlane = null;
                sketchPlane = m_util.createSketchPlane(m_familyDocument);
                ModelCurveArray cus = creationFamily.NewModelCurveArray(curveArr, sketchPlane);
                foreach (ModelCurve c in cus)
                {
                    // The parameter read into lineStyle, addressed by a raw id, is set to 1
                    // wherever it is writable and holds any value other than 0.
                    Parameter lineStyle = c.get_Parameter((BuiltInParameter)(-1004001));
                    if (lineStyle != null && !lineStyle.IsReadOnly)
                    {
                        if (lineStyle.AsInteger() != 0)
                        {
                            lineStyle.Set(1);
                        }
                    }
                }
                if (cus != null)
                {
                    if (cus.Size > 0)
                    {
                        return transaction.commit();
                    }
                    else
                    {
                        return (transaction.rollBack());
                    }
                }
                else
                {
                    return (transaction.rollBack());
                }
            }
            finally
            {
                transaction.Dispose();
            }
        }


        /// <summary>
        /// Each CurveArrArray becomes one extrusion made with end 2.0 in internal units; its end
        /// offset is then changed and it is put in the family subcategory "magi2D". b starts true
        /// and turns false when a shape is empty or NewExtrusion yields no extrusion, and any false
        /// rolls back every shape in the call. passed is never changed, so b &amp; passed leaves b
        /// as it is. An exception after the extrusion exists, such as a missing "magi2D"
        /// subcategory, is caught, and that shape still counts as created.
        /// </summary>
        public bool create2DShapes(List<CurveArrArray> shapes)
        {
            bool passed = true;
            CTransaction transaction = null;
            transaction = new CTransaction(m_familyDocument, "Family Document 02");

            try
            {
                creationFamily = m_familyDocument.FamilyCreate;
                if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_GenericModel)
                {
                    return transaction.rollBack();
                }

                // An empty list returns rollBack's result before the transaction is started.
                if (shapes.Count <= 0)
                {
                    return (transaction.rollBack());
                }
                bool b = true;
                transaction.start();

                foreach (CurveArrArray cArr in shapes)
                {
                    if (cArr.Size > 0)
                    {
                        SketchPlane sketchPlane = null;
                        sketchPlane = m_util.createSketchPlane(m_familyDocument);
                        Extrusion ext = null;
                        try
                        {
                            ext = creationFamily.NewExtrusion(true, cArr, sketchPlane, 2.00);
                            ext.EndOffset = 0.006561679790026247; //2mm

                            Category c = m_familyDocument.OwnerFamily.FamilyCategory;

                            CategoryNameMap mp = c.SubCategories;

                            Category lineCatg = mp["magi2D"];

                            ext.Subcategory = lineCatg;
                        }
                        catch (Exception ex)
                        {
                            string info = ex.ToString();
                        }

                        if (ext != null)
                        {
                            b = b & passed;
                        }
                        else
                        {
                            b = false;
                        }

                    }
                    else
                    {
                        b = false;
                    }

                }

                if (b)
                {
                    return transaction.commit();
                }
                else
                {
                    return (transaction.rollBack());
                }
            }
            finally
            {
                transaction.Dispose();
            }
        }

        /// <summary>
        /// Returns false without opening a transaction unless the family is Generic Model and the
        /// list has entries. Otherwise it passes the list and the "Ref. Level" view from getView to
        /// CText2D.createTextNotes, and a false result rolls back the whole batch.
        /// </summary>
        public bool createTextNotes(List<TextNoteCreationData> textNoteDataList)
        {
            CTransaction transaction = null;
            if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel
                && textNoteDataList.Count > 0)
            {
                View view3D = getView(m_familyDocument);
                try
                {
                    transaction = new CTransaction(m_familyDocument, "Family Document 03");
                    this.creationFamily = m_familyDocument.FamilyCreate;
                    transaction.start();

                    if (!CText2D.createTextNotes(m_familyDocument, textNoteDataList, view3D))
                    {
                        transaction.rollBack();
                        return false;
                    }

                    return transaction.commit();
                }
                finally
                {
                    transaction.Dispose();
                }
            }
            return false;
        }

        /// <summary>
        /// Same gate as createTextNotes; the texts are created on a newly made sketch plane and are
        /// committed or rolled back together.
        /// </summary>
        public bool createModelTexts(List<ModelTextCreationData> staticTexList)
        {
            CTransaction transaction = null;
            if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel
                && staticTexList.Count > 0)
            {
                View view3D = getView(m_familyDocument);

                try
                {
                    transaction = new CTransaction(m_familyDocument, "Family Document 03");
                    this.creationFamily = m_familyDocument.FamilyCreate;
                    transaction.start();

                    SketchPlane sketchPlane = null;
                    sketchPlane = m_util.createSketchPlane(m_familyDocument);
                    if (!CModelText2D.createModelTexts(m_familyDocument, staticTexList, sketchPlane))
                    {
                        transaction.rollBack();
                        return false;
                    }

                    return transaction.commit();
                }
                finally
                {
                    transaction.Dispose();
                }
            }
            return false;
        }

        /// <summary>
        /// Renames the owner family and returns the same document, or null for a family that is not
        /// Generic Model; the transaction is disposed in finally on both paths.
        /// </summary>
        public Document setSymbolName(string syName)
        {
            CTransaction transaction = null;
            try
            {
                transaction = new CTransaction(m_familyDocument, "Family Document 04");

                if (m_familyDocument.OwnerFamily.FamilyCategory.Id.IntegerValue != (int)BuiltInCategory.OST_GenericModel)
                {
                    return (null);
                }

                transaction.start();

                m_familyDocument.OwnerFamily.Name = syName;
                transaction.commit();

                return m_familyDocument;
            }
            finally
            {
                transaction.Dispose();
            }

        }

        /// <summary>
        /// For Generic Model families, returns the first "Ref. Level" element that CElementIter
        /// finds among OST_Views, cast to View. Returns null for other categories or when none is
        /// found.
        /// </summary>
        public static View getView(Document document)
        {
            if (document.OwnerFamily.FamilyCategory.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
            {
                List<Element> container = CElementIter.findElements(document, BuiltInCategory.OST_Views, "Ref. Level");
                if (container.Count > 0)
                {
                    View view = (View)container[0];
                    return view;
                }
                else
                    return null;
            }
            else
                return null;
        }
    }
}

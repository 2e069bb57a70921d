/*
 * Turns a native symbol model, passed as a pointer, into a Revit family document whose kind is set
 * by the template type given to the constructor. The constructor fixes two flags from that type
 * and builds reusable geometry and text collectors along with a document factory. Each create
 * method first calls initSymbol on the model, then builds a fresh family document and replays the
 * collectors' curves, shapes, hatches and texts into it. Error counts and messages from the
 * helpers go to the Revit journal, and most paths also add them to the parser's running totals.
 * CMcsToRfaUtils wraps symbol creation and adds shared family parameters in a transaction for
 * detail symbols only.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Creation;
using Welvidor.SymbolUtils.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.SymbolUtils
{
    public partial class CSymbolParser
    {
        /// <summary>
        /// When set, createDetailSymbol draws into this document instead of asking the factory for
        /// a new detail symbol document.
        /// </summary>
        Autodesk.Revit.DB.Document m_givenTemplate;
        private CShape2D m_shape2D = null;
        /// <summary>
        /// Hatch shapes passed to create2DFilledShape2 with true; the unfilled set below is passed
        /// with false.
        /// </summary>
        private CAnnoShape2D m_hatch2D = null;
        private CAnnoShape2D m_hatch2DUnFilled = null;
        private CBase2D m_base2D = null;
        private CText2D m_text2D = null;
        private CTextAttribute2D m_textAttribute2D = null;
        private CModelText2D m_modelText2D = null;
        private Creation.CStatic2D m_static2D = null;

        /// <summary>
        /// Replaced on each annotation, air arrow, circuit, labelled or detail creation, so it is
        /// always bound to the latest document.
        /// </summary>
        Creation.CAnnotation2D m_annotation2D = null;
        private Application m_revitApp;
        /// <summary>
        /// Factory for new family documents, built once in the constructor from the Revit
        /// application and the template path.
        /// </summary>
        Creation.CCreate2D m_create2D = null;


        /// <summary>
        /// Set only by the constructor: true only for AirArrow. The value is handed to every
        /// CAnnotation2D.
        /// </summary>
        private bool m_isAirArrow;
        /// <summary>
        /// True only for StaticGenaric.
        /// </summary>
        private bool m_isStatic;

        /// <summary>
        /// Name handed to newStatic2D when the static family document is produced.
        /// </summary>
        private string m_symbolName;

        private string m_templatePath;

        /// <summary>
        /// Passed to the curve and shape getters and to CAnnotation2D, so every piece of geometry
        /// is scaled by the same factor.
        /// </summary>
        private double m_scaleFactor;

        symbolTemplateType m_syTemType;

        /// <summary>
        /// Connector lines and locations; both start empty, and createDetailSymbol adds masking
        /// only when they hold enough entries.
        /// </summary>
        private List<Line> m_systemDsgnConnectorPairSet;
        private List<XYZ> m_systemDsgnConnectorLocations;

        /// <summary>
        /// Running error totals: the create methods add to them without resetting, so totals build
        /// up over calls on the same instance.
        /// </summary>
        private int m_errCount;
        private string m_errorInfo;

        /// <summary>
        /// Can only be written, through the tagParams setter.
        /// </summary>
        List<Welvidor.RevitCommonUtils.CFamilyParamDef> m_tagParams;



        public CSymbolParser(Application rvtApp, symbolTemplateType symbolTempType, double scalefactor, string mrvContentFolder)
        {

            m_revitApp = rvtApp;

            m_scaleFactor = scalefactor;
            m_templatePath = mrvContentFolder;

            m_syTemType = symbolTempType;

            m_systemDsgnConnectorPairSet = new List<Line>();
            m_systemDsgnConnectorLocations = new List<XYZ>();

            // Only AirArrow and StaticGenaric change a flag; Annotation, CircuitSymbol,
            // DetailSymbol and any other value leave both flags false.
            switch (symbolTempType)
            {
                case symbolTemplateType.AirArrow:

                    m_isAirArrow = true;
                    m_isStatic = false;
                    break;
                case symbolTemplateType.Annotation:

                    m_isAirArrow = false;
                    m_isStatic = false;
                    break;
                case symbolTemplateType.StaticGenaric:

                    m_isAirArrow = false;
                    m_isStatic = true;
                    break;
                case symbolTemplateType.CircuitSymbol:

                    m_isAirArrow = false;
                    m_isStatic = false;
                    break;
                case symbolTemplateType.DetailSymbol:

                    m_isAirArrow = false;
                    m_isStatic = false;
                    break;
                default:
                    m_isAirArrow = false;
                    m_isStatic = false;
                    break;
            }


            // The collectors are created once per parser and reused by every create method, while
            // m_static2D and m_annotation2D are built per call.
            m_base2D = new CBase2D();
            m_shape2D = new CShape2D();
            m_hatch2D = new CAnnoShape2D();
            m_hatch2DUnFilled = new CAnnoShape2D();
            m_text2D = new CText2D();
            m_textAttribute2D = new CTextAttribute2D();
            m_modelText2D = new CModelText2D();

            m_create2D = new Creation.CCreate2D(m_revitApp, m_templatePath);
        }

        public string symbolName
        {
            get { return m_symbolName; }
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
        /// Write-only; no getter is exposed.
        /// </summary>
        public List<Welvidor.RevitCommonUtils.CFamilyParamDef> tagParams
        {
            set { m_tagParams = value; }
        }

        /// <summary>
        /// Optional existing document for detail symbols; while it is null a new one is created on
        /// each call.
        /// </summary>
        public Document givenTemplate { get => m_givenTemplate; set => m_givenTemplate = value; }

        /// <summary>
        /// Delegates to symbolContainsPrimitiveType with the text primitive id; the attribute check
        /// below uses the attribute-value id.
        /// </summary>
        public unsafe static bool symbolContainsText(CMcSymbolModel* sm)
        {
            return symbolContainsPrimitiveType(sm, CMcSymbolParser.primitiveTypeId.primitiveTypeIdText);
        }

        public unsafe static bool symbolContainsAttribute(CMcSymbolModel* sm)
        {
            return symbolContainsPrimitiveType(sm, CMcSymbolParser.primitiveTypeId.primitiveTypeIdTextAttributeValue);
        }

        /// <summary>
        /// Maps a tag to a shared parameter, or failing that to a built-in one, and reads it from
        /// the element. It returns null when the tag maps to neither, when the element has no
        /// value, or when both the string and the double reads fail. It returns an empty string
        /// when the "&lt;tag&gt; Visibility" parameter is not 1. For example, a tag whose
        /// visibility is 1 and whose parameter gives no string but the double 2.5 yields "2.5".
        /// </summary>
        public static string getAttributeValue(string tag, Element element)
        {
            string value = null;
            value = null;
            RevitCommonUtils.CSharedParamId sharedParameterId;
            sharedParameterId = (RevitCommonUtils.CSharedParamId)CTextAttribute2D.getAssosiateSharedParameter(tag);
            // Starts at 0, so unless the visibility lookup yields exactly 1 the attribute is
            // treated as hidden and an empty string comes back.
            int visibility = 0;

            if (sharedParameterId != RevitCommonUtils.CSharedParamId.Undefined)
            {
                bool hasValue;
                // The parameter wrapper lives only for the hasValue check; the reads below use the
                // static tryGetValue on the element itself.
                using (RevitCommonUtils.CElementParameters elementParameters = new RevitCommonUtils.CElementParameters(element))
                {
                    hasValue = elementParameters.hasValue(sharedParameterId);
                }
                if (hasValue)
                {
                    RevitCommonUtils.CElementParameters.tryGetValue(element, tag + " Visibility", ref visibility);
                    if (visibility == 1)
                    {
                        // Tries the string form first; only if that fails is the parameter read as
                        // a double.
                        if (!RevitCommonUtils.CElementParameters.tryGetValue(element, sharedParameterId, ref value))
                        {
                            double dValue = 0;
                            if (RevitCommonUtils.CElementParameters.tryGetValue(element, sharedParameterId, ref dValue))
                            {
                                // Invariant culture keeps the decimal point as '.', so 2.5 gives
                                // "2.5" in every locale.
                                value = Convert.ToString(dValue, System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    else
                    {
                        value = "";
                    }
                }
            }
            else
            {
                // Fallback used only when the tag has no shared parameter mapping; an INVALID
                // built-in id leaves the result null.
                var builtinParameterId = (BuiltInParameter)CTextAttribute2D.getAssosiateBuiltInParameter(tag);
                if (builtinParameterId != BuiltInParameter.INVALID)
                {
                    bool hasValue;
                    using (RevitCommonUtils.CElementParameters elementParameters = new RevitCommonUtils.CElementParameters(element))
                    {
                        hasValue = elementParameters.hasValue(builtinParameterId);
                    }
                    if (hasValue)
                    {

                        RevitCommonUtils.CElementParameters.tryGetValue(element, tag + " Visibility", ref visibility);
                        if (visibility == 1)
                        {
                            if (!RevitCommonUtils.CElementParameters.tryGetValue(element, builtinParameterId, ref value))
                            {
                                double dValue = 0;
                                if (RevitCommonUtils.CElementParameters.tryGetValue(element, builtinParameterId, ref dValue))
                                {
                                    value = Convert.ToString(dValue, System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }

                        }
                        else
                        {
                            value = "";
                        }
                    }
                }
            }


            return value;
        }


        /// <summary>
        /// Builds a generic 2D document with CStatic2D: model curves, shapes and model texts. It
        /// then derives a named static document from it with newStatic2D and returns that document,
        /// not the generic one. Errors are journalled but not added to the parser totals, and with
        /// no try block any exception reaches the caller.
        /// </summary>
        private unsafe Autodesk.Revit.DB.Document createStaticSymbol(CMcSymbolModel* sm)
        {

            Autodesk.Revit.DB.Document symbolDoc = null;
            Autodesk.Revit.DB.Document symbolStaticDoc = null;
            initSymbol(sm);
            symbolDoc = null;
            symbolStaticDoc = null;
            symbolDoc = m_create2D.newGeneric2D();

            m_static2D = new Creation.CStatic2D(symbolDoc);

            // Curves and shapes are skipped when empty; model texts are created even from an empty
            // list.
            if (!m_base2D.curves.IsEmpty)
            {
                m_static2D.createModelCurves(m_base2D.getCurves(m_scaleFactor, false));
            }
            if (m_shape2D.shapes.Count > 0)
            {
                m_static2D.create2DShapes(m_shape2D.getShapes(m_scaleFactor, false));
            }

            m_static2D.createModelTexts(m_modelText2D.modelTextDataList);
            // Must come after all geometry and text have been added to symbolDoc, since the static
            // document is produced from it.
            symbolStaticDoc = m_create2D.newStatic2D(symbolDoc, m_symbolName);


            if (m_base2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CBase2D/ Creating Model Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
            }
            if (m_static2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CStatic2D/ Creating Solid Extrusion\n"
                    + Convert.ToString(m_static2D.errCount) + "\t\t" + m_static2D.errInfo, false);

            }
            return symbolStaticDoc;
        }

        /// <summary>
        /// Draws detail curves, filled hatches, then unfilled hatches, then plain shapes into a new
        /// air arrow document; no text is created. There is no try block, so exceptions reach the
        /// caller and the document is not closed.
        /// </summary>
        private unsafe Autodesk.Revit.DB.Document createAirArrowSymbol(CMcSymbolModel* sm)
        {
            Autodesk.Revit.DB.Document symbolDoc = null;
            initSymbol(sm);
            symbolDoc = null;
            symbolDoc = m_create2D.newAirArrow();
            m_annotation2D = new Creation.CAnnotation2D(symbolDoc, m_isAirArrow, m_scaleFactor);
            if (!m_base2D.curves.IsEmpty)
            {
                m_annotation2D.createDetailCurves(m_base2D.curves);
            }
            if (m_hatch2D.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2D.shapes, true);
            }
            if (m_hatch2DUnFilled.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2DUnFilled.shapes, false);
            }
            // Called without an emptiness check, unlike the hatch sets.
            m_annotation2D.create2DFilledShape(m_shape2D.shapes);

            if (m_base2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CBase2D/ Creating Detail Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
                m_errCount = m_errCount + m_base2D.errCount;
                m_errorInfo = m_errorInfo + m_base2D.errInfo;
            }
            if (m_annotation2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CAnnotation2D/ Creating Detail Curves\n" + Convert.ToString(m_annotation2D.errCount) + "\t\t" + m_annotation2D.errInfo, false);
                m_errCount = m_errCount + m_annotation2D.errCount;
                m_errorInfo = m_errorInfo + m_annotation2D.errInfo;
            }
            return symbolDoc;
        }

        /// <summary>
        /// Creates an annotation family document and fills it in order: curves, shapes, filled
        /// hatches, unfilled hatches, text notes, labels, then removeAndPurge. Any exception in
        /// that sequence is journalled, the document is closed without saving, and null is
        /// returned, so callers must check for null.
        /// </summary>
        private unsafe Autodesk.Revit.DB.Document createAnnotationSymbol(CMcSymbolModel* sm)
        {

            Autodesk.Revit.DB.Document symbolDoc = null;
            initSymbol(sm);
            symbolDoc = null;
            symbolDoc = m_create2D.newAnnotation2D();

            try
            {
                m_annotation2D = new Creation.CAnnotation2D(symbolDoc, m_isAirArrow, m_scaleFactor);


                if (!m_base2D.curves.IsEmpty)
                {
                    m_annotation2D.createDetailCurves(m_base2D.curves);
                }
                m_annotation2D.create2DFilledShape(m_shape2D.shapes);
                if (m_hatch2D.shapes.Count > 0)
                {
                    m_annotation2D.create2DFilledShape2(m_hatch2D.shapes, true);
                }
                if (m_hatch2DUnFilled.shapes.Count > 0)
                {
                    m_annotation2D.create2DFilledShape2(m_hatch2DUnFilled.shapes, false);
                }
                m_annotation2D.createSmartTextNotes(m_text2D.textNoteDataList);
                m_annotation2D.createAnnotationLabels(m_textAttribute2D.textAttributeList);



                // Runs only after every element has been created.
                m_annotation2D.removeAndPurge();

                if (m_base2D.errCount > 0)
                {
                    m_revitApp.WriteJournalComment("CBase2D/ Creating Detail Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
                    m_errCount = m_errCount + m_base2D.errCount;
                    m_errorInfo = m_errorInfo + m_base2D.errInfo;
                }
                if (m_annotation2D.errCount > 0)
                {
                    m_revitApp.WriteJournalComment("CAnnotation2D/ Creating Detail Curves\n" + Convert.ToString(m_annotation2D.errCount) + "\t\t" + m_annotation2D.errInfo, false);
                    m_errCount = m_errCount + m_annotation2D.errCount;
                    m_errorInfo = m_errorInfo + m_annotation2D.errInfo;
                }
            }
            catch (System.Exception)
            {
                // The exception itself is not logged; only this fixed message reaches the journal.
                m_revitApp.WriteJournalComment("Occures Unhadled Exception in symbol converstion ", false);
                if (symbolDoc != null)
                {
                    // Close(false) discards unsaved changes, so nothing from the failed conversion
                    // is kept.
                    symbolDoc.Close(false);
                }
                symbolDoc = null;
            }
            return symbolDoc;
        }

        /// <summary>
        /// Same drawing order as the annotation symbol, but it uses the circuit symbol template,
        /// plain text notes and circuit symbol labels. It does not purge and has no try block, so
        /// exceptions reach the caller with the document still open.
        /// </summary>
        private unsafe Autodesk.Revit.DB.Document createCircuitSymbol(CMcSymbolModel* sm)
        {

            Autodesk.Revit.DB.Document symbolDoc = null;
            initSymbol(sm);
            symbolDoc = null;
            symbolDoc = m_create2D.newCircuitSymbol2D();

            m_annotation2D = new Creation.CAnnotation2D(symbolDoc, m_isAirArrow, m_scaleFactor);


            if (!m_base2D.curves.IsEmpty)
            {
                m_annotation2D.createDetailCurves(m_base2D.curves);
            }
            m_annotation2D.create2DFilledShape(m_shape2D.shapes);

            if (m_hatch2D.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2D.shapes, true);
            }
            if (m_hatch2DUnFilled.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2DUnFilled.shapes, false);
            }
            m_annotation2D.createTextNotes(m_text2D.textNoteDataList);

            m_annotation2D.createCircuitSymbolLabels(m_textAttribute2D.textAttributeList);

            if (m_base2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CBase2D/ Creating Detail Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
                m_errCount = m_errCount + m_base2D.errCount;
                m_errorInfo = m_errorInfo + m_base2D.errInfo;
            }
            if (m_annotation2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CAnnotation2D/ Creating Detail Curves\n" + Convert.ToString(m_annotation2D.errCount) + "\t\t" + m_annotation2D.errInfo, false);
                m_errCount = m_errCount + m_annotation2D.errCount;
                m_errorInfo = m_errorInfo + m_annotation2D.errInfo;
            }


            return symbolDoc;
        }

        /// <summary>
        /// Same as createCircuitSymbol, including the circuit symbol template, except that the
        /// labels come from createLabels instead of createCircuitSymbolLabels.
        /// </summary>
        private unsafe Autodesk.Revit.DB.Document createSymbolwithLabel(CMcSymbolModel* sm)
        {

            Autodesk.Revit.DB.Document symbolDoc = null;
            initSymbol(sm);
            symbolDoc = null;
            symbolDoc = m_create2D.newCircuitSymbol2D();

            m_annotation2D = new Creation.CAnnotation2D(symbolDoc, m_isAirArrow, m_scaleFactor);


            if (!m_base2D.curves.IsEmpty)
            {
                m_annotation2D.createDetailCurves(m_base2D.curves);
            }
            m_annotation2D.create2DFilledShape(m_shape2D.shapes);

            if (m_hatch2D.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2D.shapes, true);
            }
            if (m_hatch2DUnFilled.shapes.Count > 0)
            {
                m_annotation2D.create2DFilledShape2(m_hatch2DUnFilled.shapes, false);
            }
            m_annotation2D.createTextNotes(m_text2D.textNoteDataList);

            m_annotation2D.createLabels(m_textAttribute2D.textAttributeList);

            if (m_base2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CBase2D/ Creating Detail Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
                m_errCount = m_errCount + m_base2D.errCount;
                m_errorInfo = m_errorInfo + m_base2D.errInfo;
            }
            if (m_annotation2D.errCount > 0)
            {
                m_revitApp.WriteJournalComment("CAnnotation2D/ Creating Detail Curves\n" + Convert.ToString(m_annotation2D.errCount) + "\t\t" + m_annotation2D.errInfo, false);
                m_errCount = m_errCount + m_annotation2D.errCount;
                m_errorInfo = m_errorInfo + m_annotation2D.errInfo;
            }


            return symbolDoc;
        }

        /// <summary>
        /// Builds a detail component into givenTemplate, or into a new detail symbol document when
        /// none is set. After drawing geometry, texts and labels it purges, adds masking from the
        /// connector data, and removes the template's masking. On any exception the document is
        /// closed unsaved and null is returned; when givenTemplate was used, that same document is
        /// the one closed.
        /// </summary>
        private unsafe Autodesk.Revit.DB.Document createDetailSymbol(CMcSymbolModel* sm)
        {

            Autodesk.Revit.DB.Document symbolDoc = null;
            initSymbol(sm);

            symbolDoc = null;
            if (givenTemplate == null)
            {
                symbolDoc = m_create2D.newDetailSymbol();
            }
            else
            {
                symbolDoc = givenTemplate;
            }

            try
            {

                m_annotation2D = new Creation.CAnnotation2D(symbolDoc, m_isAirArrow, m_scaleFactor);


                if (!m_base2D.curves.IsEmpty)
                {
                    m_annotation2D.createDetailCurves(m_base2D.curves);
                }

                m_annotation2D.create2DFilledShape(m_shape2D.shapes);
                if (m_hatch2D.shapes.Count > 0)
                {
                    m_annotation2D.create2DFilledShape2(m_hatch2D.shapes, true);
                }
                if (m_hatch2DUnFilled.shapes.Count > 0)
                {
                    m_annotation2D.create2DFilledShape2(m_hatch2DUnFilled.shapes, false);
                }
                m_annotation2D.createDetialCommponentTexts(m_text2D.textNoteDataList);

                m_annotation2D.createDetialCommponentLabels(m_textAttribute2D.textAttributeList);

                m_annotation2D.removeAndPurge();
                // Masking from connector line pairs is added when at least one pair exists.
                if (m_systemDsgnConnectorPairSet.Count > 0)
                {
                    m_annotation2D.createSystemDsgnMaskingByCnctrs(m_systemDsgnConnectorPairSet);
                }
                // The bounding-box masking needs at least three connector locations; two or fewer
                // skip it.
                if (m_systemDsgnConnectorLocations.Count > 2)
                {
                    m_annotation2D.createSystemDsgnMaskingByCnctrBB(m_systemDsgnConnectorLocations);
                }
                // Runs after the new masking has been added, so the template's own masking is what
                // gets removed.
                m_annotation2D.removeTemplateMasking();



                if (m_base2D.errCount > 0)
                {
                    m_revitApp.WriteJournalComment("CBase2D/ Creating Detail Curves\n" + Convert.ToString(m_base2D.errCount) + "\t\t" + m_base2D.errInfo, false);
                    m_errCount = m_errCount + m_base2D.errCount;
                    m_errorInfo = m_errorInfo + m_base2D.errInfo;
                }
                if (m_annotation2D.errCount > 0)
                {
                    m_revitApp.WriteJournalComment("CAnnotation2D/ Creating Detail Curves\n" + Convert.ToString(m_annotation2D.errCount) + "\t\t" + m_annotation2D.errInfo, false);
                    m_errCount = m_errCount + m_annotation2D.errCount;
                    m_errorInfo = m_errorInfo + m_annotation2D.errInfo;
                }
            }
            catch (System.Exception)
            {
                m_revitApp.WriteJournalComment("Occures Unhadled Exception in symbol converstion ", false);
                if (symbolDoc != null)
                {
                    symbolDoc.Close(false);
                }
                symbolDoc = null;
            }
            return symbolDoc;
        }


        /// <summary>
        /// A strict less-than test on the parsed primitive type id: equal ids give false, so for
        /// ids 3 and 3 neither primitive counts as smaller.
        /// </summary>
        private static bool sortByTypeId(CMcsGeometricPrimitives p1, CMcsGeometricPrimitives p2)
        {
            if (p1.getparsedPrimitiveTypeId() < p2.getparsedPrimitiveTypeId())
            {
                return true;
            }

            return false;
        }
    }

    public partial class CMcsToRfaUtils
    {
        public CMcsToRfaUtils()
        {

        }


        /// <summary>
        /// Forwards every argument unchanged to createRfaSymbol. The transaction is passed by ref,
        /// so any replacement the callee makes reaches the caller.
        /// </summary>
        public unsafe static Autodesk.Revit.DB.FamilySymbol createRfaSymbol2(Autodesk.Revit.DB.Document project, symbolTemplateType symbolTempType, CMcSymbolModel* mcsSymbol, string mrvContentFolder, string userSymbolFolder, double scaleFactor, string rfaName, List<int> additionalParamIds, ref Autodesk.Revit.DB.Transaction projDocTr)
        {

            var newSymbol = createRfaSymbol(project, symbolTempType, mcsSymbol, mrvContentFolder, userSymbolFolder, scaleFactor, rfaName, additionalParamIds, ref projDocTr);

            return newSymbol;
        }

        /// <summary>
        /// Does nothing unless the type is DetailSymbol. Otherwise it adds the given shared
        /// parameter definitions inside its own transaction, which is committed only if
        /// addSharedFamilyParameters returns; if that call throws, the transaction is disposed
        /// uncommitted.
        /// </summary>
        public static void addFamilyParameters(Autodesk.Revit.DB.Document familyDoc, symbolTemplateType symbolTempType, List<Welvidor.RevitCommonUtils.CSharedParamDef> paramDefinitions, bool isMcParameter)
        {
            Autodesk.Revit.DB.Transaction trans = null;
            if (symbolTempType == symbolTemplateType.DetailSymbol)
            {
                using (trans = new Autodesk.Revit.DB.Transaction(familyDoc, "Add family parameters"))
                {
                    trans.Start();

                    using (RevitCommonUtils.CParameterManager paramManager = new RevitCommonUtils.CParameterManager(familyDoc))
                    {
                        paramManager.addSharedFamilyParameters(paramDefinitions, isMcParameter);
                        trans.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// For detail symbols only, keeps the ids of 2000 and above, always includes UserCode, and
        /// adds them as shared parameters of the detail components category in one transaction. For
        /// example, [5, 2001, 2001] drops 5 and passes 2001 twice plus UserCode, since only
        /// UserCode is checked for duplicates.
        /// </summary>
        public static void addFamilyParameters(Autodesk.Revit.DB.Document familyDoc, symbolTemplateType symbolTempType, List<int> additionalParamIds)
        {
            List<Welvidor.RevitCommonUtils.CSharedParamId> additionalParameterIds = null;
            Autodesk.Revit.DB.Transaction trans = null;
            additionalParameterIds = null;
            if (symbolTempType == symbolTemplateType.DetailSymbol)
            {
                using (trans = new Autodesk.Revit.DB.Transaction(familyDoc, "Add family parameters"))
                {
                    trans.Start();


                    additionalParameterIds = new List<RevitCommonUtils.CSharedParamId>();
                    foreach (var d in additionalParamIds)
                    {
                        // Ids below 2000 are dropped silently.
                        if (d >= 2000)
                        {
                            additionalParameterIds.Add((RevitCommonUtils.CSharedParamId)d);
                        }

                    }
                    // Added last and only if absent, so UserCode is never listed twice.
                    if (!additionalParameterIds.Contains(RevitCommonUtils.CSharedParamId.UserCode))
                    {
                        additionalParameterIds.Add(RevitCommonUtils.CSharedParamId.UserCode);
                    }
                    using (RevitCommonUtils.CParameterManager paramManager = new RevitCommonUtils.CParameterManager(familyDoc))
                    {
                        paramManager.addSharedFamilyParameters(additionalParameterIds, BuiltInCategory.OST_DetailComponents, -1);
                        trans.Commit();
                    }
                }
            }
        }
    }
}

/*
 * Opens Revit family documents from .rfa templates in one template folder and prepares some of
 * them for 2D symbol content. Each public method opens its own template through the stored
 * application. Most hand the document back as opened, while the sheet- and plan-based ones first
 * point the first view of the wanted type at a sketch plane through setSketchPlane. newStatic2D
 * instead takes a generic family document built elsewhere, loads it into a second template, maps
 * its text parameters onto family parameters and places one instance of it, all inside one
 * transaction. Callers get null when a template fails to open or a step fails.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitCommonUtils;
using Welvidor.SymbolUtils.Utility;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Welvidor.SymbolUtils.Creation
{
    class CCreate2D
    {
        private Application m_revitApp;
        /// <summary>
        /// Folder holding the templates; each method appends a backslash and a file name, so
        /// "Templates" becomes "Templates\Static2DTemp.rfa".
        /// </summary>
        private string m_templatePath;

        public CCreate2D(Application rvtApp, string templatePath)
        {
            m_revitApp = rvtApp;
            m_templatePath = templatePath;
        }

        /// <summary>
        /// Opens the generic model template unchanged; a null from OpenDocumentFile is passed
        /// straight back as null.
        /// </summary>
        public Document newGeneric2D()
        {
            Document document = null;
            document = m_revitApp.OpenDocumentFile(m_templatePath + @"\Metric Generic Model.rfa");
            if (document != null)
            {
                return document;
            }
            return null;
        }

        /// <summary>
        /// Nests genericDoc into the static template and returns that template document with one
        /// placed instance, or null on failure. Once LoadFamily has been attempted, genericDoc is
        /// closed without saving whether or not loading succeeded, so the caller must not use it
        /// afterwards.
        /// </summary>
        public Document newStatic2D(Document genericDoc, string syName)
        {
            Document document = null;
            document = m_revitApp.OpenDocumentFile(m_templatePath + @"\Static2DTemp.rfa");

            Document result;

            #region create generic symbol instance
            Family family = null;
            // The transaction is created here but only started after LoadFamily returns, so the
            // family rename and all later edits to document fall inside it, and the outer finally
            // disposes it on every return.
            CTransaction tran = new CTransaction(document, "Temp Document");
            try
            {
                try
                {
                    AutomaticFamilyLoadOptions option = new AutomaticFamilyLoadOptions();
                    family = genericDoc.LoadFamily(document, option);
                    tran.start();
                    // Temporary name, replaced by syName + "_0" further down in the same
                    // transaction.
                    family.Name = "StaticGenaricUSRSymbol";
                }
                catch (Exception exception)
                {
                    // A failure of the load or of the first rename closes genericDoc, records the
                    // exception text in the Revit journal and returns null; the outer finally
                    // still disposes the transaction.
                    genericDoc.Close(false);
                    document.Application.WriteJournalComment("CFamilyCreator/Load generic to family doc\n" + exception.ToString(), false);
                    result = null;
                    return (result);
                }

                #endregion

                genericDoc.Close(false);

                if (family != null)
                {
                    // Two family parameters addressed by raw built-in ids are switched, this one
                    // to 1 and the next one to 0; neither result is checked.
                    Parameter roomCalulationPoint = family.get_Parameter((BuiltInParameter)(-1012833));
                    roomCalulationPoint.Set(1);

                    Parameter boundingParameter = family.get_Parameter((BuiltInParameter)(-1012808));
                    boundingParameter.Set(0);

                    FamilySymbol stySymbol = null;
                    // The loop keeps the last non-null symbol of the loaded family, so with
                    // several types the last one enumerated becomes stySymbol.
                    foreach (FamilySymbol s in family.Symbols())
                    {
                        if (s != null)
                        {
                            stySymbol = s;
                        }
                    }

                    // The family and its symbol get the same name; for syName "Valve" each becomes
                    // "Valve_0".
                    family.Name = syName + "_0";
                    stySymbol.Name = syName + "_0";
                    // Only parameters that CTextAttribute classifies as text are mapped; integer,
                    // double and unknown types are skipped by continue. For a text parameter
                    // "Tag", a text family parameter "Tag" is found or added, given the
                    // parameter's current string and associated with it. A Yes/No family parameter
                    // "Tag Visibility" is then found or added and tied to the symbol's own "Tag
                    // Visibility" parameter when that one exists.
                    foreach (Parameter ps in stySymbol.Parameters)
                    {
                        ParameterType parameterType = 0;
                        BuiltInParameterGroup builtInParameterGroup = 0;

                        DataType dataType = CTextAttribute.getAttributeType(ps.Definition.Name);
                        if (dataType == DataType.DATA_TEXT)
                        {
                            parameterType = ParameterType.Text;
                            builtInParameterGroup = (BuiltInParameterGroup)(-5000123);
                        }
                        else if (dataType == DataType.DATA_INTEGER)
                        {
                            continue;
                        }
                        else if (dataType == DataType.DATA_DOUBLE)
                        {
                            continue;
                        }
                        else
                        {
                            continue;
                        }
                        // Reusing an existing family parameter of the same name avoids adding it
                        // twice.
                        FamilyParameter parameter = document.FamilyManager.get_Parameter(ps.Definition.Name);
                        if (parameter == null)
                        {
                            parameter = document.FamilyManager.AddParameter(ps.Definition.Name, builtInParameterGroup, parameterType, false);
                        }
                        Parameter associateParameter = ps;
                        if (parameter != null && associateParameter != null)
                        {
                            document.FamilyManager.Set(parameter, ps.AsString());
                            document.FamilyManager.AssociateElementParameterToFamilyParameter(associateParameter, parameter);
                        }
                        FamilyParameter visibilityParameter = document.FamilyManager.get_Parameter(ps.Definition.Name + " Visibility");
                        if (visibilityParameter == null)
                        {
                            visibilityParameter = document.FamilyManager.AddParameter(ps.Definition.Name + " Visibility", (BuiltInParameterGroup)(-5000186), ParameterType.YesNo, false);
                        }
                        Parameter drayEquipmentVisibilityParameter = stySymbol.LookupParameter(ps.Definition.Name + " Visibility");
                        if (drayEquipmentVisibilityParameter != null && visibilityParameter != null)
                        {
                            document.FamilyManager.AssociateElementParameterToFamilyParameter(drayEquipmentVisibilityParameter, visibilityParameter);
                        }
                    }

                    // The instance is placed at the origin, hosted on the element
                    // CSupport.getHostedElement finds in the template. Without a host or a symbol
                    // no instance is made, and the whole transaction is rolled back, discarding
                    // the renames and the parameter mapping too.
                    XYZ point = new XYZ(0, 0, 0);
                    Element e = null;
                    CSupport support = new CSupport();
                    e = support.getHostedElement(document);

                    FamilyInstance famInstance = null;
                    if (e != null && stySymbol != null)
                    {
                        famInstance = document.NewFamilyInstance(point, stySymbol, e, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    }

                    // Only a placed instance commits; the caller then receives document, otherwise
                    // null.
                    if (famInstance != null)
                    {
                        tran.commit();
                        result = document;
                        return (result);
                    }
                    else
                    {
                        tran.rollBack();
                        result = null;
                        return (result);
                    }
                }
                else
                {
                    // Reached when LoadFamily returned no family.
                    tran.rollBack();
                    result = null;
                    return (result);
                }
            }
            finally
            {
                tran.Dispose();
            }
        }

        /// <summary>
        /// Opens the annotation template and fixes the sketch plane of its first sheet view; the
        /// document is returned even when no sheet is found or setSketchPlane reports false.
        /// </summary>
        public Document newAnnotation2D()
        {
            IList<Element> container = null;
            Document document = null;
            Element element = null;
            View view = null;
            document = m_revitApp.OpenDocumentFile(m_templatePath + @"\AnnotTemplate.rfa");
            if (document != null)
            {
                container = CElementIter.findElements(document, typeof(ViewSheet));

                // Only the first element is taken; the enumerator is disposed in finally as a
                // foreach would do.
                IEnumerator<Element> i = container.GetEnumerator();
                try
                {
                    if (i.MoveNext())
                    {
                        element = i.Current;
                        view = (View)element;
                        setSketchPlane(view);
                    }
                }
                finally
                {
                    if (i != null)
                    {
                        i.Dispose();
                    }
                }

                return document;
            }
            return null;
        }

        /// <summary>
        /// Same steps as newAnnotation2D, but on its own template and with the first plan view
        /// instead of a sheet.
        /// </summary>
        public Document newAirArrow()
        {
            IList<Element> container = null;
            Document document = null;
            Element element = null;
            View view = null;
            document = m_revitApp.OpenDocumentFile(m_templatePath + @"\Magi_Air_Arrow.rfa");
            if (document != null)
            {
                container = CElementIter.findElements(document, typeof(ViewPlan));

                IEnumerator<Element> i = container.GetEnumerator();
                try
                {
                    if (i.MoveNext())
                    {
                        element = i.Current;
                        view = (View)element;
                        setSketchPlane(view);
                    }
                }
                finally
                {
                    if (i != null)
                    {
                        i.Dispose();
                    }
                }

                return document;
            }
            return null;
        }

        /// <summary>
        /// Same steps as newAnnotation2D on the symbol-with-labels template, using its first sheet
        /// view.
        /// </summary>
        public Document newSymbolWithLabels2D()
        {
            IList<Element> container = null;
            Document document = null;
            Element element = null;
            View view = null;
            document = m_revitApp.OpenDocumentFile(m_templatePath + @"\SymbolWithLabels.rfa");
            if (document != null)
            {
                container = CElementIter.findElements(document, typeof(ViewSheet));

                IEnumerator<Element> i = container.GetEnumerator();
                try
                {
                    if (i.MoveNext())
                    {
                        element = i.Current;
                        view = (View)element;
                        setSketchPlane(view);
                    }
                }
                finally
                {
                    if (i != null)
                    {
                        i.Dispose();
                    }
                }

                return document;
            }
            return null;
        }
        /// <summary>
        /// Same steps as newAnnotation2D on the schematic circuit template, using its first sheet
        /// view.
        /// </summary>
        public Document newCircuitSymbol2D()
        {
            IList<Element> container = null;
            Document document = null;
            Element element = null;
            View view = null;
            document = m_revitApp.OpenDocumentFile(m_templatePath + @"\SchematicCircuitSymbol.rfa");
            if (document != null)
            {
                container = CElementIter.findElements(document, typeof(ViewSheet));

                IEnumerator<Element> i = container.GetEnumerator();
                try
                {
                    if (i.MoveNext())
                    {
                        element = i.Current;
                        view = (View)element;
                        setSketchPlane(view);
                    }
                }
                finally
                {
                    if (i != null)
                    {
                        i.Dispose();
                    }
                }

                return document;
            }
            return null;
        }
        /// <summary>
        /// Opens the detail item template unchanged, or returns null if it does not open.
        /// </summary>
        public Document newDetailSymbol()
        {
            Document document = null;
            document = m_revitApp.OpenDocumentFile(m_templatePath + @"\Detail_Item_Template.rfa");
            if (document != null)
            {
                return document;
            }
            else
                return null;
        }

        /// <summary>
        /// the sketch plane is built on the active view in the new document
        /// the view must be a plan view, or a sheet view
        /// </summary>
        private bool setSketchPlane(View view)
        {
            CTransaction tran = null;
            Autodesk.Revit.DB.Document document = null;
            document = view.Document;
            if (document == null)
            {
                StaticUtils.traceError(document.Application, "Document is null");
                return false;
            }

            if (view != null)
            {
                // The view's fixed sketch plane parameter must exist; without it nothing is
                // changed and false is returned after a trace.
                Parameter pa = view.get_Parameter(BuiltInParameter.VIEW_FIXED_SKETCH_PLANE);
                if (pa != null)
                {
                    Element e = null;
                    // The element returned by CSupport.getHostedElement is written by id into the
                    // view's fixed sketch plane parameter inside its own transaction. With no
                    // element the transaction is rolled back and false returned, and the finally
                    // disposes the transaction on both paths.
                    tran = new CTransaction(document, "set Sketch Plane to view");

                    try
                    {
                        tran.start();
                        CSupport support = new CSupport();
                        e = support.getHostedElement(document);

                        if (e == null)
                        {
                            tran.rollBack();
                            StaticUtils.traceError(e, "SketchPlane is null");
                            return false;
                        }

                        ElementId eId = e.Id;
                        pa.Set(eId);

                        tran.commit();
                        return true;
                    }
                    finally
                    {
                        tran.Dispose();
                    }

                }
                else
                {
                    StaticUtils.traceError(document.Application, "VIEW_FIXED_SKETCH_PLANE does not exist in Active View");
                    return false;
                }
            }
            else
            {
                StaticUtils.traceError(document.Application, "Active View is null");
                return false;
            }
        }
    }
}

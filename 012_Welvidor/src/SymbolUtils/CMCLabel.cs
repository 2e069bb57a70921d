using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Welvidor.RevitCommonUtils;

namespace Welvidor.SymbolUtils
{
    /// <summary>
    /// This class is used to locate a single MCLabel family instance.
    /// It contains all functions which a internal controll for a MCLabel familyinstance and the associated reference line.
    /// </summary>
    public class CMCLabel
    {
        /// <summary>
        /// Default constructor of the MCLabel
        /// </summary>
        public CMCLabel()
        {
        }

        /// <summary>
        /// This function creates a MCLabel anottion at the given position.
        /// </summary>
        /// <param name="settings">Param datatype must contain the annotations which have to be copied from source.</param>
        /// <param name="line">Reference line for annotation, label is placed on top of this line.</param>
        /// <param name="view">The view where the new annotations should be placed.</param>
        /// <param name="datatype">The requested labeldata family types.</param>
        /// <returns>New MCLabel annotations.</returns>
        public static CMCLabel createAnnotation(
            CLabelSettings settings,
            Line line,
            View view,
            DataType datatype)
        {
            // The result is filled only from the copied elements; if no copy is a detail curve or
            // a family instance, the matching ids, parameters and elements stay null.
            var ret = new CMCLabel();
            ret.m_doc = view.Document;
            ret.m_view = view;
            FamilyInstance fi = null;
            DetailCurve ci = null;
            ElementId id = null;
            CLabelData data = null;
            // getLabel returns null for a datatype that init did not store, so the CopyElements
            // call below would then fail on data.labelElemIds.
            data = settings.getLabel(datatype);
            // Copying with a zero translation keeps every copy at the template position; the
            // caller moves or reshapes them afterwards.
            var newIds = ElementTransformUtils.CopyElements(ret.m_doc, data.labelElemIds, XYZ.Zero);
            // Every copy is checked against both types, so with several curves or instances among
            // the copies the last one of each type wins.
            foreach (var newId in newIds)
            {
                if (newId != ElementId.InvalidElementId)
                {
                    id = newId;
                    // An element is either a detail curve or a family instance, so at most one of
                    // the two casts below succeeds.
                    ci = ret.m_doc.GetElement(id) as DetailCurve;
                    fi = ret.m_doc.GetElement(id) as FamilyInstance;
                    if (ci != null)
                    {
                        // The template curve is reshaped to the given line, which is why the label
                        // copied with it ends up on this line.
                        ci.SetGeometryCurve(line, true);
                        ret.referenceLineId = ci.Id;
                        ret.m_refLine = ci;
                    }
                    if (fi != null)
                    {
                        ret.instanceId = fi.Id;
                        // LookupParameter returns null when the family has no parameter of that
                        // name, so label and angel can be null.
                        ret.label = fi.LookupParameter("MC_Label");
                        ret.angel = fi.LookupParameter("ang");
                        ret.m_instance = fi;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// This function creates a MCLabel anottion at the given position.
        /// </summary>
        /// <param name="settings">Param datatype must contain the annotations which have to be copied from source.</param>
        /// <param name="basePoint">Where the new annotations should be located.</param>
        /// <param name="view">The view where the new annotations should be placed.</param>
        /// <param name="datatype">The requested labeldata family types.</param>
        /// <returns>New MCLabel annotations.</returns>
        public static CMCLabel createDetailComponent(CLabelSettings settings, XYZ basePoint, View view, DataType datatype)
        {
            CMCLabel ret = null;
            XYZ trans = null;
            LocationPoint lp = null;
            // A null line is passed, so this path depends on the copied ids containing no detail
            // curve; SetGeometryCurve would otherwise receive null.
            ret = createAnnotation(settings, null, view, datatype);         //creates the new elemnts from the settings in a new place.
            if (ret.instance != null)
            {
                // The cast assumes the copied family is point based; a curve-based location would
                // make it throw.
                lp = (LocationPoint)ret.instance.Location;                      //location of the family instance
                // Example: an instance copied at (2,3,0) with basePoint (5,3,0) gives trans
                // (3,0,0).
                trans = basePoint.Subtract(lp.Point);                           //the translation vector from the family instance to the base point
                // Only the family instance is moved, so any copied reference line stays at the
                // template position.
                ElementTransformUtils.MoveElement(view.Document, ret.instanceId, trans);
            }

            return ret;
        }

        /// <summary>
        /// Aggregated elementid of MCLabel annotation.
        /// </summary>
        public ElementId instanceId
        {
            get { return this.m_instanceId; }
            private set { this.m_instanceId = value; }
        }

        /// <summary>
        /// Aggregated referenced line with MCLabel annotation.
        /// </summary>
        public ElementId referenceLineId
        {
            get { return this.m_referenceLineId; }
            private set { this.m_referenceLineId = value; }
        }

        /// <summary>
        /// Label parameter of MCLabel anontation.
        /// </summary>
        public Parameter label
        {
            get { return this.m_label; }
            private set { this.m_label = value; }
        }

        /// <summary>
        /// Angel parameter of MCLabel anontation.
        /// </summary>
        public Parameter angel
        {
            get { return this.m_angel; }
            private set { this.m_angel = value; }
        }

        /// <summary>
        /// Family instance of MCLabel annotation.
        /// </summary>
        public Autodesk.Revit.DB.FamilyInstance instance { get { return this.m_instance; } }


        /// <summary>
        /// CurveElement of MCLabel annotation.
        /// </summary>
        public CurveElement referenceLine { get { return this.m_refLine; } }

        /// <summary>
        /// Document, this is the active document.
        /// </summary>
        private Autodesk.Revit.DB.Document m_doc;

        /// <summary>
        /// View
        /// </summary>
        private Autodesk.Revit.DB.View m_view;

        /// <summary>
        /// Instance of Revit objext family instance of family type 
        /// </summary>
        private ElementId m_instanceId;

        /// <summary>
        /// Instance of Revit objext detail curve. 
        /// </summary>
        private ElementId m_referenceLineId;

        /// <summary>
        /// Instance of family instance.
        /// </summary>
        private Autodesk.Revit.DB.FamilyInstance m_instance;

        /// <summary>
        /// Instance of detail curve.
        /// </summary>
        private CurveElement m_refLine;

        /// <summary>
        /// Label parameter
        /// </summary>
        private Parameter m_label;

        /// <summary>
        /// Angle parameter
        /// </summary>
        private Parameter m_angel;
    }
}

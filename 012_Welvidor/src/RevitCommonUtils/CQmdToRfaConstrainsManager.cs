/*
 * Turns the sketch curves of a converted profile into a parametric Revit family by adding
 * dimensions, alignments, equality constraints and angular constraints in m_familyDoc.
 * addConstrainsToProfileCurves drives one sketch. It links curve neighbours, gives circle-led
 * loops polygon or rectangle treatment, constrains each curve by its kind, and then locks shared
 * vertices through lockVertices. The lower helpers create the actual elements, taking views from
 * m_rfaViews and reference planes from m_rfaRefPlanes or CQmdToRfaUtils.getRefPlane. Most methods
 * trace exceptions through StaticUtils.traceError instead of rethrowing, so one failed constraint
 * usually leaves the others in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using System.IO;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{
    internal partial class CQmdToRfaConstrainsManager
    {
        /// <summary>
        /// Passed as the last argument of FamilyManager.AddParameter when a CenSd_ parameter is
        /// created, so it decides whether those new parameters are instance (true) or type (false)
        /// parameters.
        /// </summary>
        public Boolean isSubModel;
        /// <summary>
        /// Supplies the view in which every dimension and alignment is placed. A view is found by
        /// sketch plane, by normal, or as the cut view perpendicular to a reference plane.
        /// </summary>
        CRfaView m_rfaViews;
        /// <summary>
        /// Resolves the reference ids stored on profile points (converted to strings) into
        /// ReferencePlane elements for the addAligmentToPoint overloads.
        /// </summary>
        CRfaRefrencePlane m_rfaRefPlanes;

        /// <summary>
        /// Family document that receives every model curve, dimension, alignment and parameter
        /// created here. Its Application is also the target of every traced error.
        /// </summary>
        private Autodesk.Revit.DB.Document m_familyDoc;
        private Int32 m_rotating_CsId;
        unsafe CQbase* m_qb;
        CProductFamily m_productFamily;
        CQmd2013ToRfa m_qmdRfa;

        #region // For Profile lock Lines & Circles

        /// <summary>
        /// Creates a linear dimension across the references in refArray and labels it with Param1,
        /// so the family parameter drives that distance. The dimension line starts at startPoint
        /// and points toward endPoint. If no linear dimension type is found, nothing is created.
        /// Failures are traced rather than thrown.
        /// </summary>
        public void addDimRefToRef2(View view, ReferenceArray refArray, XYZ startPoint, XYZ endPoint, FamilyParameter Param1, bool lockDim)
        {
            Autodesk.Revit.DB.Line line = null;
            Dimension dim = null;
            line = null;
            try
            {
                // A dimension line shorter than ft(0.8) is stretched to exactly ft(0.8) in the
                // same direction. For example, points 0.2 apart along X give a line from
                // startPoint to startPoint + X*ft(0.8), if 0.2 is below ft(0.8). Identical points
                // skip this branch, because Normalize of a zero vector has no direction. They fall
                // to CreateBound, whose failure on a zero-length line is traced by the catch.
                if (startPoint.DistanceTo(endPoint) != 0 && startPoint.DistanceTo(endPoint) < CQmdToRfaUtils.ft(0.8))
                {
                    line = Autodesk.Revit.DB.Line.CreateBound(startPoint,
                        startPoint.Add(endPoint.Subtract(startPoint).Normalize().
                        Multiply(CQmdToRfaUtils.ft(0.8))));
                }
                else {

                    line = Autodesk.Revit.DB.Line.CreateBound(startPoint, endPoint);
                }
                // The dimension type is looked up on every call. When the document has no linear
                // type, dim stays null and the label step below is skipped.
                DimensionType dtype = CElementIter.findDimensionType(m_familyDoc, DimensionStyleType.Linear);
                if (dtype != null)
                {
                    dim = m_familyDoc.FamilyCreate.NewDimension(view, line, refArray, dtype);
                }
                if (dim != null)
                {
                    // Setting FamilyLabel binds the dimension to the family parameter, so changing
                    // the parameter moves the dimensioned references.
                    dim.FamilyLabel = Param1;
                }

            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addDimRefToRef2, exception: " + ex.Message);

            }
        }

        /// <summary>
        /// Same dimension-line geometry as the labelled overload, including the stretch to ft(0.8),
        /// but the dimension gets no parameter. It is locked only when lockDim is true. All calls
        /// in this class pass false, so these dimensions stay unlocked.
        /// </summary>
        public void addDimRefToRef2(View view, ReferenceArray refArray, XYZ startPoint, XYZ endPoint, Boolean lockDim)
        {
            Autodesk.Revit.DB.Line line = null;
            Dimension dim = null;
            line = null;
            try
            {
                if (startPoint.DistanceTo(endPoint) != 0 && startPoint.DistanceTo(endPoint) < CQmdToRfaUtils.ft(0.8))
                {
                    line = Autodesk.Revit.DB.Line.CreateBound(startPoint,
                        startPoint.Add(endPoint.Subtract(startPoint).Normalize().
                        Multiply(CQmdToRfaUtils.ft(0.8))));
                }
                else {

                    line = Autodesk.Revit.DB.Line.CreateBound(startPoint, endPoint);
                }
                DimensionType dtype = CElementIter.findDimensionType(m_familyDoc, DimensionStyleType.Linear);
                if (dtype != null)
                {
                    dim = m_familyDoc.FamilyCreate.NewDimension(view, line, refArray, dtype);
                }
                if (dim != null && lockDim)
                {
                    dim.IsLocked = true;
                }
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addDimRefToRef2, exception: " + ex.Message);

            }
        }

        /// <summary>
        /// This functions adds constrians to profile curves for all cylic curve Loops
        /// </summary>
        /// <param name="rfaSketch"></param>
        public void addConstrainsToProfileCurves(CRfaSketch rfaSketch)
        {
            CurveArrArray curveArrArray = null;
            View vW_Profile = null;
            List<CRfaCurve> currentCurveLoop = null;
            string centerSd = null, startSd = null;
            FamilyParameter startSdParam = null, centerSdParam = null;
            CRfaCurve rfaCurve0 = null, newSketchCurve = null, rfaCircle = null;
            CRfaCircle circle = null;
            String paramName = null;
            FamilyParameter circleParam = null;
            bool isSingleCurve = false;
            try
            {
                // Must run before anything else here: lockVertices at the end reads the
                // neighbourP0, neighbourP1 and index fields that this call fills in.
                rfaSketch.setRfaCurveNeighbours();

                //01. Take the profile of the sketch
                curveArrArray = rfaSketch.profile;
                // The view is resolved once from the sketch's sketch plane, and every profile
                // constraint of this sketch is placed in it.
                vW_Profile = m_rfaViews.getView(rfaSketch.rfaSketch.SketchPlane);

                //02. Interating over Curve Loops
                foreach (List<CRfaCurve> cyclicCurveList in rfaSketch.curveLstList)
                {
                    // Reset for each loop. It is true only for a loop made of a single curve and
                    // is passed on to the arc handler.
                    isSingleCurve = false;
                    if (cyclicCurveList.Count == 1)
                    {
                        isSingleCurve = true;
                    }

                    // A loop of more than three curves whose first entry is exactly a CRfaCircle
                    // (GetType equality, so subclasses do not match) is a centred shape. The
                    // circle marks the centre and the remaining entries are the sides.
                    if (cyclicCurveList.Count > 3)
                    {
                        rfaCurve0 = cyclicCurveList[0];

                        if (rfaCurve0.GetType() == typeof(CRfaCircle))
                        {
                            circle = (CRfaCircle)rfaCurve0;

                            // profileType 2 is handled as a regular polygon. The circumradius (or
                            // diameter) parameter is named by the centre point's variableName. The
                            // polygon constraints are added only if that parameter already exists
                            // in the family.
                            if (circle.profileType == 2)
                            {
                                paramName = circle.center.variableName;
                                circleParam = null;
                                if (!string.IsNullOrEmpty(paramName))
                                {
                                    circleParam = m_familyDoc.FamilyManager.get_Parameter(paramName);
                                }
                                if (circleParam != null)
                                {
                                    addConstrainsToPolygonProfile2(vW_Profile, rfaSketch, cyclicCurveList, circleParam, circle.isByDiameter);
                                }
                            }
                            else if (circle.profileType == 3)
                            {
                                // profileType 3 is handled as a rectangle. The centre's variable
                                // names the parameter passed as lengthParam, and the start point
                                // of the first side names the one passed as widthParam. Either
                                // parameter may be missing, but not both.
                                newSketchCurve = cyclicCurveList[1];
                                centerSd = circle.center.variableName;
                                startSd = newSketchCurve.getEndPoint(0).variableName;
                                centerSdParam = null;
                                startSdParam = null;
                                if (!string.IsNullOrEmpty(centerSd))
                                {
                                    centerSdParam = m_familyDoc.FamilyManager.get_Parameter(centerSd);
                                }
                                if (!string.IsNullOrEmpty(startSd))
                                {
                                    startSdParam = m_familyDoc.FamilyManager.get_Parameter(startSd);
                                }
                                if (centerSdParam != null || startSdParam != null)
                                {
                                    // Five curves means the centre circle plus four sides; any
                                    // other count skips the rectangle constraints.
                                    if (cyclicCurveList.Count == 5)
                                    {
                                        addConstrainsToRectProfile(vW_Profile, rfaSketch, cyclicCurveList, centerSdParam, startSdParam);
                                    }
                                }
                            }
                        }
                    }
                    // Every curve of the loop still receives per-curve constraints, including the
                    // centre circle and the polygon or rectangle sides handled above.
                    foreach (CRfaCurve currentCurve_loopVar in cyclicCurveList)
                    {
                        CRfaCurve currentCurve = currentCurve_loopVar;
                        ModelCurve modelCurve = null;

                        // Finds the model curve in the sketch profile that matches this curve. If
                        // there is none, it retries with getOppositeCurve(). From then on
                        // currentCurve is that opposite curve, so its end points and reference id
                        // are the ones used.
                        modelCurve = CQmdToRfaUtils.getRfaSketchCurve(
                            m_familyDoc, currentCurve, curveArrArray);
                        if (modelCurve == null)
                        {
                            currentCurve = currentCurve.getOppositeCurve();
                            modelCurve = CQmdToRfaUtils.getRfaSketchCurve(
                            m_familyDoc, currentCurve, curveArrArray);
                        }
                        // A missing match is only traced. A later branch that uses the null
                        // modelCurve throws into the outer catch, which ends processing of the
                        // whole sketch, including lockVertices.
                        if (modelCurve == null)
                        {
                            StaticUtils.traceError(m_familyDoc.Application, "matched Model Curve not found");
                        }

                        // For a circle, only the first matching model curve returned is
                        // dimensioned (the break below). The dimension is by diameter or by radius
                        // according to isByDiameter. Its centre is then aligned only to planes
                        // perpendicular to the arc's plane.
                        if (currentCurve.GetType() == typeof(CRfaCircle))
                        {
                            CRfaCircle rfaC = (CRfaCircle)currentCurve;
                            List<ModelCurve> modelCurves = CQmdToRfaUtils.getRfaSketchCurves(
                                m_familyDoc, currentCurve, curveArrArray);
                            foreach (ModelCurve mCurve in modelCurves)
                            {
                                ModelArc rfaModelcircle = (ModelArc)mCurve;
                                
                                if (rfaC.isByDiameter)
                                {
                                    addDimByDiameter(vW_Profile, rfaModelcircle, rfaC);
                                }
                                else
                                {
                                    addDimByRadius(vW_Profile, rfaModelcircle, rfaC);
                                }
                                Arc arc = rfaC.rfaCurve as Arc;
                                addAligmentToPoint(vW_Profile, rfaC.center, rfaModelcircle.CenterPointReference, arc.Normal);
                                break;
                            }
                        }
                        else if (currentCurve.isCyclic == true)
                        {
                            // Any other cyclic curve is an arc. It is constrained by height or
                            // radius according to its pointOnArc.cuveType.
                            addConstrainsToProfileCurves_Arcs(modelCurve, currentCurve, vW_Profile, rfaSketch.isRotatable, isSingleCurve, rfaSketch.qmdSktPlnId);
                        }
                        else if (currentCurve.getEndPoint(0).rfaDimensions.Count == 0 &&
                               currentCurve.getEndPoint(1).rfaDimensions.Count == 0 &&
                               currentCurve.getReferenceId() == 0)
                        {
                            // no Alignement Applied for this curve
                            StaticUtils.traceError(m_familyDoc.Application, "Constrains not found");
                            // A straight curve with no dimensions on either end and reference id 0
                            // has nothing to align to, so it is skipped with a trace.
                            continue;
                        }
                        else {
                            // Straight curves with at least one end-point dimension or a nonzero
                            // reference id get a plane alignment and end-point alignments, or
                            // end-point dimensions when the sketch is rotatable.
                            addConstrainsToProfileCurves_Lines(modelCurve, currentCurve, vW_Profile, rfaSketch.isRotatable);
                        }
                    }
                }

                // Runs after all loops, so that vertex locks join curves whose own constraints
                // already exist.
                lockVertices(vW_Profile, ref rfaSketch);
                
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToProfileCurves, exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Constrains a regular polygon loop whose entry 0 is the centre circle and whose other
        /// entries are the sides. It adds a CenSd_ parameter for the centre-to-side distance. It
        /// draws the circle as a reference arc aligned at its centre. Each straight side is then
        /// dimensioned from that centre twice: to the side itself and to the side's start point.
        /// </summary>
        public void addConstrainsToPolygonProfile(Autodesk.Revit.DB.View vW_Profile, CRfaSketch rfaSketch, List<CRfaCurve> currentCurveLoop, FamilyParameter polygonRadParam, Boolean isDimByDiameter)
        {
            ModelCurve arc0; int curveCount;
            FamilyParameter cylicLine_RadParam;
            ReferenceArray refArray2; ReferenceArray refArray3;
            Autodesk.Revit.DB.Arc arc;
            ModelArc rfaModelArc;
            ModelCurve refLine;
            Int32 arcId;
            CRfaCurve rfaCurveline;
            Parameter para;
            CRfaCircle rfaArc;
            String eqnformula;
            Double angle;
            List<ModelCurve> curveList = null;
            Autodesk.Revit.DB.Line refLn = null, rfaLnRef = null;
            curveCount = 0;
            // Number of sides, excluding the centre circle at index 0. For a hexagon loop of 7
            // entries this is 6.
            curveCount = currentCurveLoop.Count - 1;
            rfaLnRef = null;
            String cylicLine_RadParamStr = null;
            cylicLine_RadParam = null;
            if (polygonRadParam != null)
            {
                // The derived parameter name combines the radius parameter name and the side
                // count. For example, R with 6 sides gives CenSd_R_6. An existing parameter with
                // that name is reused and its formula is overwritten.
                cylicLine_RadParamStr = "CenSd_" + polygonRadParam.Definition.Name + "_" + Convert.ToString(curveCount);
                cylicLine_RadParam = m_familyDoc.FamilyManager.get_Parameter(cylicLine_RadParamStr);
                if (cylicLine_RadParam == null)
                {
                    cylicLine_RadParam = m_familyDoc.FamilyManager.AddParameter(
                        cylicLine_RadParamStr, BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, isSubModel);
                }
                // angle is the central angle of one side. Circumradius times the cosine of half
                // that angle is the distance from the centre to a side. For a hexagon: angle = 60,
                // so the formula is R*Cos(30). InvariantCulture keeps the decimal point in values
                // such as 25.714285714285715 for seven sides.
                angle = 360.0 / curveCount;
                eqnformula = polygonRadParam.Definition.Name + "*" + "Cos(" + Convert.ToString(angle / 2.0, CultureInfo.InvariantCulture) + ")";
                if (isDimByDiameter == true)
                {
                    // When the source parameter is a diameter it is halved first. For example, D
                    // with 6 sides gives 0.5*D*Cos(30).
                    eqnformula = "0.5" + "*" + polygonRadParam.Definition.Name + "*" + "Cos(" + Convert.ToString(angle / 2.0, CultureInfo.InvariantCulture) + ")";
                }
                m_familyDoc.FamilyManager.SetFormula(cylicLine_RadParam, eqnformula);
            }

            rfaArc = (CRfaCircle)currentCurveLoop[0];
            // The circle becomes a model curve on the sketch plane and then a reference line. It
            // serves only as a centre anchor, not as visible geometry.
            arc0 = m_familyDoc.FamilyCreate.NewModelCurve(rfaArc.rfaCurve, rfaSketch.rfaSketch.SketchPlane);
            //06. Making line as reference line
            arc0.ChangeToReferenceLine();

            // Guide lines found to be dimmed from the alignment plane , when first main Line is changed to Reference Line
            // so changing into Model Line
            para = arc0.get_Parameter(BuiltInParameter.ELEM_SKETCH_PLANE_PARAM);
            if (para != null)
            {
                para.Set(0);
            }
            rfaModelArc = (ModelArc)arc0;
            arc = (Autodesk.Revit.DB.Arc)rfaModelArc.GeometryCurve;
            //atch ref plane to Arc Center
            addAligmentToPoint(vW_Profile, rfaArc.center, rfaModelArc.CenterPointReference);
            curveList = new List<ModelCurve>();
            foreach (CRfaCurve currentCurve in currentCurveLoop)
            {
                // Only the straight sides are dimensioned. The cyclic centre curve is skipped.
                if (currentCurve.isCyclic != true)
                {
                    rfaLnRef = null;
                    refLine = CQmdToRfaUtils.getRfaSketchCurve(m_familyDoc, currentCurve, rfaSketch.profile);
                    // refArray2 measures from the centre to the side line, which the CenSd_
                    // parameter drives. refArray3 measures from the centre to the side's start
                    // vertex, which the radius parameter drives.
                    refArray2 = new ReferenceArray();
                    refArray2.Append(rfaModelArc.CenterPointReference);
                    refArray2.Append(refLine.GeometryCurve.Reference);
                    refArray3 = new ReferenceArray();
                    refArray3.Append(rfaModelArc.CenterPointReference);
                    refArray3.Append(refLine.GeometryCurve.GetEndPointReference(0));
                    // Without a radius parameter both dimensions are left unlabelled. Otherwise
                    // the side distance gets the derived CenSd_ parameter and the vertex distance
                    // gets polygonRadParam directly.
                    if (cylicLine_RadParam == null)
                    {
                        addDimRefToRef2(vW_Profile, refArray2, arc.Center, refLine.GeometryCurve.Evaluate(0.5, true), false);
                        addDimRefToRef2(vW_Profile, refArray3, arc.Center, refLine.GeometryCurve.Evaluate(0, true), false);
                    }
                    else
                    {
                        addDimRefToRef2(vW_Profile, refArray2, arc.Center, refLine.GeometryCurve.Evaluate(0.5, true), cylicLine_RadParam, false);
                        addDimRefToRef2(vW_Profile, refArray3, arc.Center, refLine.GeometryCurve.Evaluate(0, true), polygonRadParam, false);
                    }
                }
            }
        }

        /// <summary>
        /// Constrains a regular polygon without a centre arc. For each distinct side direction it
        /// draws one reference line from the centre, parallel to that side. It dimensions each side
        /// against the matching line with the CenSd_ parameter. It then locks the angles between
        /// consecutive reference lines, so the polygon keeps its shape while the parameter scales
        /// it. This method has no catch of its own around the loops, so other exceptions reach the
        /// caller.
        /// </summary>
        public void addConstrainsToPolygonProfile2(Autodesk.Revit.DB.View vW_Profile, CRfaSketch rfaSketch, List<CRfaCurve> currentCurveLoop, FamilyParameter polygonRadParam, Boolean isDimByDiameter)
        {
            ModelCurve refArc = null;
            List<ModelCurve> refArcLst = null;
            FamilyParameter cylicLine_RadParam = null;
            CRfaCircle rfaCirc = null;
            string cylicLine_RadParamStr = null;
            int curveCount;
            int arcId;
            string eqnformula;
            double angle;
            CRfaCurve rfaCurveLine = null, rfaCurve = null;
            Autodesk.Revit.DB.Arc revitCurv;
            Autodesk.Revit.DB.Line refLn;
            ModelCurve refPrev;
            ModelCurve prevModelCurve = null;
            Line gLine = null;
            ModelCurve gArc = null;
            Parameter gPara = null;
            Autodesk.Revit.DB.Line refCurv = null;
            ReferenceArray refAry1 = null;
            ModelLine endmLine, fistmLine;
            ModelCurve revitRfaCurve = null, preverCurve = null;
            curveCount = 0;
            // Side count, excluding the centre circle at index 0. It sets both the loop bound and
            // the CenSd_ name and formula, as in addConstrainsToPolygonProfile.
            curveCount = currentCurveLoop.Count - 1;
            cylicLine_RadParamStr = null;
            cylicLine_RadParam = null;
            refArcLst = new List<ModelCurve>();
            rfaCirc = (CRfaCircle)currentCurveLoop[0];
            if (polygonRadParam != null)
            {
                cylicLine_RadParamStr = "CenSd_" + polygonRadParam.Definition.Name + "_" + Convert.ToString(curveCount);
                cylicLine_RadParam = m_familyDoc.FamilyManager.get_Parameter(cylicLine_RadParamStr);
                if (cylicLine_RadParam == null)
                {
                    cylicLine_RadParam = m_familyDoc.FamilyManager.AddParameter(
                        cylicLine_RadParamStr, BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, isSubModel);
                }
                angle = 360.0 / curveCount;
                eqnformula = polygonRadParam.Definition.Name + "*" + "Cos(" + Convert.ToString(angle / 2.0, CultureInfo.InvariantCulture) + ")";
                if (isDimByDiameter == true)
                {
                    eqnformula = "0.5" + "*" + polygonRadParam.Definition.Name + "*" + "Cos(" + Convert.ToString(angle / 2.0, CultureInfo.InvariantCulture) + ")";
                }
                m_familyDoc.FamilyManager.SetFormula(cylicLine_RadParam, eqnformula);
            }

            // Sides are entries 1 to curveCount of the loop, hence arcId + 1.
            for (arcId = 0; arcId < curveCount; arcId++)
            {
                rfaCurveLine = null;
                rfaCurve = currentCurveLoop[arcId + 1];
                // Every side must be a straight Line; any other curve type throws
                // InvalidCastException to the caller.
                refLn = (Autodesk.Revit.DB.Line)rfaCurve.rfaCurve;
                refPrev = null;
                // Reuses an existing reference line when it is parallel or anti-parallel to this
                // side, within a tolerance of 1e-6. Opposite sides of an even polygon share one
                // line. A hexagon therefore gets three reference lines for its six sides.
                foreach (ModelCurve temp in refArcLst)
                {
                    gLine = (Autodesk.Revit.DB.Line)temp.GeometryCurve;
                    if (gLine.Direction.IsAlmostEqualTo(refLn.Direction, 0.000001) ||
                        gLine.Direction.IsAlmostEqualTo(refLn.Direction.Negate(), 0.000001))
                    {
                        refPrev = temp;
                    }
                }
                if (refPrev == null)
                {
                    // The new reference line starts at the polygon centre and runs along the
                    // side's direction for half the side length. A side of length 2 gives a line
                    // of length 1 from the centre. All these lines therefore share their start
                    // point, the centre.
                    refCurv = Autodesk.Revit.DB.Line.CreateBound(rfaCirc.center.rfaPoint,
                        rfaCirc.center.rfaPoint.Add(refLn.Direction.Multiply(refLn.Length * 0.5)));
                    refArc = null;
                    try
                    {
                        refArc = m_familyDoc.FamilyCreate.NewModelCurve(refCurv, rfaSketch.rfaSketch.SketchPlane);
                    }
                    catch (Exception ex)
                    {
                        StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToPolygonProfile2, exception: " + ex.Message);
                        // Creation failures end the whole method. Earlier reference lines and
                        // dimensions remain, and no angular dimensions are added.
                        return;
                    }
                    if (refArc == null)
                    {
                        StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToPolygonProfile2, Failed to create reference line: ");
                        return;
                    }

                    // Changing the line to a reference line keeps it out of the solid's profile
                    // while still letting dimensions and alignments use it.
                    refArc.ChangeToReferenceLine();

                    //2010: As with the center line of polygon profiles, the first reference line is sometimes
                    //used to host an wall end opening/extension dimension,
                    // and is thus not locked when new wall is created and dim changed.
                    gPara = refArc.get_Parameter(BuiltInParameter.ELEM_SKETCH_PLANE_PARAM);
                    if (gPara != null)
                    {
                        gPara.Set(0);
                    }

                    //to host Constrains to polygon's center.
                    addAligmentToPoint(vW_Profile, rfaCirc.center,
                        refArc.GeometryCurve.GetEndPointReference(0));
                    // The new line is recorded so that later parallel sides reuse it, and so that
                    // the angular-dimension loop below sees it.
                    refArcLst.Add(refArc);
                    refPrev = refArc;
                }
                // A missing profile curve also ends the method early, skipping the angular locks.
                revitRfaCurve = CQmdToRfaUtils.getRfaSketchCurve(m_familyDoc, rfaCurve, rfaSketch.profile);
                if (revitRfaCurve == null)
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToPolygonProfile2, Not found mattched sketch curve  ");
                    return;
                }
                //6.Create Reference Array and Append the Reference
                refAry1 = new ReferenceArray();
                // The reference line and the side are parallel, so the dimension measures their
                // perpendicular distance, which is the centre-to-side distance.
                refAry1.Append(((Autodesk.Revit.DB.CurveElement)refPrev).GeometryCurve.Reference);
                refAry1.Append(((Autodesk.Revit.DB.CurveElement)revitRfaCurve).GeometryCurve.Reference);
                //7.Adding Radial Dimensions to Arc
                if (cylicLine_RadParam == null)
                {
                    addDimRefToRef2(vW_Profile, refAry1, rfaCirc.center.rfaPoint, revitRfaCurve.GeometryCurve.Evaluate(0.5, true), false);
                }
                else {
                    // Labelled with the CenSd_ parameter, whose formula ties this distance to the
                    // polygon's radius or diameter.
                    addDimRefToRef2(vW_Profile, refAry1, rfaCirc.center.rfaPoint, revitRfaCurve.GeometryCurve.Evaluate(0.5, true), cylicLine_RadParam, false);
                }
            }

            // Pairs each reference line with the next one, wrapping the last back to the first.
            // With three lines the pairs are (0,1), (1,2) and (2,0). All the lines start at the
            // centre, so addNewAngularDimension takes its start-to-start branch.
            for (arcId = 0; arcId < refArcLst.Count; arcId++)
            {
                int secArcId = arcId + 1;
                if (secArcId == refArcLst.Count)
                {
                    secArcId = 0;
                }
                endmLine = (ModelLine)refArcLst[arcId];
                fistmLine = (ModelLine)refArcLst[secArcId];
                // Locking these angles keeps the reference lines at fixed angles to each other.
                addNewAngularDimension(vW_Profile, endmLine, fistmLine, true);
            }
        }

        /// <summary>
        /// Constrains a rectangle loop of one centre circle and four sides. It creates a reference
        /// arc from the circle and aligns its centre. For each pair of opposite sides it adds an
        /// equality dimension side–centre–side, keeping the centre midway. It also adds an overall
        /// side-to-side dimension labelled with widthParam or lengthParam.
        /// </summary>
        public void addConstrainsToRectProfile(Autodesk.Revit.DB.View vW_Profile, CRfaSketch rfaSketch, List<CRfaCurve>
            currentCurveLoop, FamilyParameter lengthParam, FamilyParameter widthParam)
        {
            try
            {
                View vW_RectProfile;
                ModelCurve rectCurve;
                ReferenceArray rfaArray;
                ReferenceArray rfaArrayOuter;
                short arcId;
                Autodesk.Revit.DB.Line refLine;
                List<ModelCurve> curveList;
                Dimension rfaDim;
                ModelArc rfaModelArc;
                ModelCurve modCurve0;
                DimensionType dimType;
                CRfaCurve currentCurve;
                Parameter para;
                CRfaCircle rfaArc;

                modCurve0 = null;
                para = null;
                rfaModelArc = null;
                curveList = null;
                currentCurve = null;
                rectCurve = null;

                rfaArc = (CRfaCircle)currentCurveLoop[0];
                // The centre circle is drawn as a model curve and turned into a reference line,
                // giving a centre-point reference for the equality dimensions.
                modCurve0 = m_familyDoc.FamilyCreate.NewModelCurve(rfaArc.rfaCurve, rfaSketch.rfaSketch.SketchPlane);
                //06. Making line as reference line
                modCurve0.ChangeToReferenceLine();

                // Guide lines found to be dimmed from the alignment plane , when first main Line is changed to Reference Line
                // so changing into Model Line
                para = modCurve0.get_Parameter(BuiltInParameter.ELEM_SKETCH_PLANE_PARAM);
                if (para != null)
                {
                    para.Set(0);
                }

                rfaModelArc = (ModelArc)modCurve0;
                addAligmentToPoint(vW_Profile, rfaArc.center, rfaModelArc.CenterPointReference);
                curveList = new List<ModelCurve>();
                // Collects the model curves of the straight sides in loop order. A side with no
                // match adds null, and using it below throws into this method's catch.
                foreach (CRfaCurve currentCurve_loopVar in currentCurveLoop)
                {
                    currentCurve = currentCurve_loopVar;
                    if (currentCurve.isCyclic != true)
                    {
                        rectCurve = CQmdToRfaUtils.getRfaSketchCurve(
                            m_familyDoc, currentCurve, rfaSketch.profile);
                        curveList.Add(rectCurve);
                    }
                    //else angular and radius dim needed
                }
                // Needs exactly four sides. Index pairs (0,2) and (1,3) must then be opposite,
                // parallel sides, which the existing comment assumes from the loop order.
                if (curveList.Count == 4)
                {
                    //Rect curves are in clock/counter-clock wise sequence
                    //geometry[0] is parallel to geometry[2] and geometry[1] is parallel to geometry[3], so that
                    //Adding aligned arcs to both Pars and width dimensions to Rect curves. 

                    if (rfaModelArc != null)
                    {
                        // arcId 0 handles sides 0 and 2; arcId 1 handles sides 1 and 3.
                        for (arcId = 0; arcId < 2; arcId++)
                        {
                            rfaArray = new ReferenceArray();
                            rfaArray.Append(curveList[arcId].GeometryCurve.Reference);
                            rfaArray.Append(rfaModelArc.CenterPointReference);
                            rfaArray.Append(curveList[arcId + 2].GeometryCurve.Reference);
                            // The dimension line runs from the midpoint of one side to the
                            // midpoint of the opposite side, which crosses the centre.
                            refLine = Autodesk.Revit.DB.Line.CreateBound(curveList[arcId].GeometryCurve.Evaluate(0.5, true),
                                 curveList[arcId + 2].GeometryCurve.Evaluate(0.5, true));
                            dimType = CElementIter.findDimensionType(m_familyDoc, DimensionStyleType.Linear);
                            rfaDim = null;
                            if (dimType != null)
                            {
                                //create dimension on center line
                                rfaDim = m_familyDoc.FamilyCreate.NewLinearDimension(
                                    vW_Profile, refLine, rfaArray, dimType);
                            }
                            if (rfaDim != null)
                            {
                                // Equal segments make the two side-to-centre distances match, so
                                // the rectangle grows symmetrically about the centre.
                                rfaDim.AreSegmentsEqual = true;
                            }
                            // The same array is reused for the overall distance between the two
                            // opposite sides, without the centre.
                            rfaArray.Clear();
                            rfaArray.Append(curveList[arcId].GeometryCurve.Reference);
                            rfaArray.Append(curveList[arcId + 2].GeometryCurve.Reference);
                            // Pair 0 is labelled with widthParam and pair 1 with lengthParam.
                            // Whichever parameter is null leaves its dimension unlabelled.
                            if (arcId == 0)
                            {
                                //create dimension on lines 
                                if (widthParam == null)
                                {
                                    //02. ft(0.8): in case of parallel lines it is giving error:"The reference provided for the curve-driven element is invalid.
                                    //Curve-driven elements can only be created against curves or edges."
                                    addDimRefToRef2(vW_Profile, rfaArray, refLine.GetEndPoint(0), refLine.GetEndPoint(1), false);
                                }
                                else {
                                    addDimRefToRef2(vW_Profile, rfaArray, refLine.GetEndPoint(0), refLine.GetEndPoint(1), widthParam, false);
                                }
                            }
                            else
                            {
                                if (lengthParam == null)
                                {
                                    //02. ft (0.8)
                                    addDimRefToRef2(vW_Profile, rfaArray, refLine.GetEndPoint(0), refLine.GetEndPoint(1), false);
                                }
                                else {
                                    addDimRefToRef2(vW_Profile, rfaArray, refLine.GetEndPoint(0), refLine.GetEndPoint(1), lengthParam, false);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToRectProfile, exception: " + ex.Message);
            }
        }
        
        /// <summary>
        /// This functions adds constrains to the revolve axis when it has dimensions or a reference
        /// </summary>
        /// <param name="rfaSketch"></param>
        /// <param name="axis"></param>
        /// <param name="rfaCvAxis"></param>
        public void addConstrainsToRevolveAxis(CRfaSketch rfaSketch, ModelCurve axis,
            CRfaCurve rfaCvAxis)
        {
            try
            {
                View vW_RevolveProfile;

                // Unlike the profile path, the view is found from the sketch normal rather than
                // the sketch plane.
                vW_RevolveProfile = m_rfaViews.getView(rfaSketch.normal);
                // Uses the same test as the skip branch in addConstrainsToProfileCurves, inverted.
                // The axis is constrained only when an end point carries a dimension or the axis
                // has a reference id.
                if (rfaCvAxis.getEndPoint(0).rfaDimensions.Count != 0 ||
                            rfaCvAxis.getEndPoint(1).rfaDimensions.Count != 0 || rfaCvAxis.getReferenceId() != 0)
                {
                    addConstrainsToProfileCurves_Lines(axis, rfaCvAxis, vW_RevolveProfile, rfaSketch.isRotatable);
                }
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToRevolveAxis, exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Constrains one straight sketch curve. On a rotatable profile (isCAProfile) it delegates
        /// to addDimToLinesEndPointsOnCA. Otherwise it aligns the whole curve to its own reference
        /// plane when the curve truly lies on that plane, and then aligns each end point to its
        /// other reference planes.
        /// </summary>
        public void addConstrainsToProfileCurves_Lines(ModelCurve sktCv, CRfaCurve rfaCv,
            Autodesk.Revit.DB.View vW_Profile, bool isCAProfile)
        {
            ReferencePlane refPln = null;
            Dimension dim = null;
            try
            {
                if (isCAProfile == true)
                {
                    addDimToLinesEndPointsOnCA(vW_Profile, sktCv, rfaCv);
                }
                else
                {
                    //1. Code to add an Alignment with point 
                    if (rfaCv.getReferenceId() > 0)
                    {
                        try
                        {
                            var refPlaneId = Convert.ToString(rfaCv.getReferenceId());
                            refPln = CQmdToRfaUtils.getRefPlane(refPlaneId, m_familyDoc);

                            // Both end points and a third curve point must lie within 0.001 of the
                            // plane, measured by distanceToPlane. If the plane were merely close,
                            // NewAlignment would be asked to snap geometry that is not on it.
                            if( Math.Abs(CQmdToRfaUtils.distanceToPlane(refPln.GetPlane(), refPln.GetPlane().Origin, sktCv.GeometryCurve.GetEndPoint(0))) < 0.001 && 
                                Math.Abs(CQmdToRfaUtils.distanceToPlane(refPln.GetPlane(), refPln.GetPlane().Origin, sktCv.GeometryCurve.GetEndPoint(1))) < 0.001 &&
                                Math.Abs(CQmdToRfaUtils.distanceToPlane(refPln.GetPlane(), refPln.GetPlane().Origin, sktCv.GeometryCurve.Evaluate(0.5, false))) < 0.001
                                )
                            {
                                try
                                {
                                    dim = m_familyDoc.FamilyCreate.NewAlignment(
                                    vW_Profile, refPln.GetReference(), sktCv.GeometryCurve.Reference);
                                }
                                catch (Exception ex)
                                {
                                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToProfileCurves_Lines NewAlignment(), exception(1): " + ex.Message);
                                }
                            }
                            else
                            {
                                // A curve with a reference id that is not on that plane gets no
                                // constraints at all; this return also skips the end-point
                                // alignments.
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure in the plane lookup or the distance test is only traced.
                            // The end-point alignments below still run.
                            StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToProfileCurves_Lines, exception(1): " + ex.Message);
                        }
                    }
                    //2.
                    addAligmentToEndPoints(vW_Profile, sktCv.GeometryCurve, rfaCv);
                }
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToProfileCurves_Lines, exception(2): " + ex.Message);
            }
        }

        /// <summary>
        /// Dispatches an arc on pointOnArc.cuveType: 2 adds a chord-to-arc height dimension, 1 adds
        /// a radial dimension, and any other value adds nothing. The cast to CRfaArc throws into
        /// the catch for curves of other types.
        /// </summary>
        public void addConstrainsToProfileCurves_Arcs(ModelCurve sktCv, CRfaCurve rfaCv, View vW_Profile, bool isCAProfile,
            bool isCircle, int profileId)
        {
            Boolean flag;
            CRfaArc rfaArc = null;
            try
            {
                rfaArc = (CRfaArc)rfaCv;
                if (rfaArc.pointOnArc.cuveType == 2)
                {
                    addDimByArcHeight(vW_Profile, sktCv, rfaArc, isCAProfile);
                }
                else if (rfaArc.pointOnArc.cuveType == 1)
                { 
                    addDimByRadiusArc(vW_Profile, sktCv, rfaArc);
                }
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToProfileCurves_Arcs, exception: " + ex.Message);
            }
        }
        #endregion

        #region//////Alien check with Blend faces for ext_opening escape hole and verify location/slope of the solid

        /// <summary>
        /// Aligns the top face of a blend to a reference plane. The plane id is obtained through
        /// the Module1 calls on sd and qmdRfaMdl and then resolved by CQmdToRfaUtils.getRefPlane.
        /// The face of the blend lying at the plane's origin with the plane's normal is looked up,
        /// and the alignment is placed in the cut view perpendicular to that plane.
        /// </summary>
        unsafe public void addConstrainsToBlendTopFace(Autodesk.Revit.DB.Blend blend, CQmodelRfa* qmdRfaMdl, CQmrSolid* sd)
        {
            ReferencePlane rfaRefPln = null;
            PlanarFace planarFaceToSketch = null;
            View qsProfileView = null;
            string Sd_RefPlaneId = null;
            Dimension dim = null;
            try
            {
                //Locatint the Sketch Plane id's of top face 
                var linkId = Module1.gqz(Module1.goc(sd), 1);
                var planeId = Module1.gnp(Module1.gri(qmdRfaMdl, linkId));

                Sd_RefPlaneId = Convert.ToString(planeId);
                rfaRefPln = CQmdToRfaUtils.getRefPlane(Sd_RefPlaneId, m_familyDoc);
                // This line already calls GetPlane on the looked-up plane, so a missing plane
                // throws here into the outer catch, before the null check below.
                planarFaceToSketch = CQmdToRfaUtils.planarFaceFromSolid(blend, rfaRefPln.GetPlane().Origin, rfaRefPln.Normal);

                //locking Top face with alignments...
                try
                {
                    if (rfaRefPln != null)
                    {
                        qsProfileView = m_rfaViews.getPerpendicularCutPlaneView(rfaRefPln);
                        dim = m_familyDoc.FamilyCreate.NewAlignment(qsProfileView, rfaRefPln.GetReference(), planarFaceToSketch.Reference);
                    }
                }
                catch (Exception ex)
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToBlendTopFace NewAlignment(), exception: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToBlendTopFace, exception: " + ex.Message);
            }
        }
        #endregion

        #region/////Note this function are also updated as the same in qmdToRFA2013 code////

        /// <summary>
        /// Aligns a point reference to every reference plane listed in the point's rfaDimensions
        /// except curveRefId. That plane belongs to the whole-curve alignment in
        /// addConstrainsToProfileCurves_Lines. The try encloses the loop, so one failing plane
        /// stops the planes after it.
        /// </summary>
        public void addAligmentToPoint(View vW_Profile, CRfaProfilePoint pointToLock, Reference endPointRef, Int32 curveRefId)
        {
            ReferencePlane refPln = null;
            Dimension dim = null;
            CRfaReference constrains = null;
            try
            {
                foreach (CRfaReference vadaftConstrain in pointToLock.rfaDimensions)
                {
                    constrains = vadaftConstrain;
                    // For example, a line on plane 5 whose start point lists planes 5 and 8 gets
                    // only the alignment to plane 8 for that point.
                    if (curveRefId != constrains.referenceId)
                    {
                        refPln = m_rfaRefPlanes.getRefrencePlane(Convert.ToString(constrains.referenceId));
                        addAligment(vW_Profile, refPln.GetReference(), endPointRef);
                    }
                }
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addAligmentToPoint, exception: " + ex.Message);
            }
        }

        //14/11/2015 Construction project: GD_AR_377 creating error for 30 degree rectangle. enough to apply tangent for lines created on same plane
        public void addAligmentToPoint(View vW_Profile, CRfaProfilePoint pointToLock, Reference endPointRef,
             XYZ curvePlaneNormal)
        {
            ReferencePlane refPln = null;
            Dimension dim = null;
            CRfaReference constrain = null;
            try
            {
                foreach (CRfaReference constrain_loopVar in pointToLock.rfaDimensions)
                {
                    constrain = constrain_loopVar;
                    refPln = m_rfaRefPlanes.getRefrencePlane(Convert.ToString(constrain.referenceId));
                    // AngleTo returns radians, converted here to degrees. Only planes whose normal
                    // is at 90 degrees (within 0.01) to the curve's plane normal are used, that is
                    // planes standing perpendicular to the sketch. For an arc in the XY plane
                    // (normal Z), a plane with normal X gives 90 and is aligned; a plane with
                    // normal Z gives 0 and is skipped.
                    Double angle = curvePlaneNormal.AngleTo(refPln.Normal) * 180.0 / Math.PI;
                    if (Math.Abs(angle - 90.0) > 0.01)
                    {
                        continue;
                    }
                    addAligment(vW_Profile, refPln.GetReference(), endPointRef);
                }
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addAligmentToPoint, exception: " + ex.Message);
            }

        }

        /// <summary>
        /// Unfiltered variant: the point reference is aligned to every plane in rfaDimensions. As
        /// in the other overloads, an exception ends the loop and is traced.
        /// </summary>
        public void addAligmentToPoint(View vW_Profile, CRfaProfilePoint pointToLock, Reference endPointRef)
        {
            ReferencePlane refPln = null;
            Dimension dim = null;
            CRfaReference constrains = null;
            try
            {
                foreach (CRfaReference vadaftConstrain in pointToLock.rfaDimensions)
                {
                    constrains = vadaftConstrain;
                    refPln = m_rfaRefPlanes.getRefrencePlane(Convert.ToString(constrains.referenceId));
                    addAligment(vW_Profile, refPln.GetReference(), endPointRef);
                }
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addAligmentToPoint, exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds a radial dimension to a sketch arc, placed at the arc's midpoint. It labels the
        /// dimension with the parameter named by pointOnArc.variableName when that parameter
        /// exists. It returns true even when no radial type was found and nothing was created;
        /// false means an exception was caught.
        /// </summary>
        public Boolean addDimByRadiusArc(Autodesk.Revit.DB.View vW_Profile, ModelCurve modelArc, CRfaArc rfaArc)
        {
            Autodesk.Revit.DB.Reference centerPointRef = null;
            FamilyParameter startSdParam = null;
            Autodesk.Revit.DB.ModelArc circleArc = null;
            DimensionType dType = null;
            Dimension dim = null;

            try
            {
                centerPointRef = null;
                circleArc = (Autodesk.Revit.DB.ModelArc)modelArc;
                centerPointRef = circleArc.CenterPointReference;
                startSdParam = null;
                
                if (!string.IsNullOrEmpty(rfaArc.pointOnArc.variableName))
                {
                    startSdParam = m_familyDoc.FamilyManager.get_Parameter(rfaArc.pointOnArc.variableName);
                }

                dType = CElementIter.findDimensionType(m_familyDoc, DimensionStyleType.Radial);
                dim = null;
                if (dType != null)
                {
                    dim = m_familyDoc.FamilyCreate.NewRadialDimension(
                            vW_Profile, circleArc.GeometryCurve.Reference, circleArc.GeometryCurve.Evaluate(0.5, true), dType);
                }
                if (dim != null)
                {
                    if (startSdParam != null)
                    {
                        dim.FamilyLabel = startSdParam;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addDimByRadiusArc, exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Adds a radial dimension to a circle's model curve, labelled with the parameter named by
        /// the circle centre's variableName. It returns false for a null curve, a null variable
        /// name, or an exception. It returns true even when no radial dimension type exists.
        /// </summary>
        public Boolean addDimByRadius(Autodesk.Revit.DB.View vW_Profile, ModelCurve circle, CRfaCircle rfaArc)
        {
            Dimension dim;
            DimensionType dType;
            ModelArc circleArc = null;
            FamilyParameter startSdParam = null;
            dType = null;
            dim = null;
            if (circle == null)
            {
                return false;
            }
            else
            {
                circleArc = (ModelArc)circle;
                // Only null is rejected here. An empty name still reaches get_Parameter and yields
                // whatever that lookup returns.
                if (rfaArc.center.variableName != null)
                {
                    startSdParam = m_familyDoc.FamilyManager.get_Parameter(rfaArc.center.variableName);
                    try
                    {
                        dType = CElementIter.findDimensionType(m_familyDoc, DimensionStyleType.Radial);
                        dim = null;
                        if (dType != null)
                        {
                            dim = m_familyDoc.FamilyCreate.NewRadialDimension(
                                    vW_Profile, circleArc.GeometryCurve.Reference, circleArc.GeometryCurve.Evaluate(0.5, true), dType);
                        }
                        if (dim != null)
                        {
                            dim.FamilyLabel = startSdParam;
                        }
                        return true;
                    }
                    catch (Exception ex)
                    {
                        StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addDimByRadius, exception: " + ex.Message);
                        return false;
                    }
                }
                else
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addDimByRadius failed");
                    return false;
                }
            }
        }

        /// <summary>
        /// Diameter counterpart of addDimByRadius, with the same null and label rules. No dimension
        /// type is looked up; NewDiameterDimension is called without one.
        /// </summary>
        public Boolean addDimByDiameter(Autodesk.Revit.DB.View vW_Profile, ModelCurve circle, CRfaCircle rfaArc)
        {
            Dimension dim;
            ModelArc circleArc = null;
            FamilyParameter startSdParam = null;
            dim = null;
            if (circle == null)
            {
                return false;
            }
            else
            {
                circleArc = (ModelArc)circle;
                if (rfaArc.center.variableName != null)
                {
                    startSdParam = m_familyDoc.FamilyManager.get_Parameter(rfaArc.center.variableName);

                    try
                    {
                        dim = null;
                        dim = m_familyDoc.FamilyCreate.NewDiameterDimension(
                                vW_Profile, circleArc.GeometryCurve.Reference, circleArc.GeometryCurve.Evaluate(0.5, true));
                        if (dim != null)
                        {
                            dim.FamilyLabel = startSdParam;
                        }
                        return true;
                    }
                    catch (Exception ex)
                    {
                        StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addDimByDiameter, exception: " + ex.Message);
                        return false;
                    }
                }
                else
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addDimByDiameter failed");
                    return false;
                }
            }
        }

        /// <summary>
        /// Fixes an arc's height. It draws a reference chord between the arc's end points and
        /// constrains it like a profile line. If pointOnArc.variableName names an existing
        /// parameter, it dimensions chord to arc with that label, so the parameter controls the
        /// distance between chord and arc. This method has no catch of its own; exceptions reach
        /// addConstrainsToProfileCurves_Arcs.
        /// </summary>
        public Boolean addDimByArcHeight(Autodesk.Revit.DB.View vW_Profile, ModelCurve modelArc, CRfaArc rfaArc, Boolean isCAProfile)
        {
            ModelCurve virtualLine;
            ReferenceArray refArray;
            Autodesk.Revit.DB.Arc circleArc;
            Parameter para;
            CRfaLine vvLine = null;
            FamilyParameter chordSdParam;
            virtualLine = null;
            para = null;
            chordSdParam = null;
            refArray = null;
            circleArc = null;

            // The chord is built from the arc's own CRfaProfilePoint end points, so it carries
            // their reference-plane dimensions into addConstrainsToProfileCurves_Lines.
            vvLine = new CRfaLine(rfaArc.getEndPoint(0), rfaArc.getEndPoint(1));
            virtualLine = m_familyDoc.FamilyCreate.NewModelCurve(vvLine.rfaCurve,
                ((Autodesk.Revit.DB.CurveElement)modelArc).SketchPlane);

            virtualLine.ChangeToReferenceLine();

            // Guide lines found to be dimmed from the alignment plane , when first main Line is changed to Reference Line
            // so changing into Model Line
            para = virtualLine.get_Parameter(BuiltInParameter.ELEM_SKETCH_PLANE_PARAM);
            if (para != null)
            {
                para.Set(0);
            }

            // Aligns the chord's ends to their reference planes, or dimensions them on a rotatable
            // profile, which ties the arc ends in place through the shared vertices.
            addConstrainsToProfileCurves_Lines(virtualLine, vvLine, vW_Profile, isCAProfile);

            if (string.IsNullOrEmpty(rfaArc.pointOnArc.variableName))
            {
                // Without a named parameter the chord is still created and aligned, but no height
                // dimension is added; this still counts as success.
                return true;
            }

            chordSdParam = m_familyDoc.FamilyManager.get_Parameter(rfaArc.pointOnArc.variableName);
            if (chordSdParam == null)
            {
                return true;
            }
            refArray = new ReferenceArray();
            refArray.Append(((Autodesk.Revit.DB.CurveElement)virtualLine).GeometryCurve.Reference);
            refArray.Append(((Autodesk.Revit.DB.CurveElement)modelArc).GeometryCurve.Reference);
            circleArc = (Autodesk.Revit.DB.Arc)((Autodesk.Revit.DB.CurveElement)modelArc).GeometryCurve;
            // The dimension line runs from the chord midpoint to the arc midpoint, across the gap
            // between chord and arc.
            addDimRefToRef2(vW_Profile, refArray, virtualLine.GeometryCurve.Evaluate(0.5, true),
                circleArc.Evaluate(0.5, true), chordSdParam, false);
            return true;
        }

        /// <summary>
        /// Aligns both end points of a curve. Each call passes the curve's own reference id, so
        /// neither end is aligned to the plane that the whole curve is aligned to. The method
        /// always returns true; failures are traced inside addAligmentToPoint.
        /// </summary>
        public Boolean addAligmentToEndPoints(View vW_Profile, Autodesk.Revit.DB.Curve cuve, CRfaCurve rfaCurve)
        {
            addAligmentToPoint(vW_Profile, rfaCurve.getEndPoint(0), cuve.GetEndPointReference(0), rfaCurve.getReferenceId());
            addAligmentToPoint(vW_Profile, rfaCurve.getEndPoint(1), cuve.GetEndPointReference(1), rfaCurve.getReferenceId());
            return true;
        }

        /// <summary>
        /// Aligns a given planar face to the reference plane whose id is the sketch's qmdSktPlnId.
        /// The alignment is placed in the cut view perpendicular to that plane. A missing plane
        /// leaves the face unaligned without any trace.
        /// </summary>
        public void addConstrainsToFace(CRfaSketch rfaSketch, PlanarFace topFace)
        {
            ReferencePlane rfaRefPln = null;
            View qsProfileView = null;
            string sktPlaneRefId = null;
            Dimension dim = null;
            try
            {
                sktPlaneRefId = Convert.ToString(rfaSketch.qmdSktPlnId);
                rfaRefPln = CQmdToRfaUtils.getRefPlane(sktPlaneRefId, m_familyDoc);

                //locking the face with alignment to the sketch plane
                try
                {
                    if (rfaRefPln != null)
                    {
                        qsProfileView = m_rfaViews.getPerpendicularCutPlaneView(rfaRefPln);
                        dim = m_familyDoc.FamilyCreate.NewAlignment(qsProfileView, rfaRefPln.GetReference(), topFace.Reference);
                    }
                }
                catch (Exception ex)
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToFace, exception: NewAlignment()" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addConstrainsToFace, exception: " + ex.Message);
            }
        }

        #endregion

        #region/////////Locking of vertices and angular dimensions///////////////
        /// <summary>
        /// Joins each bound curve to its recorded neighbours. At each end that has a neighbour, a
        /// dimension is placed between that end-point reference and the matching end of the
        /// neighbour curve, chosen by neighbourP0Index or neighbourP1Index. It needs the neighbour
        /// fields set by setRfaCurveNeighbours and runs once per sketch, after the curve
        /// constraints.
        /// </summary>
        public Boolean lockVertices(Autodesk.Revit.DB.View vW_Profile, ref CRfaSketch rfaSketch)
        {
            try
            {
                //2010: 1. added 0.01 point from start point.
                //2010: got following error, if used 0.1:
                //The reference provided for the Dimension element is invalid. Dimension elements can only be created against curves,
                //or edges, or non-reference planar faces, or reference points.
                CRfaCurve rfaCurve = null;
                ReferenceArray rfaArray = null;
                XYZ vStart;
                XYZ vThree;
                Autodesk.Revit.DB.Reference refr0, refr1;
                foreach (List<CRfaCurve> cyclicCurve in rfaSketch.curveLstList)
                {
                    foreach (CRfaCurve rfaCurrentCurve in cyclicCurve)
                    {
                        // Unbound curves such as full circles have no end points to join and are
                        // skipped.
                        if (rfaCurrentCurve.rfaCurve.IsBound != true)
                            continue;

                        //1.
                        if (rfaCurrentCurve.neighbourP0 != null)
                        {
                            //1.1.
                            ModelCurve sktCurve0 = CQmdToRfaUtils.getRfaSketchCurve(
                                    m_familyDoc, rfaCurrentCurve, rfaSketch.profile);
                            ModelCurve nighCurve = CQmdToRfaUtils.getRfaSketchCurve(
                                    m_familyDoc, rfaCurrentCurve.neighbourP0, rfaSketch.profile);

                            //1.2
                            Autodesk.Revit.DB.Reference refToLock = null;
                            Autodesk.Revit.DB.Reference refLocking = null;
                            XYZ vStartA;
                            XYZ vEndAfterT;

                            refToLock = sktCurve0.GeometryCurve.GetEndPointReference(0);
                            refLocking = nighCurve.GeometryCurve.GetEndPointReference(rfaCurrentCurve.neighbourP0Index);
                            vStartA = sktCurve0.GeometryCurve.GetEndPoint(0);
                            // The 0.01 step along the sketch plane's X direction only gives the
                            // dimension line a direction. When 0.01 is below ft(0.8),
                            // addDimRefToRef2 stretches the line to ft(0.8) along that same X
                            // direction.
                            vEndAfterT = vStartA.Add(vW_Profile.SketchPlane.GetPlane().XVec.Multiply(0.01));
                            rfaArray = new ReferenceArray();
                            rfaArray.Append(refToLock);
                            rfaArray.Append(refLocking);
                            // Unlocked and unlabelled. The dimension only connects the two
                            // coincident end points.
                            addDimRefToRef2(vW_Profile, rfaArray, vStartA, vEndAfterT, false);
                        }
                        //
                        if (rfaCurrentCurve.neighbourP1 != null)
                        {
                            //1.1.
                            ModelCurve sktCurve1 = CQmdToRfaUtils.getRfaSketchCurve(
                                    m_familyDoc, rfaCurrentCurve, rfaSketch.profile);
                            ModelCurve nighCurve = CQmdToRfaUtils.getRfaSketchCurve(
                                    m_familyDoc, rfaCurrentCurve.neighbourP1, rfaSketch.profile);

                            //1.2
                            Autodesk.Revit.DB.Reference refToLock = null;
                            Autodesk.Revit.DB.Reference refLocking = null;
                            XYZ vEnd;
                            XYZ vTwoAfterT;

                            refToLock = sktCurve1.GeometryCurve.GetEndPointReference(1);
                            refLocking = nighCurve.GeometryCurve.GetEndPointReference(rfaCurrentCurve.neighbourP1Index);
                            vEnd = sktCurve1.GeometryCurve.GetEndPoint(1);
                            // Same construction as for the start point, now for the curve's end
                            // point and neighbourP1.
                            vTwoAfterT = vEnd.Add(vW_Profile.SketchPlane.GetPlane().XVec.Multiply(0.01));
                            rfaArray = new ReferenceArray();
                            rfaArray.Append(refToLock);
                            rfaArray.Append(refLocking);
                            addDimRefToRef2(vW_Profile, rfaArray, vEnd, vTwoAfterT, false);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::lockVertices, exception: " + ex.Message);
                return false;
            }
        }

        //***************************************
        //
        // Place an angular dimension line between two lines
        //
        // Param :
        //  vw_Profile : the View where to add the dimension
        //  modelLine0 : line to add angular dimension
        //  modelLine1 : line to add angular dimension
        //  isLock  : check to lock the dimension
        //
        // Return : is everything OK or not?
        //
        //***************************************
        public Boolean addNewAngularDimension(Autodesk.Revit.DB.View vW_Profile,
            ModelLine modelLine0, ModelLine modelLine1, Boolean isLock)
        {
            // Null inputs are traced and give false before any Revit call is made.
            if (vW_Profile == null)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input view is null");
                return false;
            }
            else if (modelLine0 == null)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input modelCurve0 is null");
                return false;
            }
            else if (modelLine1 == null)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input modelCurve1 is null");
                return false;
            }
            else
            {
                Autodesk.Revit.DB.Line refLn0 = null, refLn1 = null;
                refLn0 = (Autodesk.Revit.DB.Line)modelLine0.GeometryCurve;
                refLn1 = (Autodesk.Revit.DB.Line)modelLine1.GeometryCurve;
                // An angular dimension needs non-parallel lines. Same and opposite directions
                // within 1e-6 are both rejected with false.
                if (refLn0.Direction.IsAlmostEqualTo(refLn1.Direction, 0.000001) ||
                    refLn0.Direction.IsAlmostEqualTo(refLn1.Direction.Negate(), 0.000001))
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input modelcurve's are parallel to each other");
                    return false;
                }

                try
                {
                    Autodesk.Revit.DB.Arc refArc = null;
                    XYZ cenPoint = null, arcLn0Point = null, arcLn1Point = null;
                    XYZ refLn0pnt0 = null, refLn0pnt1 = null, refLn1pnt0 = null, refLn1pnt1 = null;

                    refLn0pnt0 = modelLine0.GeometryCurve.GetEndPoint(0);
                    refLn0pnt1 = modelLine0.GeometryCurve.GetEndPoint(1);
                    refLn1pnt0 = modelLine1.GeometryCurve.GetEndPoint(0);
                    refLn1pnt1 = modelLine1.GeometryCurve.GetEndPoint(1);

                    // The lines must meet start-to-start or end-to-end within 1e-5. In any other
                    // arrangement the points below stay null, Arc.Create throws, and the catch
                    // returns false.
                    if(refLn0pnt0.DistanceTo(refLn1pnt0) < 0.00001 )
                    {
                        cenPoint = refLn0pnt1;
                        arcLn0Point = refLn0pnt0.Add(
                            refLn1pnt1.Subtract(refLn1pnt0).Normalize().Multiply(modelLine0.GeometryCurve.Length * 0.5));
                        arcLn1Point = refLn0pnt0.Add(cenPoint.Add(arcLn0Point).Multiply(0.5).Subtract(refLn1pnt0)
                        .Normalize().Multiply(modelLine0.GeometryCurve.Length * 0.5));
                    }
                    else if(refLn0pnt1.DistanceTo(refLn1pnt1) < 0.00001)
                    {
                        cenPoint = refLn0pnt0;
                        arcLn0Point = refLn0pnt1.Add(refLn1pnt0.Subtract(refLn1pnt1).Normalize().Multiply(modelLine0.GeometryCurve.Length * 0.5));
                        arcLn1Point = refLn0pnt1.Add(cenPoint.Add(arcLn0Point).Multiply(0.5).Subtract(refLn1pnt1)
                        .Normalize().Multiply(modelLine0.GeometryCurve.Length * 0.5));
                    }


                    // The arc only fixes where the dimension line is drawn and which angle between
                    // the lines is measured; it creates no model geometry.
                    refArc = Autodesk.Revit.DB.Arc.Create(cenPoint, arcLn0Point, arcLn1Point);

                    Dimension dim = null;
                    dim = m_familyDoc.FamilyCreate.NewAngularDimension(vW_Profile, refArc, modelLine0.GeometryCurve.Reference, modelLine1.GeometryCurve.Reference);
                    // The lock state follows isLock; addConstrainsToPolygonProfile2 passes true to
                    // freeze the angles between its reference lines.
                    dim.IsLocked = isLock;

                    return true;
                }
                catch (Exception ex)
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addAligmentToPoint, exception: " + ex.Message);
                    return false;
                }
            }
        }

        //***************************************
        //
        // Place an angular dimension line between Reference Planes, ant a line
        //
        // Param :
        //  vw_Profile : the View where to add the dimension
        //  refPln0 : Reference Plane to add angular dimension
        //  modelLine : a CurveElement to add angular dimension. Can be a Model or a reference Line
        //  isLock  : check to lock the dimension
        //
        // Return : is everything OK or not?
        //
        //***************************************
        public Boolean addNewAngularDimension(Autodesk.Revit.DB.View vW_Profile,
            ReferencePlane refPln0, ModelLine modelLine, Boolean isLock)
        {
            // Angular dimension between a reference plane and a line that touches it at one end.
            // Null inputs are traced and give false. The arc for the dimension line is built from
            // the line and its projection onto the plane, as in the line-to-line overload.
            if (vW_Profile == null)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input view is null");
                return false;
            }
            else if (refPln0 == null)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input Reference Plane is null");
                return false;
            }
            else if (modelLine == null)
            {
                StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input modelCurve1 is null");
                return false;
            }
            else
            {
                Autodesk.Revit.DB.Line refLn = null;
                refLn = (Autodesk.Revit.DB.Line)modelLine.GeometryCurve;
                // Only directions equal or opposite to the plane's own X or Y axis are rejected,
                // within 1e-6. Other directions lying in the plane are not caught by this test.
                if (refPln0.GetPlane().XVec.IsAlmostEqualTo(refLn.Direction, 0.000001) ||
                    refPln0.GetPlane().YVec.IsAlmostEqualTo(refLn.Direction, 0.000001) ||
                    refPln0.GetPlane().XVec.IsAlmostEqualTo(refLn.Direction.Negate(), 0.000001) ||
                    refPln0.GetPlane().YVec.IsAlmostEqualTo(refLn.Direction.Negate(), 0.000001))
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension: input modelcurve and refplane  parallel to each other");
                    return false;
                }

                try
                {
                    Autodesk.Revit.DB.Arc refArc = null;
                    XYZ pnt0 = null, pnt1 = null, cenPoint = null, arcLnPoint0 = null, arcLnPoint1 = null;
                    pnt0 = modelLine.GeometryCurve.GetEndPoint(0);
                    pnt1 = modelLine.GeometryCurve.GetEndPoint(1);
                    XYZ rfpnt0 = null, rfpnt1 = null;
                    // Projections of both end points onto the plane come from
                    // CQmdToRfaUtils.projectToPlane. An end point equal to its projection lies on
                    // the plane.
                    rfpnt0 = CQmdToRfaUtils.projectToPlane(refPln0.GetPlane(), pnt0);
                    rfpnt1 = CQmdToRfaUtils.projectToPlane(refPln0.GetPlane(), pnt1);

                    // When the start point is on the plane, the arc runs from the line's far end
                    // to a point half the line length from the start along the projected line. Its
                    // third point lies between them. For example, pnt0 = (0,0,0) on plane z = 0
                    // with pnt1 = (1,0,1) gives projected direction X.
                    if (pnt0.DistanceTo(rfpnt0) < 0.00001)
                    {
                        cenPoint = pnt1;
                        arcLnPoint0 = pnt0.Add(
                            rfpnt1.Subtract(rfpnt0).Normalize().Multiply(modelLine.GeometryCurve.Length * 0.5));
                        arcLnPoint1 = pnt0.Add(cenPoint.Add(arcLnPoint0).Multiply(0.5).Subtract(rfpnt0)
                        .Normalize().Multiply(modelLine.GeometryCurve.Length * 0.5));
                    }
                    else if (pnt1.DistanceTo(rfpnt1) < 0.00001)
                    {
                        // When only the end point lies on the plane, the roles swap and pnt1
                        // becomes the vertex. If neither end lies on the plane the points stay
                        // null, Arc.Create throws, and the catch returns false.
                        cenPoint = pnt0;
                        arcLnPoint0 = pnt1.Add(rfpnt0.Subtract(rfpnt1).Normalize().Multiply(modelLine.GeometryCurve.Length * 0.5));
                        arcLnPoint1 = pnt1.Add(cenPoint.Add(arcLnPoint0).Multiply(0.5).Subtract(rfpnt1)
                        .Normalize().Multiply(modelLine.GeometryCurve.Length * 0.5));
                    }


                    refArc = Autodesk.Revit.DB.Arc.Create(cenPoint, arcLnPoint0, arcLnPoint1);

                    Dimension dim = null;
                    // Dimensions the plane's reference against the line's reference, and locks it
                    // when isLock is true.
                    dim = m_familyDoc.FamilyCreate.NewAngularDimension(vW_Profile, refArc, refPln0.GetReference(), modelLine.GeometryCurve.Reference);
                    dim.IsLocked = isLock;

                    return true;
                }
                catch (Exception ex)
                {
                    StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaConstrainsManager::addNewAngularDimension, exception: " + ex.Message);
                    return false;
                }
            }
        }
        #endregion
    }
}

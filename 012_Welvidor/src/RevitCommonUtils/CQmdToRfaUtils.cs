/*
 * Static helpers used while turning a model reached through unmanaged pointers into Revit family
 * geometry. They collect elements and reference planes from a document, convert between
 * millimetres and Revit's internal feet, project and measure points against planes, and compare
 * family parameters with incoming values. The pointer-based methods walk a tree of submodels depth
 * first, naming each node by the chain of ids from the root, and walk a linked list of submodel
 * references. The geometry methods build transforms that move a profile's origin to zero and turn
 * its normal onto Z, offset a chain of lines and arcs and rejoin it, and find model curves and
 * sketch planes for given curves. Lookups report failure by returning null, false, zero or an
 * empty value, a few after tracing an error through the application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Autodesk.Revit.DB;

using Point = Autodesk.Revit.DB.Point;

namespace Welvidor.RevitCommonUtils
{
    partial class CQmdToRfaUtils
    {
        /// <summary>
        /// Collects every element that is both of the given .NET class and in the given category,
        /// applying the class filter first, and copies them into a new list; an empty list means
        /// nothing matched.
        /// </summary>
        public static List<Element> getElements(Document document, BuiltInCategory category, Type type)
        {
            FilteredElementCollector collection = null;

            collection = new FilteredElementCollector(document);
            collection = collection.OfClass(type);
            collection = collection.OfCategory(category);

            var GotElemts = collection.ToElements();

            List<Element> elementsLst = new List<Element>();

            foreach (Element element in GotElemts)
            {
                elementsLst.Add(element);
            }

            return elementsLst;
        }


        /// <summary>
        /// The category filter matches element types as well as instances; the loop keeps only
        /// elements whose GetTypeId is a valid id and drops the rest.
        /// </summary>
        public static List<Element> getElements(Document document, BuiltInCategory category)
        {
            ElementCategoryFilter categoryFilter = null;

            categoryFilter = new ElementCategoryFilter(category);

            var collection = new FilteredElementCollector(document);
            // WherePasses narrows this collector in place, so its return value is not needed.
            collection.WherePasses(categoryFilter);

            var GotElemts = collection.ToElements();

            List<Element> elementsLst = new List<Element>();

            foreach (Element element in GotElemts)
            {
                if (element.GetTypeId() != ElementId.InvalidElementId)
                {
                    elementsLst.Add(element);
                }
            }

            return elementsLst;
        }


        /// <summary>
        /// Looks up a reference plane in a family document by exact, case-sensitive name. The first
        /// plane in collector order with that name is returned, so duplicates after it are never
        /// seen; when none matches, an error is traced and null is returned.
        /// </summary>
        public static ReferencePlane getRefPlane(string refPlnName, Document familyDoc)
        {
            ReferencePlane refPln = null;
            FilteredElementCollector refPlnCollector = null;
            FilteredElementIterator refPlnIt = null;
            Element element = null;

            refPln = null;
            refPlnCollector = new FilteredElementCollector(familyDoc);
            refPlnCollector.OfClass(typeof(ReferencePlane));
            refPlnIt = refPlnCollector.GetElementIterator();

            while (refPlnIt.MoveNext())
            {
                element = refPlnIt.Current;
                // The cast cannot fail because the collector was restricted to the ReferencePlane
                // class.
                refPln = (ReferencePlane)element;

                if (refPln.Name == refPlnName)
                    return refPln;
            }

            StaticUtils.traceError(familyDoc.Application, "CQmdToRfaUtils::getRefPlane failed");
            return null;
        }


        /// <summary>
        /// Finds a line in a family instance's symbol geometry that runs along lineDirection and
        /// has one end at instanceOrigin. The tests run on a copy moved by the instance transform,
        /// so lineDirection and instanceOrigin are in model coordinates, but the line returned is
        /// the untransformed symbol line; null comes back when there is no geometry instance or no
        /// line matches.
        /// </summary>
        public static Line getVisibleModelLine(FamilyInstance familyInstance, XYZ lineDirection, XYZ instanceOrigin)
        {
            Line line = null;
            Options geomOptions = null;
            GeometryElement geomElem = null;
            GeometryObject obj = null;
            GeometryElement extrPolygonGeoElem = null;
            GeometryObject extrPolygonObj = null;
            Line extrPolygonLineGeo = null;
            string className = null;
            List<Line> extrPolygonLinesGeo = null;
            Line extrPolygonLine = null;
            Transform lineTf = null;
            XYZ endPt0 = null;
            XYZ endPt1 = null;

            // References are computed so the geometry carries them, hidden objects are left out so
            // only visible lines can match, and geometry is taken at fine detail.
            geomOptions = new Options();
            geomOptions.ComputeReferences = true;
            geomOptions.IncludeNonVisibleObjects = false;
            geomOptions.DetailLevel = ViewDetailLevel.Fine;
            geomElem = familyInstance.get_Geometry(geomOptions);

            extrPolygonGeoElem = null;
            // Any object whose class name contains Instance is treated as a GeometryInstance and
            // its symbol geometry is taken; with several such objects, the last one wins.
            foreach (var currObj in geomElem)
            {
                obj = currObj as GeometryObject;
                className = obj.GetType().Name;

                if (className.LastIndexOf("Instance") != -1)
                {
                    GeometryInstance geomInst = obj as GeometryInstance;
                    extrPolygonGeoElem = geomInst.GetSymbolGeometry();
                }
            }

            if (extrPolygonGeoElem == null)
                return null;

            extrPolygonLinesGeo = new List<Line>();
            foreach (var currObj in extrPolygonGeoElem)
            {
                extrPolygonObj = currObj as GeometryObject;
                if (null != extrPolygonObj as Line)
                {
                    extrPolygonLinesGeo.Add((Line)extrPolygonObj);
                }
            }
            // Only Line objects are tested; arcs and other symbol geometry are skipped.
            foreach (var currObj in extrPolygonGeoElem)
            {
                extrPolygonObj = currObj as GeometryObject;
                extrPolygonLineGeo = extrPolygonObj as Line;

                if (null == extrPolygonLineGeo)
                    continue;

                // CreateTransformed returns a new line, so the symbol geometry stays as it is and
                // this moved copy serves only the tests below.
                extrPolygonLine = extrPolygonLineGeo.CreateTransformed(familyInstance.GetTransform()) as Line;
                var dir = extrPolygonLine.Direction;

                // The cross product length is zero for parallel or opposite directions, so a line
                // pointing either way along lineDirection passes. With a unit Direction the value
                // is the sine of the angle times the length of lineDirection, so the 1e-5
                // tolerance assumes lineDirection is close to unit length.
                if ((extrPolygonLine != null) && extrPolygonLine.Direction.CrossProduct(lineDirection).GetLength() < 0.00001)
                {
                    endPt0 = extrPolygonLine.GetEndPoint(0);
                    endPt1 = extrPolygonLine.GetEndPoint(1);

                    // Either endpoint may be the one within 0.0001 internal units of
                    // instanceOrigin.
                    if (instanceOrigin.DistanceTo(endPt0) < 0.0001 || instanceOrigin.DistanceTo(endPt1) < 0.0001)
                        return extrPolygonLineGeo;
                }
            }

            return null;
        }


        /// <summary>
        /// Converts a point in millimetres to Revit's internal feet by dividing each coordinate by
        /// 304.8, the millimetres in a foot; for example (304.8, 609.6, 0) becomes (1, 2, 0).
        /// </summary>
        public static XYZ ft(XYZ mmIn)
        {
            XYZ ftOut = new XYZ(mmIn.X / 304.8, mmIn.Y / 304.8, mmIn.Z / 304.8);
            return ftOut;
        }


        /// <summary>
        /// Scalar millimetre-to-feet conversion: 1000 mm gives about 3.2808 ft.
        /// </summary>
        public static double ft(double mmIn)
        {
            double ftOut = mmIn / 304.8;
            return ftOut;
        }


        /// <summary>
        /// Builds a feet point from three separate millimetre coordinates, the same result as ft on
        /// an XYZ.
        /// </summary>
        public static XYZ ftXYZ(double mmInX, double mmInY, double mmInZ)
        {
            XYZ ftOut = new XYZ(mmInX / 304.8, mmInY / 304.8, mmInZ / 304.8);
            return ftOut;
        }

        /// <summary>
        /// Inverse of ft: multiplies each coordinate by 304.8 to go from feet back to millimetres,
        /// so mm(ft(p)) returns p up to rounding.
        /// </summary>
        public static XYZ mm(XYZ ftIn)
        {
            XYZ mmOut = new XYZ(ftIn.X * 304.8, ftIn.Y * 304.8, ftIn.Z * 304.8);
            return mmOut;
        }


        /// <summary>
        /// Scalar feet-to-millimetre conversion: 2.5 ft gives 762 mm.
        /// </summary>
        public static double mm(double ftIn)
        {
            double mmOut = ftIn * 304.8;
            return mmOut;
        }

        /// <summary>
        /// Builds a millimetre point from three separate feet coordinates.
        /// </summary>
        public static XYZ mmXYZ(double ftInX, double ftInY, double ftInZ)
        {
            XYZ mmOut = new XYZ(ftInX * 304.8, ftInY * 304.8, ftInZ * 304.8);
            return mmOut;
        }


        /// <summary>
        /// Reads the offset variable name of the design plane with the given id and copies it into
        /// a managed string. Both the model pointer and the plane pointer returned by getDsgPlane
        /// must be valid, as they are dereferenced directly.
        /// </summary>
        public static unsafe string getDesignPlaneOffsetVariable(CQmodelRfa* qmdRfaMdl, int plnId)
        {
            string revitOffsetVariableName = null;

            CQmrDsgPlane* qmrPln = qmdRfaMdl->getDsgPlane(plnId);
            revitOffsetVariableName = new string(qmrPln->offsetVariableName());

            return revitOffsetVariableName;
        }


        /// <summary>
        /// Project 3d sketch geometry to the corresponding sketch plane of the Bland top profile
        /// </summary>
        /// <param name="rfaSketch"> Sketch 3d curves </param>
        /// <returns> Sketch 2d curves </returns>
        public static CRfaSketch projectToSketchPlaneBlendTopProfile(CRfaSketch rfaSketch)
        {
            Plane skPlane = null;
            List<List<CRfaCurve>> skGeometryList = null;
            List<CRfaCurve> sketchCurve_lst = null;
            List<CRfaCurve> skLine_lst = null;
            CRfaCurve sketchCurve = null;
            CRfaCurve skLine = null;
            CRfaArc sketchArc = null;
            CRfaArc skArc = null;
            CRfaCircle sktCircle = null;
            CRfaCircle skCircle = null;
            CRfaSketch project2dRfaSketch = null;

            // The target plane comes from the Revit sketch held by rfaSketch, so every loop is
            // projected onto that one plane.
            skPlane = rfaSketch.rfaSketch.SketchPlane.GetPlane();
            skGeometryList = new List<List<CRfaCurve>>();

            // Loops are processed in order and each yields one output loop, even when none of its
            // curves is kept, so loop indexes match between input and output.
            foreach (List<CRfaCurve> curveLst in rfaSketch.curveLstList)
            {
                sketchCurve_lst = curveLst;
                skLine_lst = new List<CRfaCurve>();

                foreach (CRfaCurve curveItem in sketchCurve_lst)
                {
                    sketchCurve = curveItem;

                    // Types are compared exactly, so a curve whose runtime type is a subclass of
                    // these three, or any other curve type, is dropped from its output loop.
                    if (sketchCurve.GetType() == typeof(CRfaLine))
                    {
                        skLine = new CRfaLine(projectToPlane(skPlane, sketchCurve.getEndPoint(0)), projectToPlane(skPlane, sketchCurve.getEndPoint(1)));
                        skLine_lst.Add(skLine);
                    }
                    else if (sketchCurve.GetType() == typeof(CRfaArc))
                    {
                        sketchArc = (CRfaArc)sketchCurve;
                        // The arc is rebuilt through its projected endpoints and projected
                        // pointOnArc, so its center and radius follow from those three points
                        // rather than being copied.
                        skArc = new CRfaArc(projectToPlane(skPlane, sketchArc.getEndPoint(0)), projectToPlane(skPlane, sketchArc.getEndPoint(1)), projectToPlane(skPlane, sketchArc.pointOnArc));
                        skLine_lst.Add(skArc);
                    }
                    else if (sketchCurve.GetType() == typeof(CRfaCircle))
                    {
                        sktCircle = (CRfaCircle)sketchCurve;
                        // A circle keeps its radius, isByDiameter and profileType; only its center
                        // is projected, and the sketch plane is passed as its plane.
                        skCircle = new CRfaCircle(
                            skPlane,
                            projectToPlane(skPlane, sktCircle.center),
                            sktCircle.radius,
                            sktCircle.isByDiameter,
                            sktCircle.profileType
                            );
                        skLine_lst.Add(skCircle);
                    }
                }
                skGeometryList.Add(skLine_lst);
            }

            // The new sketch shares the input's Revit sketch, loop type, rotatable flag and plane
            // id; only the curve lists are new.
            project2dRfaSketch = new CRfaSketch(rfaSketch.rfaSketch, skGeometryList, rfaSketch.curveLoopType, rfaSketch.isRotatable, rfaSketch.qmdSktPlnId);
            return project2dRfaSketch;
        }


        /// <summary>
        /// Project a 3d point to a plane
        /// </summary>
        /// <param name="plane"> sketch plane </param>
        /// <param name="p0"> 3D point </param>
        /// <returns> 2D point on the sketch plane </returns>
        public static XYZ projectToPlane(Plane plane, XYZ p0)
        {
            XYZ projectedPnt = null;
            double planeDefA = 0.0;
            double planeDefB = 0.0;
            double planeDefC = 0.0;
            double planeDefD = 0.0;
            double pntDefX = p0.X;
            double pntDefY = p0.Y;
            double pntDefZ = p0.Z;

            double uDotD = 0.0;
            double uDotU = 0.0;
            double projPntDefX = 0.0;
            double projPntDefY = 0.0;
            double projPntDefZ = 0.0;

            // The plane is written as Ax + By + Cz + D = 0, with (A, B, C) the normal and D chosen
            // so the plane origin satisfies the equation.
            planeDefA = plane.Normal.X;
            planeDefB = plane.Normal.Y;
            planeDefC = plane.Normal.Z;
            planeDefD = -(plane.Origin.X * planeDefA + plane.Origin.Y * planeDefB + plane.Origin.Z * planeDefC);

            // uDotD is the plane equation evaluated at the point and uDotU the squared normal
            // length; subtracting the normal times their ratio moves the point straight onto the
            // plane, so the normal need not be unit length. Example: normal (0, 0, 2), origin (0,
            // 0, 1), point (3, 4, 5) gives D = -2, uDotD = 8, uDotU = 4, so z becomes 5 - 2 * 8 /
            // 4 = 1 and the result is (3, 4, 1).
            uDotD = (planeDefA * pntDefX + planeDefB * pntDefY + planeDefC * pntDefZ + planeDefD);
            uDotU = (planeDefA * planeDefA + planeDefB * planeDefB + planeDefC * planeDefC);

            projPntDefX = pntDefX - (planeDefA * uDotD / uDotU);
            projPntDefY = pntDefY - (planeDefB * uDotD / uDotU);
            projPntDefZ = pntDefZ - (planeDefC * uDotD / uDotU);

            // The result is still a model-space XYZ that lies on the plane, not coordinates
            // measured within the plane.
            projectedPnt = new XYZ(projPntDefX, projPntDefY, projPntDefZ);
            return projectedPnt;
        }


        /// <summary>
        /// Project a point which is a guess for the sketch plane reference
        /// </summary>
        /// <param name="plane"> sketch plane </param>
        /// <param name="pointToProject"> A point structure with 3D point </param>
        /// <returns> A point structure with 2D point on the sketch plane </returns>
        public static CRfaProfilePoint projectToPlane(Plane plane, CRfaProfilePoint pointToProject)
        {
            CRfaProfilePoint pointProjectedToPlane = null;
            XYZ pntProject = null;

            // Only the position is projected; dimensions, curve type and variable name pass
            // unchanged into a new point object.
            pntProject = projectToPlane(plane, pointToProject.rfaPoint);
            pointProjectedToPlane = new CRfaProfilePoint(pointToProject.rfaDimensions, pntProject, pointToProject.cuveType, pointToProject.variableName);

            return pointProjectedToPlane;
        }


        /// <summary>
        /// Used to get a model defined by a model reference
        /// </summary>
        /// <param name="mainQmdRfaMdlIn"> Model containing sub model definition </param>
        /// <param name="modelId"> Model reference, for example "2_3" </param>
        /// <param name="submodelIds"> Ids of submodels containing main model id </param>
        /// <param name="qmdRfaMdlOut"> Sub model containing given attributes </param>
        public static unsafe bool getModel(CQmodelRfa* mainQmdRfaMdlIn, string modelId, List<int> submodelIds, CQmodelRfa* qmdRfaMdlOut)
        {
            int submodelId = 0;
            int submodelCnt = 0;
            string uniqueName = null;

            // A null model pointer, an empty reference or a missing id list ends the search with
            // false before anything is added to the list.
            if (mainQmdRfaMdlIn == null)
                return false;

            if (string.IsNullOrEmpty(modelId))
                return false;

            if (submodelIds == null)
                return false;

            // The list acts as the path from the root: this model's id is pushed and the joined
            // path is compared with modelId. With root id 2 and a child id 3, the child is checked
            // as "2_3".
            submodelId = mainQmdRfaMdlIn->getId();
            submodelIds.Add(submodelId);
            uniqueName = buildUniqueName(submodelIds);

            if (uniqueName.Equals(modelId))
            {
                // On a match the model is copied into the caller's output through set, and the
                // list is left holding the full matched path.
                qmdRfaMdlOut->set(mainQmdRfaMdlIn);
                return true;
            }
            else
            {
                // work on each submodel
                int subModelCnt = mainQmdRfaMdlIn->getSubmodelCnt();
                // One stack buffer is reused for every child; getSubmodel fills it before each
                // recursive call.
                CQmodelRfa submodel;

                for (int i = 0; (i < subModelCnt); i++)
                {
                    // get submodel
                    mainQmdRfaMdlIn->getSubmodel(i, &submodel);

                    var SubmodelId = submodel.getId();

                    // Each level searches its own copy of the submodel, so the output is written
                    // only with the model found.
                    if (getModel(&submodel, modelId, submodelIds, qmdRfaMdlOut) == true)
                    {
                        return true;
                    }

                    // After a child's subtree fails, the child's id is popped so the next sibling
                    // is named from this model's path; this model's own id is popped by its
                    // caller.
                    submodelCnt = submodelIds.Count - 1;
                    submodelIds.RemoveAt(submodelCnt);
                }

                // At the top level no caller pops, so after a failed search the list still holds
                // the root id.
                return false;
            }
        }


        /// <summary>
        /// Check if revit family parameter is equal to qmd attribute
        /// </summary>
        /// <param name="param"> family parameter </param>
        /// <param name="qmdParamValue"> qmd value </param>
        public static bool isEqual(Parameter param, int qmdParamValue)
        {
            // A missing parameter never matches; otherwise the stored integer is compared exactly
            // with the incoming value.
            if (param == null)
                return false;

            int param_value = param.AsInteger();

            return (param_value == qmdParamValue) ? true : false;
        }


        /// <summary>
        /// Check if revit family parameter is equal to qmd attribute
        /// </summary>
        /// <param name="param"> family parameter </param>
        /// <param name="qmdParamValue"> qmd value </param>
        public static bool isEqual(Parameter param, double qmdParamValue)
        {
            // A missing parameter never matches.
            if (param == null)
                return false;

            // Length-like parameters are stored in feet, so the incoming millimetre value goes
            // through ft before the 1e-6 comparison; for example 1000 matches a stored
            // 3.280839895. Angles are converted from degrees to radians, plain numbers are
            // compared directly, and any other parameter type gives false.
            if
            (
                param.Definition.ParameterType == Autodesk.Revit.DB.ParameterType.Length
                ||
                param.Definition.ParameterType == Autodesk.Revit.DB.ParameterType.HVACDuctSize
                ||
                param.Definition.ParameterType == Autodesk.Revit.DB.ParameterType.PipeSize
            )
            {
                if (Math.Abs(ft(qmdParamValue) - param.AsDouble()) < 0.000001)
                    return true;
            }
            else if (param.Definition.ParameterType == Autodesk.Revit.DB.ParameterType.Angle)
            {
                if (Math.Abs(qmdParamValue / 180.0 * Math.PI - param.AsDouble()) < 0.000001)
                    return true;
            }
            else if (param.Definition.ParameterType == Autodesk.Revit.DB.ParameterType.Number)
            {
                if (Math.Abs(qmdParamValue - param.AsDouble()) < 0.000001)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Walks the linked list of submodel references from getSubmodelRef along getNeighbour and
        /// returns the first entry whose id matches, or null when the list ends. The head is tested
        /// before the loop and again inside it, and getSubmodelRef must return a valid pointer
        /// because its id is read straight away.
        /// </summary>
        public static unsafe CQmrSubmodelRef* subModelReference(CQmodelRfa* qmdRfaMdl, int subModelReferenceId)
        {
            CQmrSubmodelRef* submR = qmdRfaMdl->getSubmodelRef();
            int submRid;

            if (submR->getId() == subModelReferenceId)
                return submR;
            else
            {
                while (submR != null)
                {
                    submRid = submR->getId();
                    if (submR->getId() == subModelReferenceId)
                    {
                        return submR;
                    }
                    submR = submR->getNeighbour();
                }
            }

            return null;
        }


        /// <summary>
        /// Joins the ids with underscores in list order, giving "2_3" for [2, 3] or "7" for [7]; a
        /// null or empty list gives an empty string. getModel compares these names with model
        /// references.
        /// </summary>
        public static string buildUniqueName(List<int> modelIds)
        {
            int count;
            StringBuilder sb = null;
            string uniqueName = null;

            if (modelIds == null)
                return string.Empty;

            if (modelIds.Count < 1)
                return string.Empty;

            sb = new StringBuilder();
            uniqueName = string.Empty;

            int submodelCnt = modelIds.Count;
            for (int i = 0; i < submodelCnt; i++)
            {
                int id = modelIds[i];
                sb.Append(id);
                if (i < submodelCnt - 1)
                {
                    sb.Append("_");
                }
            }

            uniqueName = sb.ToString();

            return uniqueName;
        }


        /// <summary>
        /// Signed distance from p0 to the plane through pOnPlane with this plane's normal; the
        /// plane's own origin is not used. The value is positive on the side the normal points to
        /// and is divided by the normal length, so a non-unit normal still gives a true distance.
        /// Example: normal (0, 0, 1), pOnPlane (0, 0, 5), p0 (1, 1, 8) gives D = -5 and distance 3.
        /// </summary>
        public static double distanceToPlane(Plane plane, XYZ pOnPlane, XYZ p0)
        {
            double distance = 0.0;
            double planeDefA = plane.Normal.X;
            double planeDefB = plane.Normal.Y;
            double planeDefC = plane.Normal.Z;
            double planeDefD = -(pOnPlane.X * planeDefA + pOnPlane.Y * planeDefB + pOnPlane.Z * planeDefC);

            distance = (planeDefA * p0.X + planeDefB * p0.Y + planeDefC * p0.Z + planeDefD) / Math.Sqrt(planeDefA * planeDefA + planeDefB * planeDefB + planeDefC * planeDefC);

            return distance;
        }

        /// <summary>
        /// Replaces a circle with two half arcs of the same center, normal and radius, from 0 to π
        /// and from π to 2π. Only those three values are read, so the input arc's start does not
        /// decide where the halves meet; the X direction of the new plane does. The result always
        /// holds exactly two arcs.
        /// </summary>
        public static CurveArray splitCircle(Arc arc)
        {
            Plane plane = null;
            Arc arc1 = null;
            Arc arc2 = null;
            // The circle is split in 2 arcs
            CurveArray arraycircle = null;
            arc2 = null;
            arraycircle = null;

            plane = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(arc.Normal, arc.Center);
            arc1 = Arc.Create(plane, arc.Radius, 0, Math.PI);
            arc2 = Arc.Create(plane, arc.Radius, Math.PI, 2 * Math.PI);

            arraycircle = new CurveArray();
            arraycircle.Append(arc1);
            arraycircle.Append(arc2);

            return arraycircle;
        }


        /// <summary>
        /// Get a ModelCurve out given curveArrArray and a curve which contains ModelCurve definition
        /// </summary>
        /// <param name="sktchCvArrArr"> input curve array </param>
        public static ModelCurve getRfaSketchCurve(Document m_familyDoc, CRfaCurve curve, CurveArrArray sktchCvArrArr)
        {
            // Returns the model curve referenced by the first curve in any loop that curve.isEqual
            // accepts. The search stops at that first match: if its reference gives no element, an
            // error is traced and null returned without trying later curves. If nothing matches, a
            // different error is traced.
            foreach (CurveArray crvArr in sktchCvArrArr)
            {
                foreach (Curve ifcCurve in crvArr)
                {
                    if (curve.isEqual(ifcCurve))
                    {
                        Element elem = m_familyDoc.GetElement(ifcCurve.Reference);
                        if (elem != null)
                        {
                            // The cast throws if the referenced element is not a ModelCurve.
                            return (ModelCurve)elem;
                        }
                        StaticUtils.traceError(m_familyDoc.Application, "Can't find reference plane");
                        return null;
                    }
                }
            }
            StaticUtils.traceError(m_familyDoc.Application, "CQmdToRfaUtils::getRfaSketchCurve failed");
            return null;
        }


        /// <summary>
        /// Get a ModelCurve out given curveArrArray and a curve which contains ModelCurve definition
        /// </summary>
        /// <param name="sktchCvArrArr"> input curve array </param>
        public static List<ModelCurve> getRfaSketchCurves(Document m_familyDoc, CRfaCurve curve, CurveArrArray sktchCvArrArr)
        {
            List<ModelCurve> modelCurve_lst = null;

            modelCurve_lst = new List<ModelCurve>();

            // Only a CRfaCircle can give results; for any other curve type the list stays empty.
            // For a circle, only the first curve of each loop is compared, because the break ends
            // the inner loop after it whether or not it matched; on a match, the model curves of
            // every curve in that loop are collected.
            foreach (CurveArray crvArr in sktchCvArrArr)
            {
                foreach (Curve ifcCurve in crvArr)
                {
                    if (curve.GetType() == typeof(CRfaCircle))
                    {
                        if (curve.isEqual(ifcCurve))
                        {
                            foreach (Curve crv in crvArr)
                            {
                                // Curves whose reference gives no element are skipped, so the list
                                // may hold fewer curves than the loop.
                                Element elem = m_familyDoc.GetElement(crv.Reference);
                                if (elem != null)
                                {
                                    ModelCurve modelCurve = (ModelCurve)elem;
                                    modelCurve_lst.Add(modelCurve);
                                }
                            }
                        }
                        break;
                    }
                }
            }

            return modelCurve_lst;
        }


        /// <summary>
        /// Example Circle:
        /// -------------
        /// Angle to (Plane(1,0,0), Plane(1,0,0) = 0
        /// Angle to (Plane(0,1,0), Plane(1,0,0) = 0.5π
        /// Angle to (Plane(1,0,0), Plane(0,1,0) = –0.5π
        /// Angle to (Plane(0,1,0), Plane(0,1,0) = 0
        /// </summary>
        /// <param name="plane"> Plane we align to </param>
        public static double angleToPlane(Plane plane)
        {
            // get the angle between Normal Vector(0, 0, 1) and the normal of the plane
            double angle = Math.Asin(XYZ.BasisZ.DotProduct(plane.Normal));

            // How much do we have to turn the plane to align it?
            return Math.Abs(angle - (Math.PI / 2));
        }


        /// <summary>
        /// Builds one transform that moves origin to zero, tilts profileNormal onto the Z axis,
        /// then spins about Z so the tilted pathPlaneNormal, projected onto the XY plane, points
        /// along Y. The product is applied right to left, so the translation comes first and the Z
        /// spin last. The unbound line along pathPlaneNormal is carried through the first two steps
        /// only to learn where the path normal ends up.
        /// </summary>
        public static Transform curveTransform(XYZ origin, XYZ profileNormal, XYZ pathPlaneNormal)
        {
            Transform transform = null;
            Transform trans_origin = null;
            Transform trans = null;
            Curve curve = null;
            double angle = 0.0;
            XYZ vect = null;
            Transform trans_toXY = null;
            Line line = null;
            double epsilon = 0.000000001;

            curve = Line.CreateUnbound(origin, pathPlaneNormal);
            trans_origin = null;
            trans_origin = Transform.CreateTranslation(XYZ.Zero.Subtract(origin));
            curve = curve.CreateTransformed(trans_origin);

            // The tilt axis is perpendicular to both Z and the profile normal. When the normal is
            // within 1e-9 radians of Z or -Z the cross product would be near zero, so the X axis
            // is used; for -Z this yields a half turn about X.
            angle = XYZ.BasisZ.AngleTo(profileNormal);

            if (!(1e-9 > Math.Abs(Math.PI - angle)) && !(1E-9 > Math.Abs(angle)))
            {
                vect = XYZ.BasisZ.CrossProduct(profileNormal);
            }
            else
            {
                vect = XYZ.BasisX;
            }

            vect = vect.Normalize();

            // AngleOnPlaneTo gives the counterclockwise angle about vect from the profile normal
            // to Z, so rotating by it carries the normal onto Z; a near-zero angle uses the
            // identity.
            angle = profileNormal.AngleOnPlaneTo(XYZ.BasisZ, vect);
            transform = null;
            if (epsilon > Math.Abs(angle))
            {
                transform = Transform.Identity;
            }
            else
            {
                transform = Transform.CreateRotationAtPoint(vect, angle, XYZ.Zero);
            }
            curve = curve.CreateTransformed(transform);
            line = (Line)curve;

            pathPlaneNormal = line.Direction;

            trans_toXY = null;
            // The angle from the tilted path normal to Y, measured about Z, is the spin that turns
            // it onto Y. Example: a tilted normal of (1, 0, 0) gives π/2, since a quarter turn
            // counterclockwise carries X onto Y.
            angle = pathPlaneNormal.AngleOnPlaneTo(XYZ.BasisY, XYZ.BasisZ);
            trans_toXY = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, XYZ.Zero);
            trans = null;
            if (trans_toXY != null)
            {
                trans = trans_toXY.Multiply(transform.Multiply(trans_origin));
            }
            else
            {
                trans = transform.Multiply(trans_origin);
            }

            return trans;
        }


        /// <summary>
        /// Rotate sweeping curve to align with the profile
        /// </summary>
        public static Curve curveTransform(Curve cuve, double profileAngleTpXY, XYZ origin, XYZ profileNormal, XYZ profileXaxis, XYZ pathPlaneNormal)
        {
            Transform transform = null;
            XYZ baseX = null;
            XYZ baseY = null;
            XYZ baseZ = null;

            double angle = 0.0;
            Plane mirPlane = null;
            double epsilon = 0.0000001;
            Curve curveReturn = null;

            // The curve is moved so origin is at zero and then turned about profileXaxis by
            // profileAngleTpXY; each step returns a new curve, so the caller's curve is unchanged.
            transform = Transform.CreateTranslation(XYZ.Zero.Subtract(origin));
            cuve = cuve.CreateTransformed(transform);

            transform = Transform.CreateRotationAtPoint(profileXaxis, profileAngleTpXY, XYZ.Zero);
            cuve = cuve.CreateTransformed(transform);

            baseX = XYZ.BasisX;
            baseY = XYZ.BasisY;
            baseZ = XYZ.BasisZ;

            // Case one: the path plane normal has a Z component of at least 1e-7, so the path
            // plane is not vertical. The curve is spun about Z by the angle from X to profileXaxis
            // and then mirrored.
            if (!(Math.Abs(pathPlaneNormal.Z) < epsilon))
            {
                // angle to X axis
                angle = baseX.AngleTo(profileXaxis);
                // AngleTo returns 0 to π and carries no sign. Angles near 0 or π skip the spin;
                // otherwise, when profileXaxis is more than a right angle from Y, the angle
                // becomes its complement to a full turn. Example: profileXaxis (0, -1, 0) is π/2
                // from X and π from Y, so the spin is 3π/2.
                if (angle > 0.00001 && Math.Abs(angle - Math.PI) > 0.0001)
                {
                    if (baseY.AngleTo(profileXaxis) > 0.5 * Math.PI)
                    {
                        angle = 2.0 * Math.PI - angle;
                    }

                    // rotate on Z axis
                    transform = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, XYZ.Zero);
                    cuve = cuve.CreateTransformed(transform);
                }

                // mirroring on Y axis
                mirPlane = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(XYZ.BasisX, XYZ.Zero);
                transform = Transform.CreateReflection(mirPlane);
                cuve = cuve.CreateTransformed(transform);
            }
            else if (Math.Abs(pathPlaneNormal.Z) < epsilon && profileNormal.CrossProduct(baseZ).GetLength() < epsilon)
            {
                if (pathPlaneNormal.CrossProduct(baseY).GetLength() < epsilon)
                {
                    angle = baseX.AngleTo(profileXaxis);
                    if (angle > 0.00001 && Math.Abs(angle - Math.PI) > 0.0001)
                    {
                        if (baseY.AngleTo(profileXaxis) > 0.5 * Math.PI)
                        {
                            angle = 2.0 * Math.PI - angle;
                        }

                        // rotate on Z axis
                        transform = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, XYZ.Zero);
                        cuve = cuve.CreateTransformed(transform);
                    }
                }
                else if (pathPlaneNormal.CrossProduct(baseX).GetLength() < epsilon)
                {
                    angle = baseX.AngleTo(profileXaxis);
                    if (angle > 0.00001 && Math.Abs(angle - Math.PI) > 0.0001)
                    {
                        if (baseY.AngleTo(profileXaxis) > 0.5 * Math.PI)
                        {
                            angle = 2.0 * Math.PI - angle;
                        }

                        // rotate on Z axis
                        transform = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, XYZ.Zero);
                        cuve = cuve.CreateTransformed(transform);
                    }

                    // mirroring on Y axis
                    mirPlane = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(XYZ.BasisX, XYZ.Zero);
                    transform = Transform.CreateReflection(mirPlane);
                    cuve = cuve.CreateTransformed(transform);
                }
            }
            else if (Math.Abs(pathPlaneNormal.Z) < epsilon && Math.Abs(pathPlaneNormal.Z) < epsilon)
            {
                angle = baseY.AngleTo(profileXaxis);
                if (angle > 0.00001 && Math.Abs(angle - Math.PI) > 0.0001)
                {
                    // rotate on Z axis
                    transform = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, XYZ.Zero);
                    cuve = cuve.CreateTransformed(transform);
                }
            }

            curveReturn = cuve;
            return curveReturn;
        }


        /// <summary>
        /// Offsets an open chain of lines and arcs lying in the plane with normal profileNormal,
        /// joins neighbouring pieces at their new meeting points and returns the chain reversed in
        /// a new CurveArray. Curves that are not cyclic are cast to Line and cyclic ones to Arc, so
        /// the input may hold only those two kinds.
        /// </summary>
        public static CurveArray getOffsetedCurves(CurveArray curveArrIn, XYZ profileNormal, double offset)
        {
            List<Curve> curveLstIn = null;
            int curveCnt = 0;
            Line lineIn = null;
            Arc arcIn = null;
            Line lineAlignedIn = null;
            int i = 0;
            XYZ p0 = null;
            XYZ p1 = null;
            Curve curveIn = null;
            Arc arcIn0 = null;
            Arc arcIn1 = null;
            XYZ center0 = null;
            XYZ center1 = null;
            Line lineOut0 = null;
            Line lineOut1 = null;
            IntersectionResultArray iResArrLO = null;
            IntersectionResultArray iResArrAO0 = null;
            IntersectionResultArray iResArrAO1 = null;
            XYZ intersecPnt0 = null;
            IntersectionResult iRes = null;
            IntersectionResult iRes0 = null;
            XYZ intersecPnt = null;
            XYZ dir = null;
            Curve curveOut = null;
            CurveArray curveArrOut = null;
            dir = null;
            lineIn = null;
            Line lineTemp = null;
            curveIn = null;
            lineOut0 = null;
            Line lineOut = null;
            lineAlignedIn = null;
            arcIn = null;
            arcIn0 = null;
            Arc arcOut0 = null;
            arcOut0 = null;
            arcIn1 = null;
            SetComparisonResult intRes = SetComparisonResult.Disjoint;
            double bubk0 = 0.0;
            double bubk1 = 0.0;
            SetComparisonResult intRes1 = SetComparisonResult.Disjoint;

            curveArrOut = new CurveArray();
            curveLstIn = new List<Curve>();
            foreach (Curve crv2Offset in curveArrIn)
            {
                curveIn = crv2Offset;

                Line lineTest = null;
                XYZ offsetDir = null;
                XYZ startPoint = null;
                XYZ endPoint = null;
                Arc arc = null;

                // A line moves sideways by offset along profileNormal × direction, a unit in-plane
                // vector for a unit normal; a negative offset moves it to the other side. Example:
                // normal (0, 0, 1), line along (1, 0, 0), offset 2 moves it by (0, 2, 0).
                if (!curveIn.IsCyclic)
                {
                    lineTest = (Line)curveIn;
                    offsetDir = profileNormal.CrossProduct(lineTest.Direction);

                    startPoint = curveIn.GetEndPoint(0).Add(offsetDir.Multiply(offset));
                    endPoint = curveIn.GetEndPoint(1).Add(offsetDir.Multiply(offset));

                    lineIn = Line.CreateBound(startPoint, endPoint);
                    curveLstIn.Add(lineIn);
                }
                else
                {
                    // For an arc, a short chord from its start to the point at raw parameter 0.1
                    // stands in for its direction of travel.
                    lineAlignedIn = Line.CreateBound(curveIn.GetEndPoint(0), curveIn.Evaluate(0.1, false));
                    offsetDir = profileNormal.CrossProduct(lineAlignedIn.Direction);

                    bool is_convex;
                    arc = (Arc)curveIn;

                    // Convex or concave arc curve?
                    XYZ offsetDirAtMidPt0 = lineAlignedIn.Evaluate(0.5, false).Subtract(arc.Center).Normalize();
                    if (offsetDir.AngleTo(offsetDirAtMidPt0) < (0.5 * Math.PI))
                        is_convex = true;
                    else
                        is_convex = false;

                    // Find curve start and end pnt and compute offset direction on each
                    XYZ curveStartPnt = arc.GetEndPoint(0);
                    // Normalized parameter 0.5 gives the point halfway along the arc whatever its
                    // parameter range.
                    XYZ curveMidPnt = arc.Evaluate(0.5, true);
                    XYZ curveEndPnt = arc.GetEndPoint(1);

                    XYZ vectNormStartToCenter = curveStartPnt.Subtract(arc.Center).Normalize();
                    XYZ vectNormReltMidPntToCenter = curveMidPnt.Subtract(arc.Center).Normalize();
                    XYZ vectNormReltEndPntToCenter = curveEndPnt.Subtract(arc.Center).Normalize();

                    // Compute offset direction on start and end points
                    if (!is_convex)
                    { // negate direction
                        vectNormStartToCenter = vectNormStartToCenter.Negate();
                        vectNormReltMidPntToCenter = vectNormReltMidPntToCenter.Negate();
                        vectNormReltEndPntToCenter = vectNormReltEndPntToCenter.Negate();
                    }

                    // Compute new arc points
                    XYZ startPointOut = curveStartPnt.Add(vectNormStartToCenter.Multiply(offset));
                    XYZ middlePointOut = curveMidPnt.Add(vectNormReltMidPntToCenter.Multiply(offset));
                    XYZ endPointOut = curveEndPnt.Add(vectNormReltEndPntToCenter.Multiply(offset));

                    // The three points were moved radially by offset, outward for a convex arc and
                    // toward the center otherwise, so a radius-10 arc with offset 2 is rebuilt
                    // with radius 12 or 8.
                    arc = Arc.Create(startPointOut, endPointOut, middlePointOut);
                    curveLstIn.Add(arc);
                }
            }

            // Second pass: each neighbouring pair in list order is joined where their extensions
            // meet. Pair i changes curve i + 1 before pair i + 1 reads it, so the updated start
            // carries forward; the last curve is not joined back to the first, and two arcs in a
            // row are left as they are.
            curveCnt = curveLstIn.Count;
            for (i = 0; i < curveCnt - 1; i++)
            {
                // Two lines are extended into unbound lines; when they cross, the first ends and
                // the second starts at the crossing. Parallel lines do not cross and stay
                // unjoined.
                if (!curveLstIn[i].IsCyclic && !curveLstIn[i + 1].IsCyclic)
                {
                    IntersectionResultArray iResArr = new IntersectionResultArray();
                    IntersectionResultArray result = new IntersectionResultArray();

                    lineOut0 = (Line)curveLstIn[i];
                    lineOut1 = (Line)curveLstIn[i + 1];

                    Line LineOut_0 = Line.CreateUnbound(lineOut0.GetEndPoint(0), lineOut0.Direction);
                    Line LineOut_1 = Line.CreateUnbound(lineOut1.GetEndPoint(0), lineOut1.Direction);

                    intRes = LineOut_0.Intersect(LineOut_1, out result);

                    if (SetComparisonResult.Overlap == intRes)
                    {
                        iRes = result[0];
                        intersecPnt = iRes.XYZPoint;

                        // The first line keeps its old start and the second its old end.
                        curveLstIn[i] = Line.CreateBound(curveLstIn[i].GetEndPoint(0), intersecPnt);
                        curveLstIn[i + 1] = Line.CreateBound(intersecPnt, curveLstIn[i + 1].GetEndPoint(1));
                    }
                }
                else if (!curveLstIn[i].IsCyclic && curveLstIn[i + 1].IsCyclic)
                {
                    IntersectionResultArray result = new IntersectionResultArray();

                    lineOut = (Line)curveLstIn[i];
                    Line LineUnbound = Line.CreateUnbound(lineOut.GetEndPoint(0), lineOut.Direction);
                    Arc arc = (Arc)curveLstIn[i + 1];
                    // The arc is widened to its full circle so the line can meet it beyond the
                    // arc's current ends.
                    Arc arc_1 = Arc.Create(arc.Center, arc.Radius, 0, 2 * Math.PI, arc.XDirection, arc.YDirection);

                    intRes1 = LineUnbound.Intersect(arc_1, out result);

                    if (SetComparisonResult.Overlap == intRes1)
                    {
                        iRes0 = result[0];
                        intersecPnt0 = iRes0.XYZPoint;

                        // we are in concave case, we need to extend the arc
                        if (result.Size > 1)
                        {
                            iRes = result[1];
                            XYZ intersecPnt1 = iRes.XYZPoint;

                            // With two crossings, the one with the smaller sum of distances to the
                            // line's two ends, the one nearer the segment, is kept.
                            bubk0 = lineOut.GetEndPoint(0).DistanceTo(intersecPnt0) + lineOut.GetEndPoint(1).DistanceTo(intersecPnt0);
                            bubk1 = lineOut.GetEndPoint(0).DistanceTo(intersecPnt1) + lineOut.GetEndPoint(1).DistanceTo(intersecPnt1);

                            if (bubk0 > bubk1)
                            {
                                intersecPnt0 = intersecPnt1;
                            }
                        }

                        curveLstIn[i] = Line.CreateBound(curveLstIn[i].GetEndPoint(0), intersecPnt0);
                        // The join point, the old end and the old point at normalized 0.8 all lie
                        // on the same circle, so the rebuilt arc stays on that circle and now
                        // starts at the join.
                        curveLstIn[i + 1] = Arc.Create(intersecPnt0, curveLstIn[i + 1].GetEndPoint(1), curveLstIn[i + 1].Evaluate(0.8, false));
                    }
                }
                else if (curveLstIn[i].IsCyclic && !curveLstIn[i + 1].IsCyclic)
                {
                    IntersectionResultArray result = new IntersectionResultArray();

                    Arc arc = (Arc)curveLstIn[i];
                    Arc arc_1_ = Arc.Create(arc.Center, arc.Radius, 0, 2 * Math.PI, arc.XDirection, arc.YDirection);
                    lineOut = (Line)curveLstIn[i + 1];
                    Line LineUnbound_ = Line.CreateUnbound(lineOut.GetEndPoint(0), lineOut.Direction);

                    intRes1 = arc_1_.Intersect(LineUnbound_, out result);

                    if (SetComparisonResult.Overlap == intRes1)
                    {
                        iRes0 = result[0];
                        intersecPnt0 = iRes0.XYZPoint;

                        // we are in concave case, we need to extend the arc
                        if (result.Size > 1)
                        {
                            iRes = result[1];
                            intersecPnt = iRes.XYZPoint;

                            bubk0 = lineOut.GetEndPoint(1).DistanceTo(intersecPnt0) + lineOut.GetEndPoint(0).DistanceTo(intersecPnt0);
                            bubk1 = lineOut.GetEndPoint(1).DistanceTo(intersecPnt) + lineOut.GetEndPoint(0).DistanceTo(intersecPnt);

                            if (bubk0 > bubk1)
                            {
                                intersecPnt0 = intersecPnt;
                            }
                        }

                        // Mirror of the case above: the arc now ends at the join point and is
                        // rebuilt through its old point at 0.2, again on the same circle; the line
                        // then starts there.
                        curveLstIn[i] = Arc.Create(curveLstIn[i].GetEndPoint(0), intersecPnt0, curveLstIn[i].Evaluate(0.2, false));
                        curveLstIn[i + 1] = Line.CreateBound(intersecPnt0, curveLstIn[i + 1].GetEndPoint(1));

                    }
                }
            }

            // Every curve is reversed so it runs from end 1 to end 0. With the list reversal
            // below, this reverses the direction of travel of the whole chain.
            for (i = 0; i < curveLstIn.Count; i++)
            {
                curveLstIn[i] = curveLstIn[i].CreateReversed();
            }

            // For input A then B the output is B reversed followed by A reversed.
            curveLstIn.Reverse();
            foreach (Curve crv in curveLstIn)
            {
                curveArrOut.Append(crv);
            }

            return curveArrOut;
        }
        /// <summary>
        /// Get offset parameter, which is defined with a check 
        /// </summary>
        public static int getCA_Plane_Data(Document familyDoc, string paramName)
        {
            FamilyParameter paramPntr = null;

            // The parameter is found by name and its integer read from the current family type; a
            // name that is not found gives 0, the same as a stored zero.
            paramPntr = familyDoc.FamilyManager.get_Parameter(paramName);
            if (paramPntr != null)
            {
                return Convert.ToInt32(familyDoc.FamilyManager.CurrentType.AsInteger(paramPntr));
            }

            return 0;
        }


        /// <summary>
        /// Creates a sketch plane in the family document through three points taken from the
        /// curves. With a single curve, the first three points of its tessellation are used, so it
        /// must tessellate to at least three points; otherwise the ends of the first curve and the
        /// midpoint of the second are used. The three points must not lie on one line, or no normal
        /// can be formed.
        /// </summary>
        public static SketchPlane createSketchPlane(Document familyDoc, CurveArray curveArray)
        {
            XYZ xyz0 = null;
            XYZ xyz1 = null;
            XYZ xyz2 = null;
            XYZ normal = null;
            Plane plane = null;

            if (curveArray.Size == 1)
            {
                foreach (Curve cuve in curveArray)
                {
                    var points = cuve.Tessellate();
                    xyz0 = points[0];
                    xyz1 = points[1];
                    xyz2 = points[2];
                }
            }

            foreach (Curve crv in curveArray)
            {
                if (xyz0 == null)
                {
                    xyz0 = crv.GetEndPoint(0);
                    xyz1 = crv.GetEndPoint(1);
                }
                else if (xyz2 == null)
                {
                    xyz2 = crv.Evaluate(0.5, true);
                }
                else
                {
                    break;
                }
            }

            // calculation of the normal with the 3 points
            normal = xyz1.Subtract(xyz0).CrossProduct(xyz2.Subtract(xyz0)).Normalize();
            // Create plane
            plane = Welvidor.RevitAPI.Geometry.PlaneExtension.Create(normal, xyz0);

            SketchPlane skPln = SketchPlane.Create(familyDoc, plane);
            return skPln;
        }


        /// <summary>
        /// Returns a direction inside the reference plane perpendicular to the line from its free
        /// end to its bubble end, by crossing the plane normal with that line's unit direction.
        /// Example: normal (1, 0, 0), free end (0, 0, 0), bubble end (0, 5, 0) gives (0, 0, 1).
        /// </summary>
        public static XYZ orthoToStartBubbleEnd(ReferencePlane referencePlane)
        {
            XYZ dir0 = null;
            XYZ dirortho = null;
            dir0 = referencePlane.BubbleEnd.Subtract(referencePlane.FreeEnd).Normalize();
            dirortho = referencePlane.Normal.CrossProduct(dir0);

            return dirortho;
        }
        /// <summary>
        /// Writes qmdId into the element's extensible storage under the key QmdPrimitiveId, using
        /// the element-settings schema, and saves it. The method returns true on every path that
        /// reaches its end.
        /// </summary>
        public static bool saveQmdPrimitiveIdToElement(Element element, string qmdId)
        {
            Welvidor.RevitAPI.ExtStorage.ElementSettings elementSettings = null;

            elementSettings = new Welvidor.RevitAPI.ExtStorage.ElementSettings(element, CSchemaFactory.GetSchema(CSchemaFactory.SchemaId_ElementSettings));
            elementSettings.SetValue("QmdPrimitiveId", qmdId);
            elementSettings.SaveSettings();
            return true;
        }
    }
}

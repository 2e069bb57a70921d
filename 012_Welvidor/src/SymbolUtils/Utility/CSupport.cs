/*
 * Gathers geometry and document helpers for building Revit family symbols; the class keeps no
 * state, and most methods work independently. The curve methods share one path. getScaledCurves
 * and getScaledCurveLoop pass each curve through getScaledCurve, which scales it and rejects
 * curves that come out too short. The isShape flag then decides whether a rejected curve drops
 * just itself or the whole result. Methods that create elements or remove family parameters change
 * the document and must run inside an open transaction, such as one managed by CTransaction.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Geometry;
using Welvidor.SymbolUtils.Creation;
using rUtils = Welvidor.RevitCommonUtils.StaticUtils;
using Welvidor.RevitCommonUtils;

namespace Welvidor.SymbolUtils.Utility
{
    public class CSupport
    {   
        /// <summary>
        /// Creates a sketch plane in the family document on a plane built by PlaneExtension.Create
        /// from the vector (0,0,1) and the point (0,0,0); SketchPlane.Create modifies the document,
        /// so an open transaction is required.
        /// </summary>
        public SketchPlane createSketchPlane(Document familyDocument)
        {
            SketchPlane sPlane = null;
            Autodesk.Revit.ApplicationServices.Application app = null;
            Autodesk.Revit.DB.Plane syPlane = null;
            Autodesk.Revit.Creation.FamilyItemFactory familyFactory = null;

            familyFactory = familyDocument.FamilyCreate;
            sPlane = null;
            app = familyDocument.Application;
            syPlane = PlaneExtension.Create(new XYZ(0, 0, 1), new XYZ(0, 0, 0));

            sPlane = SketchPlane.Create(familyDocument, syPlane);
            return sPlane;
        }

        /// <summary>
        /// Reads the "SketchPlaneIDs" value of the current family type, expected as two parts
        /// separated by ';': an integer element id, then a string passed to Document.GetElement,
        /// which looks elements up by unique id. Both "SketchPlaneIDs" and "SketchPlaneIDsNote" are
        /// removed as soon as the value is read, even if the lookup later fails. A second call
        /// therefore returns null, and the removal needs an open transaction.
        /// </summary>
        public Autodesk.Revit.DB.Element getHostedElement(Document _familyDoc)
        {
            string hostPlaneID = null;
            string hostedSketchPlaneID = null;
            FamilyParameter hostSketchPlaneIDParam = null, hostSketchPlaneIDNoteParam = null;
            Element hostSPlaneEl = null;
            char[] splitter = null;
            string parVal = null;
            string[] words = null;
            Element hostedEl = null;

            hostPlaneID = "";
            hostedSketchPlaneID = "";
            hostSketchPlaneIDParam = _familyDoc.FamilyManager.get_Parameter("SketchPlaneIDs");
            hostSketchPlaneIDNoteParam = _familyDoc.FamilyManager.get_Parameter("SketchPlaneIDsNote");

            if (hostSketchPlaneIDParam != null && hostSketchPlaneIDNoteParam != null)
            {
                parVal = _familyDoc.FamilyManager.CurrentType.AsString(hostSketchPlaneIDParam);
                splitter = new char[1];
                splitter[0] = ';';
                // A value with no ';' leaves words with one entry, and reading words[1] then
                // throws IndexOutOfRangeException.
                words = parVal.Split(splitter);
                hostPlaneID = words[0];
                hostedSketchPlaneID = words[1];

                _familyDoc.FamilyManager.RemoveParameter(hostSketchPlaneIDParam);
                _familyDoc.FamilyManager.RemoveParameter(hostSketchPlaneIDNoteParam);
            }

            // When either parameter is missing, hostPlaneID stays "", and there is nothing to look up.
            if (string.IsNullOrEmpty(hostPlaneID))
            {
                return null;
            }
            // Throws FormatException when the first part is not an integer.
            int hostSPID = Convert.ToInt32(hostPlaneID);
            hostSPlaneEl = _familyDoc.GetElement(hostedSketchPlaneID);
            if (hostSPlaneEl != null)
            {
                //  子要素の確認
                if (hostSPlaneEl.Id.IntegerValue == hostSPID && hostSPlaneEl.GetType() == typeof(SketchPlane))
                {
                    hostedEl = hostSPlaneEl;
                }
                else
                {
                    hostedEl = null;
                }
            }

            return hostedEl;
        }

        /// <summary>
        /// Returns the element whose unique id is stored as text in the named family parameter of
        /// the current type. It returns null when the parameter is absent, its value is null, empty
        /// or whitespace, or no element matches. An ArgumentNullException from the lookup is logged
        /// through rUtils.traceError and also yields null.
        /// </summary>
        public static Element getElement(Document document, string parameterName)
        {
            Element element = null;
            string forID = null;
            BuiltInParameter bip = BuiltInParameter.INVALID;
            Element keepingEle = null;
            FamilyParameter lFamilyParameter = null;

            lFamilyParameter = document.FamilyManager.get_Parameter(parameterName);

            if (lFamilyParameter != null)
            {
                forID = document.FamilyManager.CurrentType.AsString(lFamilyParameter);

                if (!string.IsNullOrWhiteSpace(forID))
                {
                    Autodesk.Revit.Exceptions.ArgumentNullException argNullExp = null;
                    keepingEle = null;
                    try
                    {
                        keepingEle = document.GetElement(forID);
                        return keepingEle;
                    }
                    catch (Autodesk.Revit.Exceptions.ArgumentNullException argNullEx)
                    {
                        argNullExp = argNullEx;
                        rUtils.traceError(document.Application, "CLabelSettings::readLabelSettings, exception: " + argNullExp.Message);
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new array of scaled copies in input order. When isShape is false, any curve
        /// that getScaledCurve rejects is skipped. When isShape is true, one rejected curve makes
        /// the whole call return null, so a shape is never returned with gaps.
        /// </summary>
        public Autodesk.Revit.DB.CurveArray getScaledCurves(Autodesk.Revit.DB.CurveArray curveArr, double scalefactor, bool isAirArrow, bool isShape)
        {
            Autodesk.Revit.DB.CurveArray curveArray = null;
            IEnumerator enumerator = null;
            Autodesk.Revit.DB.Curve curve = null;

            curveArray = new CurveArray();
            enumerator = null;
            curve = null;

            enumerator = curveArr.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    curve = (Autodesk.Revit.DB.Curve)enumerator.Current;

                    string err = "";
                    curve = this.getScaledCurve(curve, scalefactor, isAirArrow, isShape, ref err);    

                    if (curve != null)
                    {
                        curveArray.Append(curve);
                        continue;
                    }
                    if (isShape)
                    {
                        curveArray.Clear();
                        return null;
                    }
                }
            }
            finally
            {
                // Releases the enumerator even when a cast or getScaledCurve throws; the exception
                // still reaches the caller.
                IDisposable disposable = enumerator as IDisposable;

                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            return curveArray;
        }

        /// <summary>
        /// Works like getScaledCurves but appends into a CurveLoop, which needs each curve to start
        /// where the previous one ends. Any exception while building the loop, such as a
        /// non-contiguous curve, is caught, its message is stored in error, and null is returned.
        /// error is cleared on entry, so a non-empty value afterwards comes from this call.
        /// </summary>
        public Autodesk.Revit.DB.CurveLoop getScaledCurveLoop(Autodesk.Revit.DB.CurveArray curveArr, double scalefactor, bool isAirArrow, bool isShape, ref string error)
        {
            CurveLoop curLoop = null;
            IEnumerator enumerator = null;
            Autodesk.Revit.DB.Curve curve = null;
            Exception ex = null;

            curLoop = new CurveLoop();
            error = "";
            try
            {
                enumerator = curveArr.GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        curve = (Autodesk.Revit.DB.Curve)enumerator.Current;
                        curve = this.getScaledCurve(curve, scalefactor, isAirArrow, isShape, ref error);

                        if (curve != null)
                        {
                            curLoop.Append(curve);
                            continue;
                        }

                        if (isShape)
                        {
                            curLoop = new CurveLoop();
                            return null;
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;

                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                return curLoop;
            }
            catch (Exception exp)
            {
                ex = exp;
                error = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Scales the curve by scalefactor about the origin. When isAirArrow is true, the
        /// transform's origin is set to (2,0,0), so the scaled curve also shifts 2 feet along X.
        /// For example, with factor 2 the point (1,1,0) maps to (2,2,0), or to (4,2,0) with
        /// isAirArrow.
        /// </summary>
        public Autodesk.Revit.DB.Curve getScaledCurve(Autodesk.Revit.DB.Curve curve, double scalefactor, bool isAirArrow, bool isShape, ref string error)
        {
            Autodesk.Revit.DB.Transform transform = null;
            Exception ex = null;
            XYZ transformOrigin = null;

            if (string.IsNullOrEmpty(error))
            {
                error = "";
            }

            transform = null;

            transform = Autodesk.Revit.DB.Transform.Identity;
            transform = transform.ScaleBasis(scalefactor);

            if (isAirArrow)
            {
                // ベクトルの起点を離す
                transformOrigin = new XYZ(2, 0, 0);
                transform.Origin = transformOrigin;
            }

            curve = curve.CreateTransformed(transform);
            double length = curve.ApproximateLength;

            // The limit is mmTofeet(0.25) = 0.25 × 0.00328083989501312 ≈ 0.00082 feet; a curve at
            // or below that length returns null.
            if (length > CUnit.mmTofeet(0.25))
            {
                try
                {
                    return curve;
                }
                catch (Exception exp)
                {
                    ex = exp;
                    error = ex.Message;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the single intersection point of two lines. It returns null when Line.Intersect
        /// reports anything other than Overlap, or when the result array is missing or does not
        /// hold exactly one entry. Since the size is checked first, the loop's last item is that
        /// single entry.
        /// </summary>
        public XYZ GetIntersection(Line line1, Line line2)
        {
            IEnumerator enumerator = null;
            IntersectionResultArray iResultArr = null;
            XYZ iPoint = null;
            IntersectionResult iResult = null;

            enumerator = null;
            iResultArr = null;
            iPoint = null;
            iResult = null;
            SetComparisonResult setCompResult = line1.Intersect(line2, out iResultArr);
            if (setCompResult != SetComparisonResult.Overlap)
            {
                return null;
            }

            if (iResultArr == null || (int)iResultArr.Size != 1)
            {
                return null;
            }

            iResult = null;
            enumerator = iResultArr.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    IntersectionResult item = (IntersectionResult)enumerator.Current;
                    iResult = item;
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;

                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            iPoint = iResult.XYZPoint;
            return iPoint;
        }

        /// <summary>
        /// The curves that start or end at the start point of the line.
        /// </summary>
        public static List<Autodesk.Revit.DB.Curve> curvesOnPoints(List<Autodesk.Revit.DB.Curve> curves, Line line)
        {
            List<Autodesk.Revit.DB.Curve> result = new List<Autodesk.Revit.DB.Curve>();
            XYZ point = line.GetEndPoint(0);
            foreach (Autodesk.Revit.DB.Curve curve in curves)
            {
                // Uses IsAlmostEqualTo's default tolerance, and each curve is added at most once,
                // in input order.
                if (curve.GetEndPoint(0).IsAlmostEqualTo(point) || curve.GetEndPoint(1).IsAlmostEqualTo(point))
                {
                    result.Add(curve);
                }
            }
            return result;
        }

        /// <summary>
        /// Counts the points as collinear when every consecutive triple passes: the angle in
        /// degrees between pt1 − pt2 and pt3 − pt1 must be within 0.1 of 0 or of 180. For (0,0,0),
        /// (1,0,0), (2,0,0) the vectors are (−1,0,0) and (2,0,0), the angle is 180, and the result
        /// is true. Fewer than three points return true.
        /// </summary>
        public static bool isInLine(List<XYZ> points)
        {
            XYZ pt1 = null, pt2 = null, pt3 = null;
            if (points.Count < 3)
            {
                return true;
            }
            for (int count = 0; count < points.Count - 2; ++count)
            {
                pt1 = points[count];
                pt2 = points[count + 1];
                pt3 = points[count + 2];
                double angle = (pt1.Subtract(pt2).AngleTo(pt3.Subtract(pt1)) * 180.0/Math.PI);
                if (angle > 0.1 && Math.Abs(180 - angle) > 0.1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a new box enclosing bBox's Min and Max, when bBox is given, and every
        /// tessellated point of the curves. When bBox is null, the first point seeds the bounds. If
        /// bBox is null and no curve yields a point, the box is Min = Max = (0,0,0).
        /// </summary>
        public static BoundingBoxXYZ boundingBoxByFacesAndCurves(BoundingBoxXYZ bBox, List<Autodesk.Revit.DB.Curve> curves)
        {
            IList<XYZ> tessPoints = null;
            double maxX = 0, minX = 0, maxY = 0, minY = 0, maxZ = 0, minZ = 0;
            XYZ point = null;
            BoundingBoxXYZ boundingBox = new BoundingBoxXYZ();
            bool isInitial = false;
            if (bBox != null && !isInitial)
            {
                maxX = bBox.Max.X;
                minX = bBox.Min.X;
                maxY = bBox.Max.Y;
                minY = bBox.Min.Y;
                maxZ = bBox.Max.Z;
                minZ = bBox.Min.Z;
                isInitial = true;
            }
            foreach (Autodesk.Revit.DB.Curve curve in curves)
            {
                tessPoints = curve.Tessellate();
                for (int i = 0; i < tessPoints.Count; i ++)
                {
                    point = tessPoints[i];
                    if (!isInitial)
                    {
                        maxX = point.X;
                        minX = point.X;
                        maxY = point.Y;
                        minY = point.Y;
                        maxZ = point.Z;
                        minZ = point.Z;
                        isInitial = true;
                    }
                    if (point.X >= maxX) maxX = point.X;
                    if (point.X < minX) minX = point.X;
                    if (point.Y >= maxY) maxY = point.Y;
                    if (point.Y < minY) minY = point.Y;
                    if (point.Z >= maxZ) maxZ = point.Z;
                    if (point.Z < minZ) minZ = point.Z;
                }
            }
            boundingBox.Min = new XYZ(minX, minY, minZ);
            boundingBox.Max = new XYZ(maxX, maxY, maxZ);
            return boundingBox;
        }

        /// <summary>
        /// Loads the family document loadedDoc into destDoc with AutomaticFamilyLoadOptions and
        /// returns the loaded Family. If loading throws, the error is logged through
        /// rUtils.traceError and null is returned. The finally block still closes loadedDoc without
        /// saving and clears the caller's reference, which is why it is passed by ref.
        /// </summary>
        public static Family loadFamily(ref Document loadedDoc, Document destDoc)
        {
            Family loadedFamily = null;
            AutomaticFamilyLoadOptions automaticFamilyLoadOption = null;
            loadedFamily = null;
            try
            {
                automaticFamilyLoadOption = new AutomaticFamilyLoadOptions();
                loadedFamily = loadedDoc.LoadFamily(destDoc, automaticFamilyLoadOption);
                IDisposable disposable = automaticFamilyLoadOption as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            catch (Exception exp)
            {
                Exception ex = exp;
                rUtils.traceError(destDoc.Application, "CFamilyBuilder/Load doc\n" + ex.ToString());
                return null;
            }
            finally
            {
                loadedDoc.Close(false);
                loadedDoc = null;
            }
            return loadedFamily;
        }

        /// <summary>
        /// Returns an origin at least ShortCurveTolerance from (0,0,0) unchanged. A closer one
        /// moves to 2 × ShortCurveTolerance from zero along its own direction, staying on the same
        /// side. A point almost equal to zero uses the unnormalized (−1,−1,0), giving (−2t,−2t,0)
        /// for tolerance t, which lies 2√2·t from zero.
        /// </summary>
        public static XYZ calculateOriginByAdd(XYZ givenOrigin, Autodesk.Revit.ApplicationServices.Application app)
        {
            XYZ normV = null, newPt = null;

            if (givenOrigin.Subtract(XYZ.Zero).GetLength() < app.ShortCurveTolerance)
            {
                normV = null;
                if (givenOrigin.IsAlmostEqualTo(XYZ.Zero))
                {
                    normV = new XYZ(-1, -1, 0);
                }
                else
                {
                    normV = givenOrigin.Subtract(XYZ.Zero).Normalize();
                }

                newPt = XYZ.Zero.Add(normV.Multiply(app.ShortCurveTolerance * 2));
                return newPt;
            }
            return givenOrigin;
        }

        /// <summary>
        /// Same test as calculateOriginByAdd, but the near-zero point moves to the opposite side: a
        /// point along (1,0,0) ends at (−2t,0,0), and a point almost equal to zero ends at
        /// (2t,2t,0) for tolerance t.
        /// </summary>
        public static XYZ calculateOriginBySubtract(XYZ givenOrigin, Autodesk.Revit.ApplicationServices.Application app)
        {
            XYZ normV = null, newPt = null;

            if (givenOrigin.Subtract(XYZ.Zero).GetLength() < app.ShortCurveTolerance)
            {
                normV = null;
                if (givenOrigin.IsAlmostEqualTo(XYZ.Zero))
                {
                    normV = new XYZ(-1, -1, 0);
                }
                else
                {
                    normV = givenOrigin.Subtract(XYZ.Zero).Normalize();
                }

                newPt = XYZ.Zero.Subtract(normV.Multiply(app.ShortCurveTolerance * 2));
                return newPt;
            }
            return givenOrigin;
        }

    }
}

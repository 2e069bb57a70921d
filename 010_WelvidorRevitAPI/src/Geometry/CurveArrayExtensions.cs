using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
   public static class CurveArrayExtensions
   {
      /// <summary>
      ///Check if this curve collection is intersecting with given curve
      /// </summary>
      /// <param name="curveArray">This curves collection</param>
      /// <param name="curve">Given curve</param>
      /// <returns>True - if intersects</returns>
      public static bool IsIntersecting(this CurveArray curveArray, LocationCurve curve) {
         if (curveArray == null) {
            throw new ArgumentNullException("curveArray");
         }

         if (curve == null) {
            throw new ArgumentNullException("curve");
         }

         return IsIntersecting(curveArray, curve.Curve);
      }

      /// <summary>
      ///Check if this curve collection is intersecting with given curve
      /// </summary>
      /// <param name="curveArray">This curves collection</param>
      /// <param name="curve">Given curve</param>
      /// <returns>True - if intersects</returns>
      public static bool IsIntersecting(this CurveArray curveArray, Curve curve) {
         if (curveArray == null) {
            throw new ArgumentNullException("curveArray");
         }

         if (curve == null) {
            throw new ArgumentNullException("curve");
         }

         var intersecting = false;
         foreach (var c in curveArray) {
            // Only Overlap counts; touching results such as Subset or Superset do not make the
            // arrays intersect.
            if (((Curve)c).Intersect(curve) == SetComparisonResult.Overlap) {
               intersecting = true;
               break;
            }
         }

         return intersecting;
      }

      /// <summary>
      ///Check if this curve collection is intersecting with given curve collection
      /// </summary>
      /// <param name="curveArray1">This curves collection</param>
      /// <param name="curveArray2">Other curves collection</param>
      /// <returns>True - if intersects</returns>
      public static bool IsIntersecting(this CurveArray curveArray1, CurveArray curveArray2) {
         if (curveArray1 == null) {
            throw new ArgumentNullException("curveArray1");
         }

         if (curveArray2 == null) {
            throw new ArgumentNullException("curveArray2");
         }

         // Stops at the first curve of the second array that meets any curve of the first.
         foreach (Curve c  in curveArray2) {
            if (IsIntersecting(curveArray1, c)) {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      ///Check if this curve collection is intersecting with given curve collection
      /// </summary>
      /// <param name="curveArray1">This curves collection</param>
      /// <param name="curveArray2">Other curves collection</param>
      /// <param name="acceptedResults">Only this set comparison results will be accepted</param>
      /// <param name="intersectionPoints">Calculated intersection points</param>
      /// <returns>True - if there is any intersecting curves</returns>
      public static bool IsIntersecting(this CurveArray curveArray1, CurveArray curveArray2, List<SetComparisonResult> acceptedResults,
                                        List<XYZ> intersectionPoints) {
         var intersectsAny = false;
         var getAnyResult = false;
         // With no point list to fill, the first accepted result is enough and the loop stops
         // early.
         if (intersectionPoints == null) {
            getAnyResult = true;
         }
         if (curveArray1 == null) {
            throw new ArgumentNullException("curveArray1");
         }

         if (curveArray2 == null) {
            throw new ArgumentNullException("curveArray2");
         }

         // When a point list is given every curve is checked so all intersection points are
         // gathered.
         foreach (Curve c in curveArray2) {
            if (IsIntersecting(curveArray1, c, acceptedResults, intersectionPoints)) {
               intersectsAny = true;
               if (getAnyResult) {
                  break;
               }
            }
         }
         return intersectsAny;
      }

      /// <summary>
      /// Создает коллекцию кривых из списка
      /// </summary>
      /// <param name="curves">Список кривых</param>
      /// <returns>Коллекция кривых</returns>
      public static CurveArray CreateFromList(List<Curve> curves) {
         return CreateFromList(curves, Transform.Identity);
      }

      /// <summary>
      /// Each curve is copied through the transform before it is appended.
      /// </summary>
      public static CurveArray CreateFromList(List<Curve> curves, Transform transform) {
         if (curves == null)
            throw new ArgumentNullException("curves");

         var crvs = new CurveArray();
         foreach (var item in curves) {
            crvs.Append(item.CreateTransformed(transform));
         }
         return crvs;
      }

      /// <summary>
      ///Check if this curve collection is intersecting with given curve
      /// </summary>
      /// <param name="curveArray">This curves collection</param>
      /// <param name="curve">Given curve</param>
      /// <param name="acceptedResults">Only this set comparison results will be accepted</param>
      /// <param name="intersectionPoints">Calculated intersection points</param>
      /// <returns>True - if there is any intersecting curves</returns>
      public static bool IsIntersecting(this CurveArray curveArray, Curve curve, List<SetComparisonResult> acceptedResults,
                                        List<XYZ> intersectionPoints) {
         // A null point list means only a yes/no answer is needed, so the search stops at the
         // first match.
         var getAnyResult = false;
         if (intersectionPoints == null) {
            getAnyResult = true;
         }
         if (curveArray == null) {
            throw new ArgumentNullException("curveArray");
         }

         if (curve == null) {
            throw new ArgumentNullException("curve");
         }

         var isIntersecting = false;
         foreach (Curve c in curveArray) {
            IntersectionResultArray ira = null;
            // Any result kind the caller lists counts, not just Overlap; acceptedResults must not
            // be null.
            if (acceptedResults.Contains(c.Intersect(curve, out ira))) {
               // The result array can be null for some comparison results, so points are added
               // only when it exists.
               if (ira != null && intersectionPoints != null) {
                  var iraIter = ira.ForwardIterator();
                  while (iraIter.MoveNext()) {
                     var ir = iraIter.Current as IntersectionResult;
                     if (ir != null) {
                        intersectionPoints.Add(ir.XYZPoint);
                     }
                  }
               }
               isIntersecting = true;
               if (getAnyResult) {
                  break;
               }
            }
         }
         return isIntersecting;
      }
   }
}

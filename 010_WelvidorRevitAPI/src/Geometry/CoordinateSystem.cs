/*
 * Extends Frame with lazily built Revit transforms. TransformFrom maps this system's local
 * coordinates into the space its origin and axes are given in, and TransformTo is its inverse.
 */
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
   public class CoordinateSystem : Frame
   {
      private Transform trfFrom;
      private Transform trfTo;

      public CoordinateSystem():base() {
         trfFrom = null;
         trfTo = null;
      }

      public CoordinateSystem(XYZ origin, XYZ x, XYZ y, XYZ z):base(origin, x, y, z) {
         trfFrom = null;
         trfTo = null;
      }

      public CoordinateSystem(Transform trf)
         : base(trf.Origin, trf.BasisX, trf.BasisY, trf.BasisZ) {
         trfFrom = trf;
         trfTo = null;
      }

      public Transform TransformFrom
      {
         get {
            InitTransforms();
            return trfFrom;
         }
      }

      public Transform TransformTo
      {
         get {
            InitTransforms();
            return trfTo;
         }
      }

      public virtual bool IsValid() {
         return true;
      }

      /// <summary>
      /// Rebuilding trfFrom also clears trfTo, so the inverse is then recomputed from the new
      /// trfFrom. A transform passed to the constructor is used as given, and only its inverse is
      /// computed here.
      /// </summary>
      protected void InitTransforms() {
         if (trfFrom == null) {
            trfFrom = Transform.Identity;
            trfFrom.Origin = Origin;
            trfFrom.BasisX = BasisX;
            trfFrom.BasisY = BasisY;
            trfFrom.BasisZ = BasisZ;
            trfTo = null;
         }
         if (trfTo == null) {
            trfTo = trfFrom.Inverse;
         }
      }
   }
}

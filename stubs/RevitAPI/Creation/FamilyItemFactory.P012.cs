// Stand-in for the host's (Autodesk Revit) family modelling factory (Document.FamilyCreate): it adds
// forms, model curves and texts, and dimensions/alignments between references to the family document.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public partial class FamilyItemFactory
    {
        private void CheckModifiable()
        {
            Owner.EnsureModifiable();
        }

        public ReferencePlane NewReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View pView)
        {
            CheckModifiable();
            return new ReferencePlane(Owner, bubbleEnd, freeEnd, cutVec) { Category = Owner.Settings.Categories[BuiltInCategory.OST_CLines] };
        }

        public Extrusion NewExtrusion(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, double end)
        {
            CheckModifiable();
            if (profile == null || profile.IsEmpty)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The profile is empty.");
            }
            return new Extrusion(Owner, new Sketch(Owner, profile, sketchPlane), end) { IsSolid = isSolid };
        }

        public Blend NewBlend(bool isSolid, CurveArray topProfile, CurveArray baseProfile, SketchPlane sketchPlane)
        {
            CheckModifiable();
            // The sketchPlane argument is ignored in this stub, while Revit places the base
            // profile on that plane.
            return new Blend(Owner, baseProfile, topProfile, 1.0) { IsSolid = isSolid };
        }

        public Revolution NewRevolution(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, Line axis, double startAngle, double endAngle)
        {
            CheckModifiable();
            // The axis argument is ignored in this stub, while Revit revolves the profile about
            // that line.
            return new Revolution(Owner, new Sketch(Owner, profile, sketchPlane), startAngle, endAngle) { IsSolid = isSolid };
        }

        public Sweep NewSweep(bool isSolid, CurveArray path, SketchPlane pathPlane, SweepProfile profile, int profileLocationCurveIndex, ProfilePlaneLocation profilePlaneLocation)
        {
            CheckModifiable();
            var pathProfile = new CurveArrArray();
            pathProfile.Append(path);
            var loops = (profile as CurveLoopsProfile)?.Profile;
            var profileSketch = loops == null ? null : new Sketch(Owner, loops, SketchPlane.Create(Owner, CurveLoop.Create(loops.Cast<CurveArray>().First().Cast<Curve>().ToList()).GetPlane()));
            // This stub ignores profileLocationCurveIndex and profilePlaneLocation, while Revit
            // places the profile at the chosen curve of the path.
            return new Sweep(Owner, new Sketch(Owner, pathProfile, pathPlane), profileSketch) { IsSolid = isSolid };
        }

        public ModelCurveArray NewModelCurveArray(CurveArray geometryCurveArray, SketchPlane sketchPlane)
        {
            var curves = new ModelCurveArray();
            foreach (Curve curve in geometryCurveArray)
            {
                curves.Append(NewModelCurve(curve, sketchPlane));
            }
            return curves;
        }

        public DetailCurveArray NewDetailCurveArray(View view, CurveArray geometryCurveArray)
        {
            var curves = new DetailCurveArray();
            foreach (Curve curve in geometryCurveArray)
            {
                curves.Append(NewDetailCurve(view, curve));
            }
            return curves;
        }

        public ModelText NewModelText(string text, ModelTextType modelTextType, SketchPlane sketchPlane, XYZ position, HorizontalAlign horizontalAlign, double depth)
        {
            CheckModifiable();
            return new ModelText(Owner, text, modelTextType, depth) { HorizontalAlign = horizontalAlign, Location = new LocationPoint(position) };
        }

        public Dimension NewAlignment(View view, Reference reference1, Reference reference2)
        {
            CheckModifiable();
            return new Dimension(Owner, view, new[] { reference1, reference2 }, null) { IsLocked = true };
        }

        public Dimension NewLinearDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            CheckModifiable();
            return NewDimension(view, line, references, dimensionType);
        }

        public Dimension NewRadialDimension(View view, Reference arcReference, XYZ point, DimensionType dimensionType)
        {
            CheckModifiable();
            // The point argument is ignored here and in NewDiameterDimension, while Revit uses it
            // to place the dimension.
            return new Dimension(Owner, view, new[] { arcReference }, dimensionType);
        }

        public Dimension NewDiameterDimension(View view, Reference arcReference, XYZ point)
        {
            CheckModifiable();
            return new Dimension(Owner, view, new[] { arcReference }, null);
        }

        public Dimension NewAngularDimension(View view, Arc arc, Reference firstReference, Reference secondReference)
        {
            CheckModifiable();
            return new Dimension(Owner, view, new[] { firstReference, secondReference }, null);
        }
    }
}

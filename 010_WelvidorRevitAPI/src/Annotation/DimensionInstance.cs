/*
 * Wraps one Revit dimension between two stored points. CreateLinear dimensions along a bound line
 * from Point1 to Point2, and CreateAngular builds an arc centred on Point1 that starts at Point2.
 * Either one fills Dimension, sets Created and regenerates the document. Dispose deletes that
 * dimension and then the elements its references point to, and Remove does the same and also
 * clears Created. A second create call overwrites Dimension without deleting the earlier one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using JetBrains.Annotations;
using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitAPI.Annotation
{
    [UsedImplicitly]
    public class DimensionInstance : IDisposable
    {
        [UsedImplicitly]
        public DimensionInstance(Document doc, XYZ pt1, XYZ pt2)
        {
            Point1 = pt1;
            Point2 = pt2;
            Document = doc;
            Created = false;
        }

        [NotNull] 
        public Document Document { get; private set; }

        [UsedImplicitly]
        public bool Created { get; private set; }
        
        [NotNull] 
        public XYZ Point1 { get; private set; }
        
        [NotNull]
        public XYZ Point2 { get; private set; }
        
        [CanBeNull] 
        public Dimension Dimension { get; private set; }

        /// <summary>
        /// Dispose of the current dimension. Delete the obsolete dimension from the document.
        /// </summary>
        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public void Dispose()
        {
            // Stays null unless a valid dimension with available references exists, so the cleanup
            // at the end is skipped in that case.
            IEnumerable<Reference> refs = null;

            if (Dimension?.IsValidObject ?? false)
            {
                if (Dimension?.AreReferencesAvailable ?? false)
                {
                    // The references are copied into a list before deletion because the dimension
                    // can no longer be read once it has been deleted.
                    refs = Dimension.References.Cast<Reference>().ToList();
                }
            }

            if ((Dimension?.IsValidObject ?? false) && DocumentValidation.CanDeleteElement(Document, Dimension.Id))
            {
                Document.Delete(Dimension.Id);
                Dimension = null;
            }

            // Read-only references and invalid element IDs are dropped, and each remaining
            // referenced element is deleted only if it can be deleted.
            refs?.Where(r => r != null && !r.IsReadOnly && r.ElementId != ElementId.InvalidElementId).ToList()
                 .ForEach(r =>
                {
                    if (DocumentValidation.CanDeleteElement(Document, r.ElementId))
                    {
                        Document.Delete(r.ElementId);
                    }
                });
        }
        
        /// <summary>
        /// Dispose of the current dimension. Delete the obsolete dimension from the document.
        /// </summary>
        public void Remove()
        {
            Dispose();
            // Dispose leaves Created untouched, so only Remove resets it.
            Created = false;
        }

        [SuppressMessage("ReSharper", "FlagArgument")]
        public bool CreateAngular(Autodesk.Revit.DB.View v, ReferenceArray references, double angleDeg, string dimType, string arrowType)
        {
            // An angle below 0.01 degrees in magnitude, for example 0.005, returns false without
            // building anything.
            if (Math.Abs(angleDeg) < 0.01)
            {
                return false;
            }

            // The arc radius is the distance from the centre Point1 to Point2.
            var rad = Point2.DistanceTo(Point1);
            var npt = v.RightDirection.Multiply(rad);
            var dpt = Geometry.GeometryUtils.PointInCircle3D(Point1, npt, v.ViewDirection, angleDeg / 2.0);
            var dpt2 = Geometry.GeometryUtils.PointInCircle3D(Point1, npt, v.ViewDirection, angleDeg);

            try
            {
                // Point2 and dpt2 are the arc ends, and dpt at half the angle is the point the arc
                // passes through.
                var arc = Arc.Create(Point2, dpt2, dpt);
                
                // With an empty reference array no dimension is created, yet the method still
                // returns true.
                if (references.Size > 0)
                {
                    var dt = DimensionTypeUtils.GetOrCreateDimensionType(Document,
                        DimensionStyleType.Angular, dimType, arrowType);

                    dt.Scale(2);
                    dt.SetColor(12401408L);

                    Dimension = AngularDimension.Create(Document, v, 
                        arc, references.Cast<Reference>().ToList(), dt);

                    Created = true;
                    Document.Regenerate();
                }
            }
            catch (ArgumentsInconsistentException)
            {
                return false;
            }

            return true;
        }

        public bool CreateLinear(Autodesk.Revit.DB.View v, ReferenceArray references, DimensionStyleType type, string dimType, string arrowType)
        {
            switch (type)
            {
                case DimensionStyleType.Linear:
                case DimensionStyleType.LinearFixed:
                {
                    // A line shorter than the application's short-curve tolerance cannot be built,
                    // so the method returns false.
                    if (Point1.DistanceTo(Point2) < Document.Application.ShortCurveTolerance)
                    {
                        return false;
                    }

                    var l = Line.CreateBound(Point1, Point2);

                    // As in the angular case, empty references give true with Dimension unchanged.
                    if (references.Size > 0)
                    {
                        var dt = 
                            DimensionTypeUtils.GetOrCreateDimensionType(Document, type, dimType, arrowType);
                        dt.Scale(2);
                        dt.SetColor(12401408L);

                        Dimension = Document.Create.NewDimension(v, l, references, dt);
                        Created = true;
                        Document.Regenerate();
                    }
        
                    return true;
                }
                default:
                    // Any other style type is rejected, because only the two linear styles are
                    // dimensioned along a line.
                    throw new System.ArgumentException($"Dimension style type not linear or linear fixed.");
            }
        }
    }
}

/*
 * Creates DirectShape elements in a Revit document from line segments, arcs or solids, and paints
 * the faces of a shape with a material. Each line overload either fills in OST_Lines as the
 * default category or wraps a single segment into a one-item array, so every line path ends in the
 * array overload that builds the element. Each builder creates the element first and then sets its
 * shape from a list of geometry objects. As with any Revit document change, calls need an open
 * transaction.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace Welvidor.RevitAPI.Geometry
{
    public static class DirectShapeBuilder
    {
        public static DirectShape CreateLineBased(
            Document doc, Line l)
        {
            // An unbound line has no end points for GetEndPoint to return, so it is refused before
            // any element is created.
            if (!l.IsBound)
            {
                throw new ArgumentException("Line must be bounded", "l");
            }

            return CreateLineBased(doc, l.GetEndPoint(0),
              l.GetEndPoint(1), BuiltInCategory.OST_Lines);
        }

        public static DirectShape CreateLineBased(Document doc,
        XYZ lineSt, XYZ lineEnd)
        {
            return CreateLineBased(doc, lineSt, lineEnd,
                BuiltInCategory.OST_Lines);
        }

        public static DirectShape CreateLineBased(Document doc,
        XYZ lineSt, XYZ lineEnd, BuiltInCategory cat)
        {
            var line = new[] { Tuple.Create(lineSt, lineEnd) };
            return CreateLineBased(doc, line, cat);
        }

        public static DirectShape CreateLineBased(Document doc,
       Tuple<XYZ, XYZ>[] linePoints)
        {
            return CreateLineBased(doc, linePoints,
                BuiltInCategory.OST_Lines);
        }

        public static DirectShape CreateLineBased(Document doc,
        Tuple<XYZ, XYZ>[] linePoints, BuiltInCategory cat)
        {
            DirectShape ds = DirectShape.CreateElement(doc,
            new ElementId(cat));

            var lineArr = new List<GeometryObject>();

            try
            {
                // Select is lazy, so every Line.CreateBound call runs while AddRange enumerates,
                // inside the try. One rejected pair stops the whole batch, and the method returns
                // null without setting a shape.
                lineArr.AddRange(linePoints.Select(tuple=>Line.CreateBound(tuple.Item1, tuple.Item2)).Cast<GeometryObject>());
            }
            catch (Autodesk.Revit.Exceptions.ArgumentsInconsistentException)
            {
                return null; // invalid line
            }

            ds.SetShape(lineArr);

            return ds;
        }

        public static DirectShape CreateArcBased(Document doc,
       Tuple<XYZ, XYZ, XYZ>[] arcPtArray,
           BuiltInCategory cat)
        {
            DirectShape ds = DirectShape.CreateElement(doc,
            new ElementId(cat));

            var arcArr = new List<GeometryObject>();


            try
            {
                // Each triple goes to Arc.Create as the two ends and then a point on the arc. The
                // same all-or-nothing rule as in the line builder applies.
                arcArr.AddRange(arcPtArray.Select(tuple => Arc.Create(tuple.Item1, tuple.Item2, tuple.Item3)).Cast<GeometryObject>());
            }
            catch (Autodesk.Revit.Exceptions.ArgumentsInconsistentException)
            {
                return null; // invalid arc
            }

            ds.SetShape(arcArr);

            return ds;
        }

        public static DirectShape CreateSolidBased(Document doc,
        Solid solid, BuiltInCategory cat)
        {
            var solids = new List<GeometryObject> { solid };
            return CreateSolidBased(doc, solids, cat);
        }

        public static DirectShape CreateSolidBased(Document doc,
        List<GeometryObject> solids, BuiltInCategory cat)
        {
            DirectShape ds = DirectShape.CreateElement(doc,
            new ElementId(cat));
            // The list may hold any GeometryObject, not only solids. SetShape is skipped when no
            // element came back.
            if (ds != null)
                ds.SetShape(solids);
            return ds;
        }

        public static void ApplyMaterial(DirectShape ds,
        ElementId materialId)
        {
            Options options = new Options();

            foreach (GeometryObject gObj in ds.get_Geometry(options))
            {
                if (gObj is Solid)
                {
                    Solid solidObj = (gObj as Solid);
                    // Only solids at the top level of the element's geometry are walked. Faces
                    // that already carry paint keep it, so a later call with another material
                    // changes only unpainted faces.
                    foreach (Face face in solidObj.Faces)
                    {
                        if (!ds.Document.IsPainted(ds.Id, face))
                        {
                            ds.Document.Paint(ds.Id, face,
                            materialId);
                        }
                    }
                }
            }
        }
    }
}

/*
 * Loads a DXF drawing with netDxf and rebuilds its entities as a C3dGmodel, which is then written
 * into a caller's MemoryStream. ConvertToGmModel creates the model, ToGmModel loads the file and
 * fills a fresh model through GetModel, and getGmModel serializes the result. GetModel walks five
 * top-level entity collections of the document, each gated by a flag fixed in the constructor.
 * Inserts are converted recursively: the entities of the referenced block go into a separate
 * model, which is moved to the insert position and appended. Lines, splines and polylines become
 * polylines, 3D faces become four-point poly faces, and circles become circular faces.
 */
using System.Collections.Generic;
using System.IO;
using Qdraw;
using netDxf;
using netDxf.Entities;
using netDxf.Blocks;

namespace ModelConverter
{
    public class DxfConverter {

        #region Konstruktoren

        /// <summary>
        /// Stores the file name and the five flags; nothing is read from disk until
        /// ConvertToGmModel runs.
        /// </summary>
        public DxfConverter(string fileNameForDXF, bool drawInserts, bool draw3dFaces, bool drawSplines, bool drawLines,
            bool drawCircles) {
            dxfFileName = fileNameForDXF;
            DrawInserts = drawInserts;
            DrawFace3d = draw3dFaces;
            DrawSplines = drawSplines;
            DrawLines = drawLines;
            DrawCircles = drawCircles;
        }

        #endregion
        
        #region Methoden

        /// <summary>
        /// Konvertiert ein DXF File in ein Gmodel
        /// </summary>
        public int ConvertToGmModel(ref MemoryStream ms)
        {
            var model = new C3dGmodel();
            // The status code from ToGmModel is not checked. With an empty file name, or a load
            // that returns null, model keeps the empty instance created above, and that is what
            // gets written.
            this.ToGmModel(ref model);
            model.getGmModel(ref ms);
            // The node count of the converted model is the return value, not ToGmModel's status
            // code.
            return model.nmbOfNodes();
        }
        /// <summary>
        /// Konvertiert ein DXF File in ein Modell
        /// </summary>
        private int ToGmModel(ref C3dGmodel model)
        {
            if (string.IsNullOrEmpty(dxfFileName)) return -1;

            var dxfFile = DxfDocument.Load(dxfFileName);
            // -1 and -2 tell the two early exits apart. On both, the caller's model is left
            // untouched.
            if (dxfFile == null) return -2;

            // Geometry is collected in a new model so that the caller's model is only replaced
            // after conversion has finished.
            var conModel = new C3dGmodel();
            conModel.addSurfaceColor(100,169,172,182); //für das Debugging, damit man die Geometrie sieht.

            this.GetModel(conModel, dxfFile);
            // The caller's model is reset and then replaced through the ref parameter, so
            // ConvertToGmModel continues with conModel.
            model.reset();
            model = conModel;
            return 0;
        }
        /// <summary>
        /// Entities are appended in a fixed order: inserts, 3D faces, lines, splines, circles. A
        /// flag set to false skips its whole collection.
        /// </summary>
        private void GetModel(C3dGmodel model, DxfDocument dxfFile)
        {
            if (DrawInserts == true)
            {
                foreach (var insert in dxfFile.Inserts)
                {
                    DrawInsert(model, insert);
                }
            }
            if (DrawFace3d == true)
            {
                foreach (var face in dxfFile.Faces3d)
                {
                    DrawFace3D(model, face);
                }
            }
            if (DrawLines == true)
            {
                foreach (var line in dxfFile.Lines)
                {
                    DrawLine(model, line);
                }
            }
            if (DrawSplines == true)
            {
                foreach (var spline in dxfFile.Splines)
                {
                    DrawSpline(model, spline);
                }
            }
            if (DrawCircles == true)
            {
                foreach (var spline in dxfFile.Circles)
                {
                    DrawCircle(model, spline);
                }
            }
        }

        /// <summary>
        /// Converts a block's entities with no flag checks, so block contents always appear
        /// whenever their insert is drawn. The type tests are independent ifs, and only these four
        /// entity types are handled. A nested Insert recurses through DrawInsert, and each level
        /// builds its own sub-model.
        /// </summary>
        private static void ConvertToGModel(C3dGmodel model, Block block)
        {
            foreach (var entity in block.Entities)
            {
                if (entity is Insert)
                {
                    DrawInsert(model, entity as Insert);
                }
                if (entity is LwPolyline)
                {
                    DrawPolyLine(model, entity as LwPolyline);
                }
                if (entity is Circle)
                {
                    DrawCircle(model, entity);
                }
                if (entity is Face3d)
                {
                    DrawFace3D(model, entity);
                }
            }
        }
        /// <summary>
        /// Converts the referenced block in its own coordinates and then places it. An insert whose
        /// Block is null adds nothing.
        /// </summary>
        private static void DrawInsert(C3dGmodel model, Insert insert)
        {
            //insert enthält die anderen Entities
            var blockModel = new C3dGmodel();
            var block = insert.Block;

            if (block != null)
            {
                ConvertToGModel(blockModel, block);
                var toCor = new C3dPoint
                {
                    x = insert.Position.X,
                    y = insert.Position.Y,
                    z = insert.Position.Z
                };
                var fromX = new C3dVector
                {
                    dx = 1,
                    dy = 0,
                    dz = 0
                };
                var toX = new C3dVector
                {
                    dx = insert.Normal.X,
                    dy = insert.Normal.Y,
                    dz = insert.Normal.Z
                };

                // The frame at the origin, with X along (1,0,0) and Z along (0,0,1), is paired
                // with the insert position and with the insert normal as the target X direction.
                // The insert's scale and rotation are not read.
                blockModel.moveAndRotate(new C3dPoint(), new C3dVector {dx = 1}, new C3dVector {dz = 1}, toCor, fromX, toX);

                model.appendModeldataFrom(blockModel);
            }
        }
        private static void DrawPolyLine(C3dGmodel model, LwPolyline line)
        {
            var vertex = new List<C3dPoint>();
            foreach (var ver in line.Vertexes)
            {
                // Only X and Y are copied. z keeps whatever C3dPoint defaults to.
                vertex.Add(new C3dPoint{x = ver.Position.X, y = ver.Position.Y});
            }
            model.addPolyLine(vertex.ToArray(), 1);
        }
        /// <summary>
        /// The 3D overload, reached from DrawSpline. It copies all three coordinates.
        /// </summary>
        private static void DrawPolyLine(C3dGmodel model, Polyline line)
        {
            var vertex = new List<C3dPoint>();
            foreach (var ver in line.Vertexes)
            {
                vertex.Add(new C3dPoint { x = ver.Position.X, y = ver.Position.Y, z = ver.Position.Z });
            }
            model.addPolyLine(vertex.ToArray(), 1);
        }
        private static void DrawLine(C3dGmodel model, Line line)
        {
            var points = new List<C3dPoint>();
            // A line becomes a two-point polyline: start point, then end point.
            points.Add(new C3dPoint {x = line.StartPoint.X, y = line.StartPoint.Y, z = line.StartPoint.Z });
            points.Add(new C3dPoint { x = line.EndPoint.X, y = line.EndPoint.Y, z = line.EndPoint.Z });

            model.addPolyLine(points.ToArray(), 1);
        }
        private static void DrawSpline(C3dGmodel model, Spline spline)
        {
            // netDxf approximates the spline as a Polyline using the precision argument 3. The
            // result then goes through the 3D DrawPolyLine overload.
            var polyline = spline.ToPolyline(3);
            DrawPolyLine(model, polyline);
        }
        private static void DrawFace3D(C3dGmodel model, EntityObject entity)
        {
            // The cast assumes callers pass a Face3d. Both callers check or enumerate Face3d
            // first.
            var face = entity as Face3d;
            var points = new List<C3dPoint>();
            var p1 = new C3dPoint {x = face.FirstVertex.X, y = face.FirstVertex.Y, z = face.FirstVertex.Z };
            var p2 = new C3dPoint { x = face.SecondVertex.X, y = face.SecondVertex.Y, z = face.SecondVertex.Z };
            var p3 = new C3dPoint { x = face.ThirdVertex.X, y = face.ThirdVertex.Y, z = face.ThirdVertex.Z };
            // All four vertices are always sent, in DXF order, as one poly face.
            var p4 = new C3dPoint { x = face.FourthVertex.X, y = face.FourthVertex.Y, z = face.FourthVertex.Z };
            points.Add(p1);
            points.Add(p2);
            points.Add(p3);
            points.Add(p4);

            model.addPolyFace(points.ToArray(), 1);
        }
        private static void DrawPolyfaceMesh(C3dGmodel model, EntityObject entity)
        {
            var face = entity as PolyfaceMesh;
            var points = new List<C3dPoint>();
            var p1 = new C3dPoint { x = face.Vertexes[0].Position.X, y = face.Vertexes[0].Position.Y, z = face.Vertexes[0].Position.Z };
            var p2 = new C3dPoint { x = face.Vertexes[1].Position.X, y = face.Vertexes[1].Position.Y, z = face.Vertexes[1].Position.Z };
            var p3 = new C3dPoint { x = face.Vertexes[2].Position.X, y = face.Vertexes[2].Position.Y, z = face.Vertexes[2].Position.Z };
            var p4 = new C3dPoint { x = face.Vertexes[3].Position.X, y = face.Vertexes[3].Position.Y, z = face.Vertexes[3].Position.Z };
            var p5 = new C3dPoint { x = face.Vertexes[4].Position.X, y = face.Vertexes[4].Position.Y, z = face.Vertexes[4].Position.Z };
            var p6 = new C3dPoint { x = face.Vertexes[5].Position.X, y = face.Vertexes[5].Position.Y, z = face.Vertexes[5].Position.Z };
            var p7 = new C3dPoint { x = face.Vertexes[6].Position.X, y = face.Vertexes[6].Position.Y, z = face.Vertexes[6].Position.Z };
            var p8 = new C3dPoint { x = face.Vertexes[7].Position.X, y = face.Vertexes[7].Position.Y, z = face.Vertexes[7].Position.Z };
            points.Add(p1);
            points.Add(p2);
            points.Add(p3);
            points.Add(p4);
            model.addPolyFace(points.ToArray(), 1);
            points.Clear();
            points.Add(p5);
            points.Add(p6);
            points.Add(p7);
            points.Add(p8);
            model.addPolyFace(points.ToArray(), 1);
            points.Clear();
            points.Add(p1);
            points.Add(p2);
            points.Add(p7);
            points.Add(p8);
            model.addPolyFace(points.ToArray(), 1);

        }
        private static void DrawCircle(C3dGmodel model, EntityObject entity)
        {
            // A non-Circle entity is ignored, because the as cast yields null.
            var circle = entity as Circle;
            if (circle != null)
            {
                // entsteign die Nullen womöglich durch minimal rundungsfehler...heuristischer Ansatz, der das problem dann löst.
                if (circle.Center.X!=circle.Center.X || circle.Center.Y != circle.Center.Y || circle.Center.Z != circle.Center.Z)
                {
                    circle.Center = Vector3.Zero;
                }
                if (circle.Normal.X != circle.Normal.X || circle.Normal.Y != circle.Normal.Y || circle.Normal.Z != circle.Normal.Z)
                {
                    // A NaN normal component falls back to the Z axis, so the circle then lies in
                    // the XY plane.
                    circle.Normal = Vector3.UnitZ;
                }
                var center = new C3dPoint { x = circle.Center.X, y = circle.Center.Y, z = circle.Center.Z };
                var norm = new C3dVector { dx = circle.Normal.X, dy = circle.Normal.Y, dz = circle.Normal.Z };
                var radius1 = circle.Radius;
                // The second radius is 2.5% larger, so a radius of 10 gives 10 and 10.25.
                var radius2 = circle.Radius * 1.025;
                model.addCircularFace(center, norm, radius1, radius2, 1);
                
            }
        }
        #endregion
        /// <summary>
        /// The path passed to DxfDocument.Load. It is set once in the constructor.
        /// </summary>
        private readonly string dxfFileName;

        #region Felder

        /// <summary>
        /// These flags only gate the top-level collections in GetModel. Entities inside blocks
        /// ignore them.
        /// </summary>
        private bool DrawInserts;
        private bool DrawFace3d;
        private bool DrawSplines;
        private bool DrawLines;
        private bool DrawCircles;

        #endregion
    }
}

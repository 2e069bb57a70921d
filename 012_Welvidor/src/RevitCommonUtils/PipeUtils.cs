/*
 * Creates a pipe in a Revit document using the first pipe type, piping system type and level that
 * the collectors return. The start point is random on each axis in the range 0 to 999. The end
 * point lies 20 units further along X, so every pipe is 20 feet long in Revit's internal units.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace Welvidor.RevitCommonUtils
{
    public class PipeUtils
    {
        public static Pipe createNewPipe(Document document)
        {
            FilteredElementCollector filterPipeType = new FilteredElementCollector(document);
            filterPipeType.OfClass(typeof(PipeType));
            ElementId pipeTypeId = filterPipeType.FirstElementId();

            FilteredElementCollector filterPipeSystem = new FilteredElementCollector(document);
            filterPipeSystem.OfClass(typeof(PipingSystemType));
            ElementId pipeSystemId = filterPipeSystem.FirstElementId();

            FilteredElementCollector filterLevel = new FilteredElementCollector(document);
            filterLevel.OfClass(typeof(Level));
            ElementId levelId = filterLevel.FirstElementId();

            Random random = new Random();
            XYZ p1 = new XYZ(random.Next(1000), random.Next(1000), random.Next(1000));
            XYZ p2 = new XYZ(p1.X + 20, p1.Y, p1.Z);

            Pipe pipe = Pipe.Create(document,
                pipeSystemId,
                pipeTypeId,
                levelId,
                p1, p2);

            return pipe;
        }

    }
}

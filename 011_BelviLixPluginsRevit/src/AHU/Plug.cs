using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace BelviLix.Plugins.Revit.AHU
{
    /// <summary>
    /// Caps an open duct end of a unit with a cap fitting (a duct fitting family whose part type is
    /// Cap) loaded in the project. A connector counts as plugged while a cap stands at its origin.
    /// </summary>
    public class Plug
    {
        private const double FeetToMillimeters = 304.8;

        private const double Tolerance = 0.001;

        private readonly UIDocument uiDoc;

        public Plug()
        {
        }

        public Plug(UIDocument uiDocument)
        {
            uiDoc = uiDocument;
        }

        public bool IsPlugged(Connector connector)
        {
            return GetPlugs(connector).Any();
        }

        /// <summary>
        /// Places a cap at the connection, given in millimetres in the unit's own coordinates, and
        /// joins it to the connector. False when the project has no cap fitting loaded.
        /// </summary>
        public bool CreatePlug(Connector connector, XYZ connectionOrigin, Level level)
        {
            FamilySymbol capSymbol = new FilteredElementCollector(uiDoc.Document)
                .OfClass(typeof(FamilySymbol))
                .OfCategory(BuiltInCategory.OST_DuctFitting)
                .Cast<FamilySymbol>()
                .FirstOrDefault(IsCap);
            if (capSymbol == null)
            {
                return false;
            }

            XYZ location = ((FamilyInstance)connector.Owner).GetTransform().OfPoint(connectionOrigin / FeetToMillimeters);
            using (Transaction transaction = new Transaction(uiDoc.Document, "Add plug"))
            {
                transaction.Start();
                capSymbol.Activate();
                FamilyInstance cap = uiDoc.Document.Create.NewFamilyInstance(location, capSymbol, level, StructuralType.NonStructural);
                if (cap.MEPModel?.ConnectorManager != null)
                {
                    foreach (Connector capConnector in cap.MEPModel.ConnectorManager.Connectors)
                    {
                        capConnector.ConnectTo(connector);
                        break;
                    }
                }
                transaction.Commit();
            }
            return true;
        }

        public void DeletePlug(Connector connector)
        {
            List<FamilyInstance> plugs = GetPlugs(connector);
            if (plugs.Count == 0)
            {
                return;
            }

            using (Transaction transaction = new Transaction(uiDoc.Document, "Delete plug"))
            {
                transaction.Start();
                plugs.ForEach(plug => uiDoc.Document.Delete(plug.Id));
                transaction.Commit();
            }
        }

        private static List<FamilyInstance> GetPlugs(Connector connector)
        {
            return new FilteredElementCollector(connector.Owner.Document)
                .OfClass(typeof(FamilyInstance))
                .OfCategory(BuiltInCategory.OST_DuctFitting)
                .Cast<FamilyInstance>()
                .Where(instance => IsCap(instance.Symbol)
                    && instance.Location is LocationPoint point
                    && point.Point.DistanceTo(connector.Origin) < Tolerance)
                .ToList();
        }

        private static bool IsCap(FamilySymbol symbol)
        {
            Parameter partType = symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE);
            return partType != null && partType.AsInteger() == (int)PartType.Cap;
        }
    }
}

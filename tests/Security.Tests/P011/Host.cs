/*
 * Builds a small Revit project for the tests and creates its elements: systems, ducts, family
 * symbols and instances, and end connectors. Every builder runs through Change, so new elements
 * are made inside a transaction. All of them go into Doc, so the builders of one Host share that
 * document, its floor plan view and its level.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using UnitTypeId = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitTypeId;
using UnitUtils = Welvidor.RevitAPI.Unit.ForgeEmulate.UnitUtils;

namespace Security.Tests.P011
{
    // A project on the host stand-in with a floor plan and a level, and builders for the MEP
    // elements the jobs read: systems, ducts and family instances with connectors.
    internal class Host
    {
        public readonly Application App = new Application();
        public readonly Document Doc;
        public readonly UIApplication UiApp;
        public readonly UIDocument UiDoc;
        public readonly Level Level;

        /// <summary>
        /// The UI document is linked to UiApp in both directions before any element is made, so
        /// command data built from UiApp reaches Doc.
        /// </summary>
        public Host()
        {
            Doc = new Document(App, "Project");
            UiApp = new UIApplication(App);
            UiDoc = new UIDocument(Doc) { Application = UiApp };
            UiApp.ActiveUIDocument = UiDoc;
            // The active view is a floor plan; detail lines drawn by the tests go into it.
            Doc.ActiveView = Change(() => new View(Doc, ViewType.FloorPlan));
            // The level sits at elevation 0, and every instance built by Instance is put on it.
            Level = Change(() => Level.Create(Doc, 0));
        }

        // A change that sets the model up: in a transaction of its own, as the host wants (or in the open one).
        public T Change<T>(System.Func<T> change) => P010.Model.Change(Doc, change);

        public void Change(System.Action change) => P010.Model.Change(Doc, change);

        /// <summary>
        /// Each read makes new command data over the same UiApp.
        /// </summary>
        public ExternalCommandData Command => new ExternalCommandData(UiApp);

        public Category Cat(BuiltInCategory c) => Doc.Settings.Categories[c];

        /// <summary>
        /// Revit keeps lengths in feet, 304.8 mm each, so Mm(600, 3048) gives about (1.9685, 10,
        /// 0).
        /// </summary>
        public static XYZ Mm(double x, double y = 0, double z = 0) => new XYZ(x / 304.8, y / 304.8, z / 304.8);

        public MechanicalSystem Air(DuctSystemType type, string name) => Change(() => new MechanicalSystem(Doc) { Name = name, SystemType = type });

        public PipingSystem Pipe(PipeSystemType type, string name, double celsius) => Change(() =>
        {
            // Any pipe system type other than SupplyHydronic is classed as ReturnHydronic.
            var classification = type == PipeSystemType.SupplyHydronic ? MEPSystemClassification.SupplyHydronic : MEPSystemClassification.ReturnHydronic;
            // The temperature is converted from degrees Celsius and the density is fixed at 1000
            // kg/m³, both in internal units. They are set on a new piping system type that the
            // system points to by TypeId.
            var systemType = new PipingSystemType(Doc) { SystemClassification = classification, FluidTemperature = UnitUtils.ConvertToInternalUnits(celsius, UnitTypeId.Celsius) };
            systemType.AddParameter(BuiltInParameter.RBS_PIPE_FLUID_DENSITY_PARAM, StorageType.Double).Set(UnitUtils.ConvertToInternalUnits(1000, UnitTypeId.KilogramsPerCubicMeter));
            return new PipingSystem(Doc) { Name = name, SystemType = type, TypeId = systemType.Id, Category = Cat(BuiltInCategory.OST_PipingSystem) };
        });

        public FamilySymbol Symbol(BuiltInCategory category, int partType = 0) => Change(() =>
        {
            // A family's name is unique in the document.
            var family = new Family(Doc, category + "Family" + new FilteredElementCollector(Doc).OfClass(typeof(Family)).GetElementCount()) { FamilyCategory = Cat(category) };
            // partType holds a PartType value as an integer, 0 by default, which lets fittings of
            // one category differ.
            family.AddParameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE, StorageType.Integer).Set(partType);
            // Each call yields a fresh family with one symbol named Type.
            return new FamilySymbol(Doc, family, "Type");
        });

        public FamilyInstance Instance(FamilySymbol symbol, XYZ at) => Change(() =>
        {
            var instance = new FamilyInstance(Doc, symbol) { Location = new LocationPoint(at), LevelId = Level.Id };
            // An empty MEP model gives the instance a connector manager that Add can fill later.
            instance.MEPModel = new MEPModel();
            return instance;
        });

        public Duct Duct(MechanicalSystem system, double flowLs, double diameterMm) => Change(() =>
        {
            var duct = new Duct(Doc) { Category = Cat(BuiltInCategory.OST_DuctCurves), MEPSystem = system };
            // Flow is given in litres per second and diameter in millimetres, and both are
            // converted to internal units.
            duct.AddParameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM, StorageType.Double).Set(UnitUtils.ConvertToInternalUnits(flowLs, UnitTypeId.LitersPerSecond));
            duct.AddParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM, StorageType.Double).Set(UnitUtils.ConvertToInternalUnits(diameterMm, UnitTypeId.Millimeters));
            // The duct's one connector sits at the origin, in the given system, with that system's
            // duct type.
            Add(duct.ConnectorManager, duct, Domain.DomainHvac, XYZ.Zero, system, system.SystemType);
            return duct;
        });

        // An end connector of the owner at the point, in the system.
        public Connector Add(ConnectorManager manager, Element owner, Domain domain, XYZ at, MEPSystem system, DuctSystemType ductType = DuctSystemType.UndefinedSystemType, FlowDirectionType direction = FlowDirectionType.In)
        {
            var transform = Transform.Identity;
            transform.Origin = at;
            // The index is the current connector count, so the connectors on one manager are
            // numbered 0, 1, 2 in the order they are added.
            var connector = new Connector(owner, manager.Connectors.Size, domain, ConnectorType.End, transform)
            {
                MEPSystem = system, DuctSystemType = ductType, Direction = direction
            };
            manager.Connectors.Insert(connector);
            return connector;
        }
    }
}

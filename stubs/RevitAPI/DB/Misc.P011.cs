// Stand-in for the host's (Autodesk Revit) members that the plug-ins' services use: transaction
// groups, failure handling options, languages, connector elements, batch placement, assemblies,
// spaces with their boundaries, parameters by name, updater registration per document and the
// duct fitting pressure drop service. Tests make space boundaries with the BoundarySegment
// constructor and set a space's UnboundedHeight, which the host lacks.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Groups the transactions committed while it is open: a roll back undoes them all, a commit or
    /// assimilate keeps them.
    /// </summary>
    public partial class TransactionGroup : IDisposable
    {
        private readonly List<Action> undo = new List<Action>();
        private TransactionStatus status = TransactionStatus.Uninitialized;

        /// <summary>
        /// The name argument is ignored in this stub, whereas Revit keeps it as the group's name.
        /// </summary>
        public TransactionGroup(Document document, string name)
        {
            Document = document;
        }

        internal Document Document { get; }

        public TransactionStatus Start()
        {
            if (status == TransactionStatus.Started || Document.ActiveTransaction != null)
            {
                throw new Exceptions.InvalidOperationException("The group cannot start now.");
            }
            // A group started while another is open becomes the document's only active group, and
            // ending it leaves none active, whereas Revit nests transaction groups.
            Document.ActiveTransactionGroup = this;
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);

        /// <summary>
        /// Ends the group just as Commit does here; in Revit, Assimilate merges the group's
        /// transactions into one undo entry, where Commit keeps them as separate entries.
        /// </summary>
        public TransactionStatus Assimilate() => End(TransactionStatus.Committed);

        public TransactionStatus RollBack()
        {
            for (int i = undo.Count - 1; i >= 0; i--)
            {
                undo[i]();
            }
            return End(TransactionStatus.RolledBack);
        }

        public bool HasStarted() => status == TransactionStatus.Started;

        public TransactionStatus GetStatus() => status;

        public bool IsValidObject { get; private set; } = true;

        internal void Keep(IEnumerable<Action> committedUndo) => undo.AddRange(committedUndo);

        private TransactionStatus End(TransactionStatus endStatus)
        {
            if (status != TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The group has not started.");
            }
            undo.Clear();
            Document.ActiveTransactionGroup = null;
            return status = endStatus;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started)
            {
                RollBack();
            }
            IsValidObject = false;
        }
    }

    public partial class Document
    {
        internal TransactionGroup ActiveTransactionGroup { get; set; }
    }

    /// <summary>Stand-in: no failures arise here, so the options are taken and not kept.</summary>
    public partial class FailureHandlingOptions
    {
        internal FailureHandlingOptions() { }

        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback) => this;

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) => this;
    }

    public partial class Transaction
    {
        private FailureHandlingOptions failureHandlingOptions = new FailureHandlingOptions();

        public FailureHandlingOptions GetFailureHandlingOptions() => failureHandlingOptions;

        public void SetFailureHandlingOptions(FailureHandlingOptions options) => failureHandlingOptions = options;
    }

    public enum LanguageType
    {
        English_USA = 0,
        German,
        Spanish,
        French,
        Dutch,
        Chinese_Simplified,
        Japanese,
        Korean,
        Russian,
        Czech,
        Polish,
        Hungarian,
        Brazilian_Portuguese
    }

    public partial class ConnectorElement
    {
        public MEPSystemClassification SystemClassification { get; set; }
    }

    public partial class FamilyInstanceCreationData
    {
        public FamilyInstanceCreationData(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            Location = location;
            Symbol = symbol;
            Level = level;
            StructuralType = structuralType;
        }

        internal XYZ Location { get; }

        internal FamilySymbol Symbol { get; }

        internal Level Level { get; }

        internal StructuralType StructuralType { get; }
    }

    /// <summary>Elements joined into one assembly; deleting the assembly keeps its members.</summary>
    public partial class AssemblyInstance : Element
    {
        private AssemblyInstance(Document document) : base(document)
        {
        }

        public string AssemblyTypeName
        {
            get => Name;
            set
            {
                if (Document.AllElements.OfType<AssemblyInstance>().Any(a => a != this && a.Name == value))
                {
                    throw new Exceptions.ArgumentException("The assembly type name is in use.");
                }
                Name = value;
            }
        }

        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            document.EnsureModifiable();
            if (assemblyMemberIds.Count == 0 || assemblyMemberIds.Any(id => document.GetElement(id) == null))
            {
                throw new Exceptions.ArgumentException("The members are not elements of the document.");
            }
            // The naming category argument is ignored and the assembly takes the category of the
            // first member, whereas Revit uses the naming category for the assembly's category and
            // type name.
            return new AssemblyInstance(document)
            {
                Name = "Assembly " + document.AllElements.OfType<AssemblyInstance>().Count(),
                Category = document.GetElement(assemblyMemberIds.First()).Category
            };
        }
    }

    public partial class SpatialElementBoundaryOptions
    {
    }

    public partial class BoundarySegment
    {
        private readonly Curve curve;

        internal BoundarySegment(Curve curve)
        {
            this.curve = curve;
        }

        public Curve GetCurve() => curve;
    }

    public partial class Element
    {
        public IList<Parameter> GetParameters(string name) => GetOrderedParameters().Where(p => p.Definition.Name == name).ToList();
    }

    public static partial class UpdaterRegistry
    {
        /// <summary>
        /// The document is ignored, so the updater is registered as for every document, unlike
        /// Revit, which limits it to the given document.
        /// </summary>
        public static void RegisterUpdater(IUpdater updater, Document document) => RegisterUpdater(updater);

        /// <summary>
        /// The document is ignored here too, so the trigger applies in every document, whereas
        /// Revit limits it to the given one.
        /// </summary>
        public static void AddTrigger(UpdaterId id, Document document, ElementFilter filter, ChangeType change) => AddTrigger(id, filter, change);

        public static void RemoveAllTriggers(UpdaterId id)
        {
            lock (sync)
            {
                if (triggers.ContainsKey(id))
                {
                    triggers[id].Clear();
                }
            }
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>A space: its level, vertical extent, design values and boundary loops.</summary>
    public partial class Space
    {
        public Level Level => Document.GetElement(LevelId) as Level;

        public double LimitOffset { get; set; }

        public double UnboundedHeight { get; internal set; }

        public double DesignSupplyAirflow { get; set; }

        public double DesignExhaustAirflow { get; set; }

        public double DesignCoolingLoad { get; set; }

        public double DesignHeatingLoad { get; set; }

        /// <summary>Stand-in: the boundary loops of the space, set by whoever draws it.</summary>
        internal IList<IList<BoundarySegment>> Boundary { get; } = new List<IList<BoundarySegment>>();

        /// <summary>
        /// The options are ignored, so the same loops come back whatever boundary location is asked
        /// for, unlike Revit, which measures the boundary as the options say.
        /// </summary>
        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options) => Boundary;

        /// <summary>Inside the first boundary loop in plan, and between the level and the top of the space.</summary>
        public bool IsPointInSpace(XYZ point)
        {
            double bottom = Level?.Elevation ?? 0;
            if (Boundary.Count == 0 || point.Z < bottom || point.Z > bottom + UnboundedHeight)
            {
                return false;
            }
            List<XYZ> corners = Boundary[0].Select(s => s.GetCurve().GetEndPoint(0)).ToList();
            bool inside = false;
            for (int i = 0, j = corners.Count - 1; i < corners.Count; j = i++)
            {
                if ((corners[i].Y > point.Y) != (corners[j].Y > point.Y) &&
                    point.X < (corners[j].X - corners[i].X) * (point.Y - corners[i].Y) / (corners[j].Y - corners[i].Y) + corners[i].X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    public partial interface IDuctFittingAndAccessoryPressureDropServer : ExternalService.IExternalServer
    {
    }
}

namespace Autodesk.Revit.DB.ExternalService
{
    public static partial class ExternalServices
    {
        public static partial class BuiltInExternalServices
        {
            public static readonly ExternalServiceId DuctFittingAndAccessoryPressureDropService = new ExternalServiceId(new Guid("8E6E5B5C-4B76-4C51-A2A9-C9AB3E3E8A3F"));
        }
    }
}

namespace Autodesk.Revit.Creation
{
    public partial class Document
    {
        public ICollection<Autodesk.Revit.DB.ElementId> NewFamilyInstances2(List<Autodesk.Revit.DB.FamilyInstanceCreationData> dataList)
        {
            return dataList.Select(d => NewFamilyInstance(d.Location, d.Symbol, d.Level, d.StructuralType).Id).ToList();
        }

        /// <summary>
        /// Stand-in: the host has no transition fitting family here, so the two connectors are
        /// joined directly and no fitting is returned.
        /// </summary>
        public Autodesk.Revit.DB.FamilyInstance NewTransitionFitting(Autodesk.Revit.DB.Connector connector1, Autodesk.Revit.DB.Connector connector2)
        {
            connector1.ConnectTo(connector2);
            return null;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Transaction
    {
        private readonly List<Element> addedElements = new List<Element>();

        internal void Added(Element element) => addedElements.Add(element);

        /// <summary>As the host does while committing: the updaters see the elements added in the transaction.</summary>
        private void RunUpdaters()
        {
            var added = addedElements.Where(e => e.IsValidObject).ToList();
            addedElements.Clear();
            if (added.Count > 0)
            {
                UpdaterRegistry.ElementsAdded(Document, added);
            }
        }
    }
}

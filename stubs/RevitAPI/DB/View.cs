// Stand-in for the host's (Autodesk Revit) views: a view element with its placement, template and
// per-element graphic overrides. Tests make views with the constructor and turn them with the
// RightDirection and UpDirection setters, which the host lacks.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only these members exist here, numbered by their order; the host's enum has more, such as
    /// Schedule and Legend, and other numbers.
    /// </summary>
    public enum ViewType
    {
        Undefined,
        FloorPlan,
        CeilingPlan,
        Elevation,
        Section,
        Detail,
        ThreeD,
        DrawingSheet,
        ProjectBrowser,
        Internal
    }

    /// <summary>
    /// The host's enum also has other disciplines, such as Architectural and Electrical.
    /// </summary>
    public enum ViewDiscipline
    {
        Mechanical = 4,
        Plumbing = 16
    }

    public partial class View : Element
    {
        private readonly Dictionary<ElementId, OverrideGraphicSettings> overrides = new Dictionary<ElementId, OverrideGraphicSettings>();

        /// <summary>Stand-in: a view of the given type looking along -ViewDirection.</summary>
        public View(Document document, ViewType viewType) : base(document)
        {
            ViewType = viewType;
        }

        public ViewType ViewType { get; }

        public bool IsTemplate { get; internal set; }

        public XYZ Origin { get; internal set; } = XYZ.Zero;

        public XYZ RightDirection { get; internal set; } = XYZ.BasisX;

        public XYZ UpDirection { get; internal set; } = XYZ.BasisY;

        public XYZ ViewDirection { get; internal set; } = XYZ.BasisZ;

        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;

        public SketchPlane SketchPlane { get; set; }

        /// <summary>Stand-in: the parameters this template leaves to the views that use it.</summary>
        internal ISet<ElementId> NonControlledTemplateParameterIds { get; } = new HashSet<ElementId>();

        public ICollection<ElementId> GetNonControlledTemplateParameterIds() => new List<ElementId>(NonControlledTemplateParameterIds);

        public OverrideGraphicSettings GetElementOverrides(ElementId elementId)
        {
            return overrides.TryGetValue(elementId, out var o) ? new OverrideGraphicSettings(o) : new OverrideGraphicSettings();
        }

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            overrides.TryGetValue(elementId, out var old);
            overrides[elementId] = new OverrideGraphicSettings(overrideGraphicSettings);
            Document.RecordUndo(() =>
            {
                if (old == null) overrides.Remove(elementId); else overrides[elementId] = old;
            });
        }
    }

    public partial class View3D : View
    {
        internal View3D(Document document) : base(document, ViewType.ThreeD)
        {
        }
    }

    public partial class OverrideGraphicSettings
    {
        public OverrideGraphicSettings()
        {
        }

        public OverrideGraphicSettings(OverrideGraphicSettings other)
        {
            ProjectionLineColor = other.ProjectionLineColor;
        }

        /// <summary>The override colour; an invalid colour means no override.</summary>
        public Color ProjectionLineColor { get; private set; } = Color.InvalidColorValue;

        public OverrideGraphicSettings SetProjectionLineColor(Color color)
        {
            ProjectionLineColor = color;
            return this;
        }
    }

    public partial class Color
    {
        private readonly byte red, green, blue;

        public Color(byte red, byte green, byte blue)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
            IsValid = true;
        }

        private Color()
        {
        }

        public static Color InvalidColorValue => new Color();

        public bool IsValid { get; }

        public byte Red => IsValid ? red : throw new Exceptions.InvalidOperationException("The colour is not valid.");

        public byte Green => IsValid ? green : throw new Exceptions.InvalidOperationException("The colour is not valid.");

        public byte Blue => IsValid ? blue : throw new Exceptions.InvalidOperationException("The colour is not valid.");
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Element
{

    /// <summary>
    /// Provide functionality to apply temporary color overrides to Elements.
    /// Use "using" operator to deal with this class instances.
    /// </summary>
    public class ElementsTemporaryGraphicOverride : IDisposable
    {
        /// <summary>
        /// Constructs a class instance to do on the fly color changes to Elements.
        /// The override lasts through the duration of "using" block.
        /// Elements would return back to their original colors when "using" block finishes.
        /// </summary>
        /// <param name="ot">Select if the override should take effect in the current view, or system wide.</param>
        /// <param name="c">Color to which show the elements.</param>
        /// <param name="v">Current view.</param>
        /// <param name="elements">List of elements to colorize.</param>
        public ElementsTemporaryGraphicOverride(OverrideType ot, Color c, Autodesk.Revit.DB.View v, List<Autodesk.Revit.DB.Element> elements)
            : this(ot, v)
        {
            // The private constructor runs first, so view and doc are set before SetOverride uses
            // them.
            SetOverride(ot, c, elements);
        }

        /// <summary>
        /// Constructs a class instance to do on the fly color changes to Elements.
        /// The override lasts through the duration of "using" block.
        /// Elements would return back to their original colors when "using" block finishes.
        /// </summary>
        /// <param name="ot">Select if the override should take effect in the current view, or system wide.</param>
        /// <param name="c">Color to which show the elements.</param>
        /// <param name="v">Current view.</param>
        /// <param name="element">The element to colorize.</param>
        public ElementsTemporaryGraphicOverride(OverrideType ot, Color c, Autodesk.Revit.DB.View v, Autodesk.Revit.DB.Element element)
            : this(ot, v)
        {
            // A single element is wrapped in a one-item list so both constructors share the same
            // override path.
            SetOverride(ot, c, new List<Autodesk.Revit.DB.Element>(1) { element });
        }

        private ElementsTemporaryGraphicOverride(OverrideType ot, Autodesk.Revit.DB.View v)
        {
            // A null view fails the same check as an invalid one and throws ArgumentException, not
            // ArgumentNullException.
            if (v?.IsValidObject != true) { throw new ArgumentException("View is not valid object", nameof(v)); }
            this.type = ot;
            this.view = v;
            this.doc = v.Document;
        }

        private Dictionary<ElementId, Color> oldProjectionLineColors;
        private OverrideType type;
        private Autodesk.Revit.DB.View view;
        private Document doc;

        /// <summary>
        /// Finish override elements being active.
        /// This method is here to comply to IDisposable/"using" contract.
        /// All changes made by constructor will be reverted.
        /// </summary>
        /// <remarks>
        /// This time this method does not implement the full "Disposable Pattern"!
        /// Hence it's public and not overrideable and provides it's own Dispose() implementation.
        /// </remarks>
        public void Dispose()
        {
            switch (type)
            {
                // The default OverrideType value means nothing was applied, so Dispose has nothing
                // to restore.
                case default(OverrideType):
                    break;
                case OverrideType.ProjectionLineColor:
                    RestoreOldProjectionLinesColor();
                    break;
                default:
                    // Any other override type cannot reach here after construction, because
                    // SetOverride throws for it.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Get the list of affected Elements, i.e. the elements which colors were changed.
        /// Element will appear in the list only once.
        /// If type of override if not ProjectionLineColor, method returns an empty list.
        /// </summary>
        public System.Collections.Generic.IList<ElementId> AppliedElements()
        {
            if (type == OverrideType.ProjectionLineColor)
            {
                // A null map yields an empty list instead of null.
                return oldProjectionLineColors?.Keys.ToList() ?? new List<ElementId>();
            }

            return new List<ElementId>();
        }

        private void SetOverride(OverrideType type, Color color, List<Autodesk.Revit.DB.Element> elements)
        {
            if (type == OverrideType.ProjectionLineColor)
            {
                SetProjectionLinesColor(color, elements);
            }
            else
            {
                // Only ProjectionLineColor is supported; any other type makes construction throw
                // after the view checks pass.
                throw new InvalidOperationException("Override operation not supported by this constructor");
            }
        }

        private void RestoreOldProjectionLinesColor()
        {
            if(type != OverrideType.ProjectionLineColor) { return; }

            // Elements deleted while the override was active are skipped.
            foreach (var elemAndColor in oldProjectionLineColors)
            {
                Autodesk.Revit.DB.Element elem = doc.GetElement(elemAndColor.Key);
                if (elem == null) { continue; }
                // The original colours are written back into the same view the override used.
                elem.SetColor(elemAndColor.Value, view, false);
            }
        }

        private void SetProjectionLinesColor(Color c, List<Autodesk.Revit.DB.Element> elements)
        {
            oldProjectionLineColors = new Dictionary<ElementId, Color>();
            // Only the first occurrence of an element is recoloured, so a duplicate cannot record
            // the override colour as the original and block the restore.
            elements.ForEach(e => 
            {
                if (!oldProjectionLineColors.ContainsKey(e.Id))
                {
                    Color oldColor = e.SetColor(c, view, false);
                    oldProjectionLineColors.Add(e.Id, oldColor);
                }
            });
        }
    }
}

// Stand-in for the host's (Autodesk Revit) UI session members the plug-ins use: the add-ins it has
// loaded, postable commands (kept in order; the host runs them after the current command) and
// multiple picks taken from the queued clicks. Tests read the posted commands from PostedCommands,
// which the host lacks.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum PostableCommand
    {
        DetailLine
    }

    public partial class RevitCommandId
    {
        private RevitCommandId() { }

        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand) => new RevitCommandId();
    }

    public partial class UIApplication
    {
        public AddInId ActiveAddInId => Application.ActiveAddInId;

        /// <summary>The external applications the host has started.</summary>
        public IList<IExternalApplication> LoadedApplications { get; } = new List<IExternalApplication>();

        /// <summary>The commands posted so far, which the host runs once the current command ends.</summary>
        internal IList<RevitCommandId> PostedCommands { get; } = new List<RevitCommandId>();

        public bool CanPostCommand(RevitCommandId commandId) => commandId != null;

        public void PostCommand(RevitCommandId commandId)
        {
            if (!CanPostCommand(commandId))
            {
                throw new Exceptions.ArgumentException("The command cannot be posted.");
            }
            PostedCommands.Add(commandId);
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public partial class Selection
    {
        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);

        /// <summary>Every queued element the filter allows, ended as with Finish; none queued answers as Esc.</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            if (PickClicks.Count == 0)
            {
                throw new Exceptions.OperationCanceledException("The user cancelled the pick.");
            }
            var references = new List<Reference>();
            while (PickClicks.Count > 0)
            {
                var element = document.GetElement(PickClicks.Dequeue());
                if (element != null && (selectionFilter == null || selectionFilter.AllowElement(element)))
                {
                    references.Add(new Reference(element));
                }
            }
            return references;
        }
    }
}

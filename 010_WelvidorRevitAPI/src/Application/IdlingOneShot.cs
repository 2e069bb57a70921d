using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.UI;
using JetBrains.Annotations;

namespace Welvidor.RevitAPI.Application
{
    /// <summary>
    /// If Revit is idle we can start a command.
    /// The result is we could do stuff which requires transactions.
    /// Important, the one shot fires the event only once and then unsubscribes from the event to avoid firing time and again.
    /// A simple example is to delay the selection so Revit will react after you have chosen or cancel. For further examples see the revit api sdk.
    /// </summary>
    [UsedImplicitly]
    public class IdlingOneShot
    {
        [NotNull] private readonly Action<UIApplication> action;
        [NotNull] private readonly UIApplication uiapp;
        
        /// <summary>
        /// Constructor of a one shot event.
        /// </summary>
        /// <param name="uiapp">UI application.</param>
        /// <param name="act">The action taken, if the one shot event idling event is fired.</param>
        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public IdlingOneShot([NotNull] UIApplication uiapp, [NotNull] Action<UIApplication> act)
        {
            action = act;
            this.uiapp = uiapp;
            Activate();
        }

        /// <summary>
        /// Reactivates the one shot event.
        /// </summary>
        public void ReActivate()
        {
            Activate();
        }

        /// <summary>
        /// Activate the Idling event.
        /// </summary>
        private void Activate()
        {
            // Each call adds another subscription. Calling ReActivate again before the event fires
            // stacks handlers, and since the handler removes only one of them, the action can run
            // more than once.
            uiapp.Idling += UiappOnIdling;
        }

        /// <summary>
        /// Default handler for IdlingEvent. Immediately switches owns handler off.
        /// </summary>
        /// <param name="sender">Revit UI application.</param>
        private void UiappOnIdling(object sender, Autodesk.Revit.UI.Events.IdlingEventArgs e)
        {
            // Unsubscribing comes before the action runs, so an action that throws still does not
            // fire again. The action can also call ReActivate to schedule itself once more.
            uiapp.Idling -= UiappOnIdling;
            action?.Invoke(uiapp);
        }
    }
}

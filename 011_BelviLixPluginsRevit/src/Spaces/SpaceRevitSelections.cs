/*
 * Provides two ways of selecting spaces and keeps the result in the static Elements list, which
 * each call resets. MepSpacesSelection prompts the user to pick one or several spaces.
 * PolygonAreaSelection registers an updater for newly added line elements, subscribes the given
 * idling handler and posts Revit's Detail Line command.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using BelviLix.Plugins.Revit.Filters;
using BelviLix.Plugins.Revit.Selections;
using Application = Autodesk.Revit.ApplicationServices.Application;
using static BelviLix.Plugins.Models.CustomerData;

namespace BelviLix.Plugins.Revit.Spaces
{
    public static class SpaceRevitSelections
    {
        /// <summary>
        /// Looked up once, then checked with CanPostCommand before it is posted.
        /// </summary>
        private static readonly RevitCommandId revitDetailLineCommand =
            RevitCommandId.LookupPostableCommandId(PostableCommand.DetailLine);

        public static List<Autodesk.Revit.DB.Element> Elements { get; set; }

        public static List<Autodesk.Revit.DB.Element> MepSpacesSelection(UIDocument uiDoc, string prompt, bool singleOnly)
        {
            var deviceSelection = new SpaceSelection(uiDoc);

            Elements = new List<Autodesk.Revit.DB.Element>();
            try
            {
                if (singleOnly)
                {
                    Elements.Add(deviceSelection.SelectSingle(CustomerSpecificData.ApplicationName, prompt));
                }
                else
                {
                    // Replaces the list with the one returned by SelectMultiple.
                    Elements = deviceSelection.SelectMultiple(CustomerSpecificData.ApplicationName, prompt);
                }
            }
            catch
            {
                // Any exception from picking is swallowed, and the list is returned as it stands,
                // possibly empty.
                return Elements;
            }

            return Elements;
        }

        public static List<Autodesk.Revit.DB.Element> PolygonAreaSelection
        (
            ExternalCommandData extCmdData,
            System.EventHandler<IdlingEventArgs> onIdling)
        {
            Elements = new List<Autodesk.Revit.DB.Element>();
            // If Revit does not allow posting, nothing is registered and the empty list is
            // returned.
            if (extCmdData.Application.CanPostCommand(revitDetailLineCommand))
            {
                var updater = new CustomUpdater(extCmdData.Application.ActiveAddInId);
                UpdaterRegistry.RegisterUpdater(updater);
                var trigger = new ElementCategoryFilter(BuiltInCategory.OST_Lines);//When creating a room by DrawSketch, it creates a detail line first, and then the detail line turns into room.
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), trigger, Autodesk.Revit.DB.Element.GetChangeTypeElementAddition());

                extCmdData.Application.Idling += onIdling;
                extCmdData.Application.PostCommand(revitDetailLineCommand);
            }
            // Returns the new empty list, because a posted command only runs after the current
            // external command returns.
            return Elements;
        }
    }
}

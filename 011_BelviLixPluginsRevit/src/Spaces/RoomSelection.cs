/*
 * Starts a polygon sketch for room selection: DetailLineIdling is first given the callback and
 * room height, and its idling handler is then passed to the routine that posts the detail-line
 * command.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using BelviLix.Plugins.Common;
using static BelviLix.Plugins.Models.CustomerData;
using BelviLix.Plugins.Models.Spaces;
using BelviLix.Plugins.Revit.Filters;
using BelviLix.Plugins.Revit.Selections;

namespace BelviLix.Plugins.Revit.Spaces
{
    public static class RoomSelection
    {
        public static void PolygonDraw(ExternalCommandData commandData, Action<RoomSelectionType, List<Element>, double> appCmd, double roomHeight)
        {
            // Called before the handler is subscribed, so this setup happens before the first
            // Idling event.
            DetailLineIdling.Init(appCmd, roomHeight);
            SpaceRevitSelections.PolygonAreaSelection(commandData, new EventHandler<IdlingEventArgs>(DetailLineIdling.OnIdling));
        }
    }
}

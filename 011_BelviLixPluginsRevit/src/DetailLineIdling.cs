/*
 * Runs a stored command once, after new elements have been collected. Init arms the handler, and
 * the first idle after Init is ignored. The next idle reads the ids gathered by CustomUpdater,
 * unsubscribes, unregisters the updater and clears the ids. It then passes the resolved elements
 * and the stored height to the command.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using BelviLix.Plugins.Models.Spaces;

namespace BelviLix.Plugins.Revit
{
	public static class DetailLineIdling
	{
		/// <summary>
		/// True after Init, so the next idle only resets it and the idle after that does the work.
		/// </summary>
		static private bool skipFirstIdle = false;
		private const RoomSelectionType SelectionType = RoomSelectionType.Room;
		static double roomHeight = 0.0;

		static private Action<RoomSelectionType, List<Element>, double> applicationCommand;
		public static void Init(Action<RoomSelectionType, List<Element>, double> appCmd, double height)
		{
			skipFirstIdle = true;
			applicationCommand = appCmd;
			roomHeight = height;
		}
		public static void OnIdling(object sender, IdlingEventArgs e)
		{
			// Obtain the object raising the event
			UIApplication uiApp = sender as UIApplication;
			if( uiApp != null )
			{
				// A fresh instance works here because the collected ids are static and the
				// UpdaterId comes from the fixed Guid.
				CustomUpdater updater = new CustomUpdater(uiApp.ActiveAddInId);

				if (!skipFirstIdle)
				{
					List<ElementId> roomElementIds = updater.GetCollectedElements();

					// unsubscribe
					uiApp.Idling -= OnIdling;
					UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
					// Safe to clear after reading, because the read returned a copy.
					updater.ClearCollectedElements();
					List<Element> roomElements = new List<Element>();

					// With no ids, the command is still called, with an empty list.
					if ((roomElementIds != null) && (roomElementIds.Count > 0))
					{
						foreach (var id in roomElementIds)
						{
							// get elements
                            Element roomElement = uiApp.ActiveUIDocument.Document.GetElement(id);
							roomElements.Add(roomElement);
						}
					}

					applicationCommand(SelectionType, roomElements, roomHeight);
				}
				skipFirstIdle = false;
			}
		}
	}
}

/*
 * A Revit dynamic updater that records the ids of elements added while it is triggered. The list
 * is static, so every instance shares one store. That includes instances built later from the same
 * add-in id, and all of them read and clear the same collected ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BelviLix.Plugins.Revit
{
	public class CustomUpdater : IUpdater
	{
		/// <summary>
		/// Static so that a new instance created elsewhere still sees the ids gathered by the
		/// registered instance.
		/// </summary>
		static private readonly List<ElementId> AddedElementsId = new List<ElementId>();

		private readonly UpdaterId updaterId;
		/// <summary>
		/// Fixed Guid, so any instance built with the same add-in id has the same UpdaterId and can
		/// unregister the registered one.
		/// </summary>
		private readonly Guid updaterGuid = new Guid("5AD8A29E-2FD1-40CC-8196-2B2CFF7154ED");
		private readonly string updaterName = "BelviLix Plugin Custom Updater";
		private readonly string updaterAdditionalInfo = "Updater for BelviLix plugin Revit functionality.";

		public CustomUpdater(AddInId addInId)
		{
			updaterId = new UpdaterId(addInId, updaterGuid);
		}

		public void Execute(UpdaterData data)
		{
			AddedElementsId.AddRange(data.GetAddedElementIds());
		}

		public List<ElementId> GetCollectedElements()
		{
			// Returns a copy, so a later clear does not empty the caller's list.
			return AddedElementsId.GetRange(0, AddedElementsId.Count);
		}
		public void ClearCollectedElements()
		{
			AddedElementsId.Clear();
		}

		public string GetAdditionalInformation()
		{
			return updaterAdditionalInfo;
		}

		public ChangePriority GetChangePriority()
		{
			return ChangePriority.RoomsSpacesZones;
		}

		public UpdaterId GetUpdaterId()
		{
			return updaterId;
		}

		public string GetUpdaterName()
		{
			return updaterName;
		}
	}
}

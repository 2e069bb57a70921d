/*
 * A Revit dynamic updater that collects family instances of one category as they are added to a
 * document. Register registers it inside a transaction, then sets a single addition trigger.
 * Execute stores the added elements, and GetCollectedElements returns those still valid.
 * UnRegister removes the updater.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BelviLix.Plugins.Revit
{
	public class DynamicModelUpdater : IUpdater
	{
		private readonly UpdaterId updaterId;
        private readonly List<Element> elements;

		public DynamicModelUpdater(AddInId addInId)
		{
			// A new Guid per instance, so only this instance can unregister itself.
			updaterId = new UpdaterId(addInId, Guid.NewGuid());
			elements = new List<Element>();
		}

		public void Register(Document doc, BuiltInCategory category)
		{
			using (Transaction trans = new Transaction(doc, "Dynamic model updater registering"))
			{
				trans.Start();
				// Guards against registering twice when Register is called again.
				if (!UpdaterRegistry.IsUpdaterRegistered(updaterId))
				{
					UpdaterRegistry.RegisterUpdater(this, doc);
				}
				trans.Commit();
			}

			AddTriggerForUpdater(doc, typeof(FamilyInstance), category);
		}

		public void UnRegister()
		{
			UpdaterRegistry.UnregisterUpdater(updaterId);
		}

		public List<Element> GetCollectedElements()
		{
			// Elements deleted after being collected are no longer valid objects and are dropped
			// here, though the stored list keeps them.
			return elements.Where(element => element.IsValidObject).ToList();
		}

		public void AddTriggerForUpdater(Document doc, Type type, BuiltInCategory category)
		{
			// Clearing first makes each call replace the watched class and category rather than
			// add another filter.
			UpdaterRegistry.RemoveAllTriggers(updaterId);
            ElementClassFilter filter = new ElementClassFilter(type);
			ElementCategoryFilter filter2 = new ElementCategoryFilter(category);
			LogicalAndFilter l = new LogicalAndFilter(filter, filter2);
			UpdaterRegistry.AddTrigger(updaterId, doc, l, Element.GetChangeTypeElementAddition());
		}

		public void Execute(UpdaterData data)
		{
			Document doc = data.GetDocument();
			foreach (ElementId eid in data.GetAddedElementIds())
			{
				// Resolved in the document that raised the change.
				elements.Add(doc.GetElement(eid));
			}
		}

		public UpdaterId GetUpdaterId()
		{
			return updaterId;
		}

		public ChangePriority GetChangePriority()
		{
			return ChangePriority.InteriorWalls;
		}

		public string GetUpdaterName()
		{
			return "BelviLix Connect Dynamic Model Updater";
		}

		public string GetAdditionalInformation()
		{
			return "Collects the installed elements (family instances) according to filter definition";
		}
	}
}

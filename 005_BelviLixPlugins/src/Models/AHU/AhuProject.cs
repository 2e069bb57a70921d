using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// A dimensioning project: its file (ID), the units in it and the unit the user chose.
	/// </summary>
	public class AhuProject
	{
		public AhuProject()
		{
			Ahus = new List<PluginAhu>();
		}

		public string ID { get; set; }

		public string SelectedAhuID { get; set; }

		public List<PluginAhu> Ahus { get; set; }

		public static List<Type> GetKnownTypes()
		{
			List<Type> knownTypes = PluginAhu.GetKnownTypes();
			knownTypes.Add(typeof(AhuProject));
			return knownTypes;
		}

		/// <summary>
		/// Reads a project document. A unit or component of a platform class names it in xsi:type
		/// (the class must be among the known types). Components may be listed beside the units:
		/// each goes to the unit its ParentID names. Returns null for an empty document.
		/// </summary>
		public static AhuProject DeserializeAhusAndComponents(string xml, List<Type> knownTypes)
		{
			if (string.IsNullOrEmpty(xml))
			{
				return null;
			}
			AhuProject project = XmlSerializeUtils.DeserializeObject<AhuProject>(xml, knownTypes != null ? knownTypes.ToArray() : null);
			foreach (PluginAhu component in project.Ahus.Where(a => a.IsComponent).ToList())
			{
				PluginAhu ahu = project.Ahus.FirstOrDefault(a => !a.IsComponent && a.ID == component.ParentID);
				if (ahu != null)
				{
					project.Ahus.Remove(component);
					ahu.Childs.Add(component);
				}
			}
			project.Ahus.ForEach(a => a.ReadChildComponents());
			return project;
		}

		/// <summary>
		/// Reads the project that the dimensioning program wrote to the file. Its units take the
		/// systems of the first unit of the project sent to the program, and the customer's data.
		/// Returns null when the program wrote no file.
		/// </summary>
		public static AhuProject ConvertXmlToProject(string path, AhuProject projectIn, List<Type> knownTypes, CustomerData customerData)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			AhuProject project = DeserializeAhusAndComponents(File.ReadAllText(path), knownTypes);
			if (project == null)
			{
				return null;
			}
			foreach (PluginAhu ahu in project.Ahus)
			{
				if (projectIn != null && projectIn.Ahus.Count > 0)
				{
					ahu.CopyConnectionSystems(projectIn.Ahus[0]);
				}
				ahu.CustomerData = customerData;
				ahu.Childs.ForEach(child => child.CustomerData = customerData);
				ahu.Vendor = customerData.Customer;
			}
			return project;
		}
	}
}

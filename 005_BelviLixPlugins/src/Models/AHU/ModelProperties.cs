using System;
using System.Collections.Generic;

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// The properties of a unit, connection or device, looked up by id.
	/// </summary>
	public class ModelProperties : List<ModelProperty>
	{
		public ModelProperty GetProperty(string id)
		{
			return Find(p => p.ID == id);
		}

		/// <summary>
		/// The default is returned when the property is missing or its value is empty.
		/// </summary>
		public T GetPropertyValue<T>(string id, T defaultValue)
		{
			ModelProperty property = GetProperty(id);
			if (property == null || string.IsNullOrEmpty(property.Value))
			{
				return defaultValue;
			}
			return property.GetValue<T>();
		}

		public T GetPropertyValue<T>(string id)
		{
			return GetPropertyValue(id, default(T));
		}

		/// <summary>
		/// A missing property is added with no description, unit or visibility.
		/// </summary>
		public void SetPropertyValue<T>(string id, T value)
		{
			ModelProperty property = GetProperty(id);
			if (property == null)
			{
				property = new ModelProperty(id, string.Empty, string.Empty, string.Empty);
				Add(property);
			}
			property.SetValue(value);
		}

		/// <summary>
		/// True only for an existing property whose visibility is "true" (any case).
		/// </summary>
		public bool GetVisibility(string id)
		{
			ModelProperty property = GetProperty(id);
			return property != null && string.Equals(property.Visibility, "true", StringComparison.OrdinalIgnoreCase);
		}
	}
}

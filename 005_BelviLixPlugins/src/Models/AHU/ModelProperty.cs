using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.AHU
{
	/// <summary>
	/// One named value of a unit, connection or device. The value is kept as invariant text, so
	/// numbers use a dot as decimal separator.
	/// </summary>
	public class ModelProperty
	{
		public ModelProperty()
		{
		}

		public ModelProperty(string id, string description, string value, string unit)
		{
			ID = id;
			Description = description;
			Value = value;
			Unit = unit;
		}

		[XmlAttribute("id")]
		public string ID { get; set; }

		[XmlAttribute("d")]
		public string Description { get; set; }

		[XmlAttribute("v")]
		public string Value { get; set; }

		[XmlAttribute("u")]
		public string Unit { get; set; }

		/// <summary>
		/// "true" when the value is shown to the user and written to the drawing.
		/// </summary>
		[XmlAttribute("visibility")]
		public string Visibility { get; set; }

		public void SetValue<T>(T value)
		{
			Value = TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value);
		}

		/// <summary>
		/// An empty value gives the default of T.
		/// </summary>
		public T GetValue<T>()
		{
			if (string.IsNullOrEmpty(Value))
			{
				return default(T);
			}
			return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(Value);
		}
	}
}

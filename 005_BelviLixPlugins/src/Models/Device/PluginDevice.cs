using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Models.Device
{
	/// <summary>
	/// A duct device (silencer, damper ...) as the dimensioning software describes it, with the
	/// product database files its family is made from. Its properties hold the data of the duct
	/// it goes to: Shape_ID, Diameter_mm, Width_mm, Height_mm, AirFlow_ls and Sounds_dB.
	/// </summary>
	[DataContract]
	public class PluginDevice
	{
		public PluginDevice()
		{
			Properties = new ModelProperties();
			ID = string.Empty;
			SystemID = string.Empty;
			UserCode = string.Empty;
		}

		[DataMember] public string ID { get; set; }
		[DataMember] public string Name { get; set; }
		[DataMember] public string ClassName { get; set; }
		[DataMember] public string ProductCode { get; set; }
		[DataMember] public string SystemID { get; set; }
		[DataMember] public string UserCode { get; set; }
		[DataMember] public string DatabaseFileName { get; set; }
		[DataMember] public string DictionaryFileName { get; set; }
		[DataMember] [XmlElement("prop")] public ModelProperties Properties { get; set; }

		[XmlIgnore] public CustomerData CustomerData { get; set; }

		/// <summary>
		/// The platform's element (a bend) that the device replaces, if any.
		/// </summary>
		[XmlIgnore] public object ReplacableElement { get; set; }

		public static List<Type> GetKnownTypes()
		{
			return new List<Type> { typeof(PluginDevice) };
		}

		public virtual string GetPlatform()
		{
			return string.Empty;
		}

		public virtual string GetPlatformVersion()
		{
			return string.Empty;
		}
	}
}

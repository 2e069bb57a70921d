using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BelviLix.Plugins
{
	/// <summary>
	/// XML (XmlSerializer) text of the models. The extra types are the derived types that may
	/// appear in the object, such as the platform's unit and connection classes.
	/// </summary>
	public static class XmlSerializeUtils
	{
		/// <summary>
		/// The text is decoded from the UTF-8 bytes the serializer wrote, so its declaration names
		/// UTF-8, as the family creator reads it.
		/// </summary>
		public static string SerializeObject<T>(this T obj, Type[] extra_types = null)
		{
			using (var stream = new MemoryStream())
			{
				CreateSerializer<T>(extra_types).Serialize(stream, obj);
				stream.Position = 0L;
				return new StreamReader(stream).ReadToEnd();
			}
		}

		public static T DeserializeObject<T>(string xmlContent, Type[] extra_types = null)
		{
			using (var reader = new StringReader(xmlContent))
			{
				return (T)CreateSerializer<T>(extra_types).Deserialize(reader);
			}
		}

		/// <summary>
		/// False, with the default of T, when the text is not a T document.
		/// </summary>
		public static bool TryDeserialize<T>(string xmlContent, Type[] extra_types, out T result)
		{
			result = default(T);
			if (string.IsNullOrEmpty(xmlContent))
			{
				return false;
			}
			try
			{
				result = DeserializeObject<T>(xmlContent, extra_types);
				return true;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		/// <summary>
		/// A serializer made with extra types is a new generated assembly each time, so one is
		/// kept per type and set of extra types.
		/// </summary>
		private static XmlSerializer CreateSerializer<T>(Type[] extra_types)
		{
			string key = typeof(T).AssemblyQualifiedName + (extra_types != null ? string.Join("|", extra_types.Select(t => t.AssemblyQualifiedName)) : string.Empty);
			lock (serializers)
			{
				XmlSerializer serializer;
				if (!serializers.TryGetValue(key, out serializer))
				{
					serializer = extra_types != null ? new XmlSerializer(typeof(T), extra_types) : new XmlSerializer(typeof(T));
					serializers[key] = serializer;
				}
				return serializer;
			}
		}

		private static readonly Dictionary<string, XmlSerializer> serializers = new Dictionary<string, XmlSerializer>();
	}
}

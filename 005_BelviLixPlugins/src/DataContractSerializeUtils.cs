using System.Runtime.Serialization;
using System.IO;
using System.Xml;
using System.Xml.Schema;


namespace BelviLix.Plugins
{
	public class DataContractSerializeUtils
	{
		/// <summary>
		/// Writes the object schema
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="file_name"></param>
		public static void WriteObjectSchema<T>(string file_name)
		{
			XsdDataContractExporter exporter = new XsdDataContractExporter();
			// Nothing is written, not even an empty file, when the type cannot be exported.
			if (exporter.CanExport(typeof(T)))		// some types are not exportable by the exporter (DataSets, for example)
			{
				FileStream file = new FileStream(file_name, FileMode.Create);
				exporter.Export(typeof(T));
				// Only schemas in the root element's namespace are written; each is appended to
				// the same file one after another.
				foreach (XmlSchema s in exporter.Schemas.Schemas(exporter.GetRootElementName(typeof(T)).Namespace))
				{
					s.Write(file);
				}
				file.Close();
			}
		}

		/// <summary>
		/// Serializes the object
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj"></param>
		/// <param name="file_name"></param>
		public static void SerializeObject<T>(T obj, string file_name)
		{
			// Create truncates an existing file; FileShare.None locks it against other readers
			// during the write.
			FileStream file = new FileStream(file_name, FileMode.Create, FileAccess.Write, FileShare.None);
			DataContractSerializer ser = new DataContractSerializer(typeof(T));
			ser.WriteObject(file, obj);
			file.Close();
		}

		/// <summary>
		/// Deserializes the object
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="file_name">XML file name</param>
		/// <returns></returns>
		public static T DeserializeObject<T>(string file_name)
		{
			// ReadWrite sharing lets the file be read while another process has it open for
			// writing.
			FileStream file = new FileStream(file_name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			// Default quotas limit sizes such as string length and array length, so large files
			// can fail to load.
			XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(file, new XmlDictionaryReaderQuotas());
			DataContractSerializer ser = new DataContractSerializer(typeof(T));
			// True makes the serializer check that the root element name matches the contract of
			// T.
			T obj = (T)ser.ReadObject(reader, true);    // true enables XML record subsets while/if so configured
			reader.Close();
			file.Close();
			return obj;
		}
	}
}

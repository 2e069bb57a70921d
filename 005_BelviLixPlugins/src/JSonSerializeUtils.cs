using Newtonsoft.Json;

namespace BelviLix.Plugins
{
	/// <summary>
	/// JSON text of the models.
	/// </summary>
	public static class JSonSerializeUtils
	{
		public static T DeserializeObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}

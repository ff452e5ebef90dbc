using System.Collections.Generic;
using System.Text.Json;

namespace MassUtilsCollection.MiniJSON
{
	/// <summary>
	/// JSON to and from plain values: objects become Dictionary&lt;string, object&gt;, arrays
	/// List&lt;object&gt;, numbers long or double. The text is parsed and written by System.Text.Json.
	/// </summary>
	public static class Json
	{
		/// <summary>
		/// Null for null, empty or malformed text.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json)) return null;

			try {
				using (JsonDocument document = JsonDocument.Parse(json)) {
					return ToValue(document.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj);
		}

		private static object ToValue(JsonElement element)
		{
			switch (element.ValueKind) {
				case JsonValueKind.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject()) {
						dictionary[property.Name] = ToValue(property.Value);
					}
					return dictionary;

				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray()) {
						list.Add(ToValue(item));
					}
					return list;

				case JsonValueKind.String:
					return element.GetString();

				case JsonValueKind.Number:
					long number;
					if (element.TryGetInt64(out number)) return number;
					return element.GetDouble();

				case JsonValueKind.True:
					return true;

				case JsonValueKind.False:
					return false;

				default:
					return null;
			}
		}
	}
}

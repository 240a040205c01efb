// Stand-in for JsonFx's JsonReader (JsonFx.Json): Deserialize<T>(string) parses with System.Text.Json's JsonDocument.
// JSON objects become Dictionary<string, object>, arrays object[], integral numbers int when they fit and long
// otherwise, other numbers double, strings string, true/false bool, null null (what FXJson.Read and the packets read).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		static readonly JsonDocumentOptions Options = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip,
			MaxDepth = 256,
		};

		/// <summary>Empty or blank text gives default(T); malformed JSON throws System.Text.Json.JsonException.</summary>
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
				return default(T);

			using (JsonDocument document = JsonDocument.Parse(value, Options))
			{
				object result = ToObject(document.RootElement);
				if (result == null)
					return default(T);
				return (T)result;
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dictionary[property.Name] = ToObject(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					object[] array = new object[element.GetArrayLength()];
					int index = 0;
					foreach (JsonElement item in element.EnumerateArray())
						array[index++] = ToObject(item);
					return array;
				case JsonValueKind.Number:
					if (element.TryGetInt32(out int i)) return i;
					if (element.TryGetInt64(out long l)) return l;
					return element.GetDouble();
				case JsonValueKind.String:
					return element.GetString();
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

// Stand-in for JsonFx's JsonWriter (JsonFx.Json): Serialize(object) writes JSON text with System.Text.Json's Utf8JsonWriter.
// Written values: null, strings, chars, bools, numbers (enums as their number), dictionaries (keys as text),
// lists and arrays, and any other object as a JSON object of its public instance fields and readable properties.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		static readonly JsonWriterOptions Options = new JsonWriterOptions
		{
			// Keeps non-ASCII text (Korean nicknames and chat) readable; the output is not meant for HTML.
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			MaxDepth = 256,
		};

		public static string Serialize(object value)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, Options))
				{
					WriteValue(writer, value);
				}
				return System.Text.Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void WriteValue(Utf8JsonWriter writer, object value)
		{
			switch (value)
			{
				case null: writer.WriteNullValue(); return;
				case string s: writer.WriteStringValue(s); return;
				case char c: writer.WriteStringValue(c.ToString()); return;
				case bool b: writer.WriteBooleanValue(b); return;
				case Enum e: WriteValue(writer, Convert.ChangeType(e, Enum.GetUnderlyingType(e.GetType()))); return;
				case int i: writer.WriteNumberValue(i); return;
				case long l: writer.WriteNumberValue(l); return;
				case short sh: writer.WriteNumberValue(sh); return;
				case sbyte sb: writer.WriteNumberValue(sb); return;
				case byte by: writer.WriteNumberValue(by); return;
				case ushort us: writer.WriteNumberValue(us); return;
				case uint ui: writer.WriteNumberValue(ui); return;
				case ulong ul: writer.WriteNumberValue(ul); return;
				case decimal m: writer.WriteNumberValue(m); return;
				case float f:
					if (float.IsNaN(f) || float.IsInfinity(f)) writer.WriteNullValue(); else writer.WriteNumberValue(f);
					return;
				case double d:
					if (double.IsNaN(d) || double.IsInfinity(d)) writer.WriteNullValue(); else writer.WriteNumberValue(d);
					return;
				case IDictionary dictionary:
					writer.WriteStartObject();
					foreach (DictionaryEntry entry in dictionary)
					{
						writer.WritePropertyName(Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture));
						WriteValue(writer, entry.Value);
					}
					writer.WriteEndObject();
					return;
				case IEnumerable list:
					writer.WriteStartArray();
					foreach (object item in list)
						WriteValue(writer, item);
					writer.WriteEndArray();
					return;
			}

			// A plain object: its public instance fields, then its readable non-indexed properties.
			Type type = value.GetType();
			writer.WriteStartObject();
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				writer.WritePropertyName(field.Name);
				WriteValue(writer, field.GetValue(value));
			}
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!property.CanRead || property.GetIndexParameters().Length > 0)
					continue;
				writer.WritePropertyName(property.Name);
				WriteValue(writer, property.GetValue(value));
			}
			writer.WriteEndObject();
		}
	}
}

// Stand-in support for the Pomelo client replacement and the game server stand-in: the wire format they share,
// one JSON object per line ({"id":n,"route":"..","body":{..}} requests, {"id":n,"body":{..}} replies,
// {"route":"..","body":{..}} pushes), and the JSON encoding/decoding of SimpleJson-style values
// (objects -> JsonObject, arrays -> List<object>, integers -> long, other numbers -> double).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
using SimpleJson;

namespace Pomelo.DotNetClient
{
	internal static class LineJson
	{
		public static string Encode(object value)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream))
				{
					Write(writer, value);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static object Decode(string text)
		{
			using (var document = JsonDocument.Parse(text))
			{
				return Read(document.RootElement);
			}
		}

		public static JsonObject DecodeObject(string text)
		{
			return Decode(text) as JsonObject;
		}

		/// <summary>
		/// Messages here are JSON objects written one per line, while the Pomelo protocol frames
		/// binary packages that carry a type and length header.
		/// </summary>
		public static JsonObject Message(object id, string route, object body)
		{
			var message = new JsonObject();
			if (id != null)
				message["id"] = id;
			if (route != null)
				message["route"] = route;
			message["body"] = body ?? new JsonObject();
			return message;
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			switch (value)
			{
				case null: writer.WriteNullValue(); break;
				case string s: writer.WriteStringValue(s); break;
				case bool b: writer.WriteBooleanValue(b); break;
				case Enum e: writer.WriteNumberValue(Convert.ToInt64(e)); break;
				case float f when float.IsFinite(f): writer.WriteNumberValue((decimal)f); break;
				case double d when double.IsFinite(d): writer.WriteNumberValue(d); break;
				case decimal m: writer.WriteNumberValue(m); break;
				case ulong u: writer.WriteNumberValue(u); break;
				case sbyte or byte or short or ushort or int or uint or long: writer.WriteNumberValue(Convert.ToInt64(value)); break;
				case DateTime t: writer.WriteStringValue(t.ToString("O")); break;
				case IDictionary<string, object> dict:
					writer.WriteStartObject();
					foreach (var pair in dict)
					{
						writer.WritePropertyName(pair.Key);
						Write(writer, pair.Value);
					}
					writer.WriteEndObject();
					break;
				case IDictionary dict:
					writer.WriteStartObject();
					foreach (DictionaryEntry pair in dict)
					{
						writer.WritePropertyName(Convert.ToString(pair.Key, CultureInfo.InvariantCulture));
						Write(writer, pair.Value);
					}
					writer.WriteEndObject();
					break;
				case IEnumerable list:
					writer.WriteStartArray();
					foreach (var item in list)
						Write(writer, item);
					writer.WriteEndArray();
					break;
				default: writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture)); break;
			}
		}

		static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var obj = new JsonObject();
					foreach (var property in element.EnumerateObject())
						obj[property.Name] = Read(property.Value);
					return obj;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (var item in element.EnumerateArray())
						list.Add(Read(item));
					return list;
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number: return element.TryGetInt64(out var l) ? (object)l : element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

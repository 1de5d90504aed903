// Stand-in for the MiniJSON script: JSON text to and from plain objects (Dictionary<string, object>,
// List<object>, string, long, double, bool, null), handing the reading and writing on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var document = JsonDocument.Parse(json)) return ToObject(document.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var map = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) map[p.Name] = ToObject(p.Value);
                    return map;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream)) Write(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// A float is widened to double before writing, so 0.1f comes out as 0.10000000149011612,
        /// where MiniJSON writes the float's round-trip text 0.1. NaN or an infinity makes
        /// Utf8JsonWriter throw, where MiniJSON writes their text.
        /// </summary>
        static void Write(Utf8JsonWriter w, object value)
        {
            if (value == null) w.WriteNullValue();
            else if (value is string) w.WriteStringValue((string)value);
            else if (value is bool) w.WriteBooleanValue((bool)value);
            else if (value is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (value is IList)
            {
                w.WriteStartArray();
                foreach (var item in (IList)value) Write(w, item);
                w.WriteEndArray();
            }
            else if (value is char) w.WriteStringValue(value.ToString());
            else if (value is float || value is double || value is decimal) w.WriteNumberValue(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
            else if (value is System.IConvertible && !(value is System.Enum)) w.WriteNumberValue(System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else w.WriteStringValue(value.ToString());
        }
    }
}

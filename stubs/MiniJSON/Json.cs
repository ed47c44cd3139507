// Stands in for MiniJSON's Json class: Deserialize/Serialize, with the parsing and writing handed to System.Text.Json.
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		static readonly JsonSerializerOptions m_options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		// Objects come back as Dictionary<string, object>, arrays as List<object>. As in MiniJSON only the first
		// value of the text is read (anything after it is ignored), and text that is not JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			Utf8JsonReader reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(json), new JsonReaderOptions { AllowMultipleValues = true });
			try { return ToObject(JsonElement.ParseValue(ref reader)); }
			catch (JsonException) { return null; }
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj, m_options);
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement v in e.EnumerateArray()) list.Add(ToObject(v));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					// Callers read numbers through Convert; whole numbers are int (long when too big) and others double.
					int i;
					long l;
					if (e.TryGetInt32(out i)) return i;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

// Stands in for Prime31's Json (encode/decode, Prime31's bundled MiniJSON) and Utils.logObject.
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public static class Json
	{
		public static string encode(object obj)
		{
			return MiniJSON.Json.Serialize(obj);
		}

		public static object decode(string json)
		{
			return MiniJSON.Json.Deserialize(json);
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(JsonSerializer.Serialize(obj, new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}
}

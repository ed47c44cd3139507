// Stands in for SimpleJSON (JSON.Parse, JSONNode, JSONArray), with the parsing handed to System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Wrap(JsonDocument.Parse(aJSON).RootElement);
		}
	}

	public class JSONNode
	{
		// Undefined for a key or index that is not there: such a node reads as a null string, as in SimpleJSON.
		internal readonly JsonElement m_element;

		internal JSONNode(JsonElement element) { m_element = element; }

		internal static JSONNode Wrap(JsonElement element)
		{
			return element.ValueKind == JsonValueKind.Array ? new JSONArray(element) : new JSONNode(element);
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JsonElement value;
				return m_element.ValueKind == JsonValueKind.Object && m_element.TryGetProperty(aKey, out value) ? Wrap(value) : new JSONNode(default(JsonElement));
			}
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				return aIndex >= 0 && aIndex < Count && m_element.ValueKind == JsonValueKind.Array ? Wrap(m_element[aIndex]) : new JSONNode(default(JsonElement));
			}
		}

		public int Count
		{
			get
			{
				if (m_element.ValueKind == JsonValueKind.Array) return m_element.GetArrayLength();
				if (m_element.ValueKind == JsonValueKind.Object) return m_element.EnumerateObject().Count();
				return 0;
			}
		}

		// As in SimpleJSON, a node that is not there gives an empty array; any other non-array gives null.
		public JSONArray AsArray
		{
			get { return this as JSONArray ?? (m_element.ValueKind == JsonValueKind.Undefined ? new JSONArray(m_element) : null); }
		}

		public static implicit operator string(JSONNode d)
		{
			if (d == null) return null;
			switch (d.m_element.ValueKind)
			{
				case JsonValueKind.Undefined: return null;
				case JsonValueKind.String: return d.m_element.GetString();
				case JsonValueKind.Object:
				case JsonValueKind.Array: return string.Empty;
				default: return d.m_element.GetRawText();   // numbers as written, true/false, null
			}
		}
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonElement element) : base(element) { }
	}
}

// Stand-in for SimpleJSON: JSON.Parse and the node members the scripts read, handing the parsing
// on to System.Text.Json. A missing key or index reads as an empty node.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool exists;
		internal JSONNode(JsonElement element, bool exists) { this.element = element; this.exists = exists; }

		public JSONNode this[int index]
		{
			get
			{
				bool ok = exists && element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength();
				return ok ? new JSONNode(element[index], true) : new JSONNode(default, false);
			}
		}
		public JSONNode this[string key]
		{
			get
			{
				JsonElement child = default;
				bool ok = exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child);
				return ok ? new JSONNode(child, true) : new JSONNode(default, false);
			}
		}
		public int Count
		{
			get
			{
				if (!exists) return 0;
				if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
				int n = 0;
				if (element.ValueKind == JsonValueKind.Object) foreach (var p in element.EnumerateObject()) n++;
				return n;
			}
		}
		public string Value
		{
			get
			{
				if (!exists) return "";
				// An object or array reads here as its raw JSON text, whereas SimpleJSON's Value
				// for one is empty.
				return element.ValueKind == JsonValueKind.String ? element.GetString() : element.ValueKind == JsonValueKind.Null ? "" : element.GetRawText();
			}
		}
		public int AsInt { get { int v; return int.TryParse(Value, out v) ? v : 0; } }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text)) return new JSONNode(doc.RootElement.Clone(), true);
		}
	}
}

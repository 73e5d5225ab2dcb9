// Stand-in for the JSONObject parser: parses through System.Text.Json, trailing commas allowed;
// an object's values stand in list in their order, with their keys beside them.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject {
	public List<JSONObject> list = new List<JSONObject>();
	List<string> keys = new List<string>();
	public string str;
	public float n;

	public JSONObject(string json, bool strict) {
		using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true })) {
			Read(doc.RootElement);
		}
	}

	JSONObject(JsonElement e) {
		Read(e);
	}

	void Read(JsonElement e) {
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			foreach (JsonProperty p in e.EnumerateObject()) {
				keys.Add(p.Name);
				list.Add(new JSONObject(p.Value));
			}
			break;
		case JsonValueKind.Array:
			foreach (JsonElement item in e.EnumerateArray()) {
				list.Add(new JSONObject(item));
			}
			break;
		case JsonValueKind.String:
			str = e.GetString();
			break;
		case JsonValueKind.Number:
			n = e.GetSingle();
			break;
		}
	}

	public JSONObject this[int index] { get { return list[index]; } }

	public JSONObject this[string key] {
		get {
			int i = keys.IndexOf(key);
			return i < 0 ? null : list[i];
		}
	}
}

// Stand-in for JSONObject (the Unity JSON class of the asset store): a JSON text read into a tree of
// JSONObject nodes with System.Text.Json. Only what the game reads: list (an array's items or an
// object's values, in order), Count, the key indexer (null for a missing key) and the values str, n
// and b. As in the original, str keeps a string's escape sequences as written.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	public List<JSONObject> list;
	public string str;
	public float n;
	public bool b;

	List<string> keys;

	public JSONObject(string text)
	{
		using (JsonDocument document = JsonDocument.Parse(text))
		{
			Read(document.RootElement);
		}
	}

	JSONObject(JsonElement element)
	{
		Read(element);
	}

	/// <summary>The number of items or values; -1 for a plain value.</summary>
	public int Count
	{
		get { return list == null ? -1 : list.Count; }
	}

	public JSONObject this[string key]
	{
		get
		{
			int index = keys == null ? -1 : keys.IndexOf(key);
			return index < 0 ? null : list[index];
		}
	}

	void Read(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					keys.Add(property.Name);
					list.Add(new JSONObject(property.Value));
				}
				break;
			case JsonValueKind.Array:
				list = new List<JSONObject>();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String:
				string raw = element.GetRawText();
				str = raw.Substring(1, raw.Length - 2);
				break;
			case JsonValueKind.Number:
				n = element.GetSingle();
				break;
			case JsonValueKind.True:
				b = true;
				break;
		}
	}
}

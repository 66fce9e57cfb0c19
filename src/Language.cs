using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The game's strings, from the one strings asset (Resources/Strings.json, key to text). A text's
/// {name} placeholders take the values given; a missing key reads as the key itself.
/// </summary>
public static class Language
{
	private static Dictionary<string, string> strings;

	public static string Get(string key)
	{
		if (strings == null)
		{
			strings = JsonSerializer.Deserialize<Dictionary<string, string>>(Resources.Load<TextAsset>("Strings").text);
		}
		string text;
		if (!strings.TryGetValue(key, out text))
		{
			Logger.Warn("Language: no string " + key);
			return key;
		}
		return text;
	}

	public static string Get(string key, Dictionary<string, string> values)
	{
		string text = Get(key);
		foreach (KeyValuePair<string, string> value in values)
		{
			text = text.Replace("{" + value.Key + "}", value.Value);
		}
		return text;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of key and value strings kept as an asset, such as the local to live id lists of the
/// games service.
/// </summary>
public class StringPairList : ScriptableObject
{
	[System.Serializable]
	public class StringPair
	{
		public string key;
		public string value;
	}

	public List<StringPair> pairs = new List<StringPair>();

	/// <summary>
	/// For a key listed twice the last value wins.
	/// </summary>
	public Dictionary<string, string> GetAsDictionary()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		foreach (StringPair pair in pairs)
		{
			dictionary[pair.key] = pair.value;
		}
		return dictionary;
	}
}

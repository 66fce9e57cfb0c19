// Stand-in for SimpleJSON (the Unity JSON parser of the asset store): a JSON text read into nodes.
// As in the original, the parser is lenient (a value may be written without quotes) and every
// value is kept as text: Value reads or sets it, AsInt parses it (0 when it is not a number).
// Only what the game reads: Parse, AsArray with Childs, Count, the key indexer (null for a missing
// key), Value and AsInt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual string Value { get { return ""; } set { } }

		public virtual int Count { get { return 0; } }

		public virtual JSONNode this[string key] { get { return null; } }

		public virtual JSONArray AsArray { get { return this as JSONArray; } }

		public int AsInt
		{
			get
			{
				int v;
				return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
			}
		}

		/// <summary>The root node of the text; null for a text with no value in it.</summary>
		public static JSONNode Parse(string text)
		{
			Stack<JSONNode> open = new Stack<JSONNode>();
			JSONNode root = null;
			StringBuilder token = new StringBuilder();
			string key = null;
			bool quoted = false, inQuotes = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (inQuotes)
				{
					if (c == '"')
					{
						inQuotes = false;
					}
					else if (c == '\\' && i + 1 < text.Length)
					{
						char n = text[++i];
						switch (n)
						{
							case 'n': token.Append('\n'); break;
							case 't': token.Append('\t'); break;
							case 'r': token.Append('\r'); break;
							case 'b': token.Append('\b'); break;
							case 'f': token.Append('\f'); break;
							case 'u': token.Append((char)int.Parse(text.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; break;
							default: token.Append(n); break;
						}
					}
					else
					{
						token.Append(c);
					}
					continue;
				}
				switch (c)
				{
					case '{':
					case '[':
						JSONNode node = c == '{' ? (JSONNode)new JSONClass() : new JSONArray();
						if (open.Count > 0) Add(open.Peek(), key, node);
						else root = node;
						open.Push(node);
						key = null;
						token.Length = 0;
						quoted = false;
						break;
					case '}':
					case ']':
						if (open.Count == 0) throw new Exception("JSON Parse: Too many closing brackets");
						if (token.Length > 0 || quoted) Add(open.Peek(), key, new JSONData(token.ToString()));
						open.Pop();
						key = null;
						token.Length = 0;
						quoted = false;
						break;
					case ':':
						key = token.ToString();
						token.Length = 0;
						quoted = false;
						break;
					case ',':
						if (token.Length > 0 || quoted) Add(open.Peek(), key, new JSONData(token.ToString()));
						key = null;
						token.Length = 0;
						quoted = false;
						break;
					case '"':
						inQuotes = true;
						quoted = true;
						break;
					case ' ':
					case '\t':
					case '\r':
					case '\n':
						break;
					default:
						token.Append(c);
						break;
				}
			}
			if (inQuotes) throw new Exception("JSON Parse: Quotation marks seems to be messed up.");
			return root;
		}

		private static void Add(JSONNode parent, string key, JSONNode child)
		{
			JSONClass obj = parent as JSONClass;
			if (obj != null) obj.children[key ?? ""] = child;
			else ((JSONArray)parent).children.Add(child);
		}
	}

	public class JSONArray : JSONNode
	{
		internal readonly List<JSONNode> children = new List<JSONNode>();

		public override int Count { get { return children.Count; } }

		public IEnumerable<JSONNode> Childs { get { return children; } }
	}

	public class JSONClass : JSONNode
	{
		internal readonly Dictionary<string, JSONNode> children = new Dictionary<string, JSONNode>();

		public override int Count { get { return children.Count; } }

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode n;
				return children.TryGetValue(key, out n) ? n : null;
			}
		}
	}

	public class JSONData : JSONNode
	{
		private string value;

		public JSONData(string value)
		{
			this.value = value;
		}

		public override string Value { get { return value; } set { this.value = value; } }
	}
}

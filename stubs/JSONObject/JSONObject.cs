// Stand-in for the JSONObject library (Defective Studios): parses JSON text (objects, arrays, strings, numbers, true/false/null); string indexer and `str`.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

public class JSONObject
{
	static readonly Regex sNumber = new Regex(@"\G-?(0|[1-9][0-9]*)(\.[0-9]+)?([eE][+-]?[0-9]+)?");

	public string str;
	Dictionary<string, JSONObject> mFields;
	List<JSONObject> mList;

	JSONObject() { }

	public JSONObject(string _json)
	{
		int i = 0;
		try
		{
			Parse(_json, ref i);
			Skip(_json, ref i);
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) { i = -1; }
		if (i != _json.Length) throw new FormatException("Not valid JSON: " + _json);
	}

	// A key that is absent, or a value that is not an object, gives null.
	public JSONObject this[string _key]
	{
		get
		{
			JSONObject v;
			return mFields != null && mFields.TryGetValue(_key, out v) ? v : null;
		}
	}

	static void Skip(string s, ref int i)
	{
		while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
	}

	static void Expect(string s, ref int i, char c)
	{
		Skip(s, ref i);
		if (s[i] != c) throw new FormatException("JSON: '" + c + "' expected at " + i);
		i++;
	}

	void Parse(string s, ref int i)
	{
		Skip(s, ref i);
		char c = s[i];
		if (c == '{' || c == '[')
		{
			bool obj = c == '{';
			char close = obj ? '}' : ']';
			if (obj) mFields = new Dictionary<string, JSONObject>(); else mList = new List<JSONObject>();
			i++;
			Skip(s, ref i);
			if (s[i] == close) { i++; return; }
			while (true)
			{
				string key = null;
				if (obj) { Expect(s, ref i, '"'); i--; key = ReadString(s, ref i); Expect(s, ref i, ':'); }
				JSONObject v = new JSONObject();
				v.Parse(s, ref i);
				if (obj) mFields[key] = v; else mList.Add(v);
				Skip(s, ref i);
				if (s[i++] == close) return;
				if (s[i - 1] != ',') throw new FormatException("JSON: ',' expected at " + (i - 1));
			}
		}
		// Numbers, true, false and null are matched and skipped, but their values are kept
		// nowhere; only a string sets str, unlike the library, whose objects also hold number and
		// bool values and show array items by index.
		if (c == '"') { str = ReadString(s, ref i); return; }
		foreach (string word in new[] { "true", "false", "null" })
			if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0) { i += word.Length; return; }
		Match m = sNumber.Match(s, i);
		if (!m.Success) throw new FormatException("JSON: value expected at " + i);
		i += m.Length;
	}

	static string ReadString(string s, ref int i)
	{
		StringBuilder b = new StringBuilder();
		i++;
		while (true)
		{
			char c = s[i++];
			if (c == '"') return b.ToString();
			if (c != '\\') { b.Append(c); continue; }
			char e = s[i++];
			switch (e)
			{
				case '"': case '\\': case '/': b.Append(e); break;
				case 'b': b.Append('\b'); break;
				case 'f': b.Append('\f'); break;
				case 'n': b.Append('\n'); break;
				case 'r': b.Append('\r'); break;
				case 't': b.Append('\t'); break;
				case 'u': b.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
				default: throw new FormatException("JSON: bad escape at " + (i - 1));
			}
		}
	}
}

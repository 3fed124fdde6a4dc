// Part of the NGUI replacement (stand-in for NGUI's Localization): reads the CSV table Resources/Localization.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// The table's header is KEY followed by one column a language; a missing key or language gives the key.
public static class Localization
{
	static Dictionary<string, string[]> mRows;
	static string[] mHeader;
	static string mLanguage;
	static int mColumn;

	public static string language
	{
		get { Load(); return mLanguage; }
		set
		{
			Load();
			mLanguage = value;
			mColumn = Array.IndexOf(mHeader, value);
		}
	}

	public static string Get(string key)
	{
		Load();
		string[] row;
		if (key != null && mColumn > 0 && mRows.TryGetValue(key, out row) && mColumn < row.Length) return row[mColumn];
		return key;
	}

	static void Load()
	{
		if (mRows != null) return;
		mRows = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		List<string[]> rows = asset != null ? ParseCsv(asset.text) : new List<string[]>();
		mHeader = rows.Count > 0 ? rows[0] : new string[0];
		for (int i = 1; i < rows.Count; i++)
		{
			if (rows[i][0].Length > 0) mRows[rows[i][0]] = rows[i];
		}
		mColumn = mHeader.Length > 1 ? 1 : -1;
		mLanguage = mColumn > 0 ? mHeader[1] : null;
		Engine.OnReset -= Clear;
		Engine.OnReset += Clear;
	}

	static void Clear() { mRows = null; }

	// Standard CSV: fields in double quotes may hold commas, line breaks and doubled quotes.
	static List<string[]> ParseCsv(string text)
	{
		List<string[]> rows = new List<string[]>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		text = text.TrimStart('\uFEFF');
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Clear();
			}
			else if (c == '\r' || c == '\n')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(field.ToString());
				field.Clear();
				rows.Add(row.ToArray());
				row.Clear();
			}
			else field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row.ToArray());
		}
		return rows;
	}
}

// Stands in for the "XML Parser" Unity asset: reads records of T from XML by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

public static class XmlParser
{
	/// <summary>Records of T from the Resources TextAsset fileName; an empty list when the file is missing.
	/// A value that cannot be set stops the read: it is logged and the records before it are returned.</summary>
	public static List<T> Read<T>(string fileName, bool caseSensitive = false, bool showDebugLogging = false) where T : class, new()
	{
		List<T> list;
		TextAsset asset = Resources.Load<TextAsset>(fileName);
		if (asset == null)
		{
			if (showDebugLogging) Debug.LogWarning("XmlParser: no file " + fileName);
			return new List<T>();
		}
		Parse(asset.text, caseSensitive, showDebugLogging, out list);
		return list;
	}

	/// <summary>Downloads url with WWW and calls back with its records, or with null on an error.</summary>
	public static IEnumerator ReadFromUrl<T>(string url, Action<List<T>> downloadComplete, bool caseSensitive = false, bool showDebugLogging = false) where T : class, new()
	{
		WWW www = new WWW(url);
		yield return www;
		List<T> list = null;
		if (www.error != null) Debug.LogError("XmlParser: " + www.error);
		else if (!Parse(www.text, caseSensitive, showDebugLogging, out list)) list = null;
		www.Dispose();
		if (downloadComplete != null) downloadComplete(list);
	}

	/// <summary>Every element named like T's class, at any depth, is a record; its attributes and child
	/// elements set T's fields or settable properties of the same name, public or not.</summary>
	static bool Parse<T>(string text, bool caseSensitive, bool log, out List<T> list) where T : class, new()
	{
		list = new List<T>();
		StringComparison cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
		XmlDocument doc = new XmlDocument();
		try { doc.LoadXml(text); }
		catch (XmlException e) { Debug.LogError("XmlParser: " + e.Message); return false; }
		foreach (XmlElement e in doc.GetElementsByTagName("*"))
		{
			if (!string.Equals(e.Name, typeof(T).Name, cmp)) continue;
			T item = new T();
			foreach (XmlAttribute a in e.Attributes)
				if (!Set(item, a.Name, a.Value, cmp)) return false;
			foreach (XmlNode n in e.ChildNodes)
				if (n is XmlElement && !Set(item, n.Name, n.InnerText, cmp)) return false;
			list.Add(item);
		}
		if (log) Debug.Log("XmlParser: " + list.Count + " " + typeof(T).Name);
		return true;
	}

	static bool Set(object item, string name, string value, StringComparison cmp)
	{
		MemberInfo m = Member(item.GetType(), name, StringComparison.Ordinal) ?? Member(item.GetType(), name, cmp);
		if (m == null) return true;
		FieldInfo f = m as FieldInfo;
		PropertyInfo p = m as PropertyInfo;
		Type type = f != null ? f.FieldType : p.PropertyType;
		value = value.Trim();
		if (value.Length == 0 && type != typeof(string)) return true;
		try
		{
			if (p != null && !p.CanWrite) throw new InvalidOperationException(name + " has no setter");
			object v = type == typeof(string) ? value : type.IsEnum ? Enum.Parse(type, value, true) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			if (f != null) f.SetValue(item, v); else p.SetValue(item, v);
			return true;
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogError("XmlParser: cannot set " + item.GetType().Name + "." + name + " to '" + value + "': " + e.Message);
			return false;
		}
	}

	/// <summary>The field, else the property, of that name in the type or its bases, public or not.</summary>
	static MemberInfo Member(Type type, string name, StringComparison cmp)
	{
		const BindingFlags ALL = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = Array.Find(t.GetFields(ALL), x => string.Equals(x.Name, name, cmp));
			if (f != null) return f;
			PropertyInfo p = Array.Find(t.GetProperties(ALL), x => string.Equals(x.Name, name, cmp));
			if (p != null) return p;
		}
		return null;
	}
}

// The Unity player stand-in's input and screen: what a tap on a button, typing into a field and
// a look at the screen do. The example's console loop and the tests both drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
	const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	// Test code, and the store's answers and grants, that no tap reaches.
	static readonly string[] sBlocked = { "TestCheat", "Test", "PackageLayer.TestSet", "BaseScene.PurchaseSuccess", "BaseScene.RestreSuccess", "BaseScene.AdDelete" };

	/// <summary>Starts the game as Unity would load its first scene, and runs the first frame.</summary>
	public static void Start()
	{
		GameStart.Run();
		Engine.Frame();
	}

	public static void Wait(float _seconds)
	{
		Engine.Run(_seconds);
	}

	/// <summary>
	/// "Type.Method args" or "Type(field=value,...).Method args": calls the public method on the
	/// active component of that type, as NGUI does for a tapped button. Where none is loaded, the
	/// button is placed under the current scene's root first, holding the given inspector values.
	/// </summary>
	public static void Tap(string _command)
	{
		List<string> words = Split(_command);
		string target = words[0];
		int dot = target.LastIndexOf('.');
		if (dot < 0) throw new ArgumentException("tap Type.Method [args]");
		Dictionary<string, string> values = new Dictionary<string, string>();
		string typeName = Parse(target.Substring(0, dot), values), method = target.Substring(dot + 1);
		Type type = GameType(typeName);
		MethodInfo[] methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
			.Where(m => m.Name == method && m.GetParameters().Length == words.Count - 1).ToArray();
		if (methods.Length == 0) throw new MissingMethodException(typeName, method);
		if (sBlocked.Contains(typeName) || sBlocked.Contains(typeName + "." + method) || methods[0].IsSpecialName || !Button(type))
			throw new InvalidOperationException(typeName + "." + method + " has no button: no tap reaches it");

		Component button = Find(type, values);
		Wall(button, typeName + "." + method);
		if (button == null && Hidden(type, values)) throw new InvalidOperationException(typeName + " is not on screen");
		bool placed = button == null;
		button = button ?? Place(type, values);
		ParameterInfo[] ps = methods[0].GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) args[i] = Convert(words[i + 1], ps[i].ParameterType);
		string arg = words.Count > 1 ? words[1] : "", path;
		if (Engine.buttons.TryGetValue(typeName + "." + method + " " + arg, out path) || Engine.buttons.TryGetValue(typeName + "." + method, out path))
		{
			string off = path.Split('|').Select(p => Off(button, p.Replace("$0", arg).Replace("@0", arg.Substring(0, Math.Max(0, arg.LastIndexOf('.')))))).Aggregate((a, b) => a == null || b == null ? null : a);
			if (off != null)
			{
				if (placed) UnityEngine.Object.Destroy(button.gameObject);
				throw new InvalidOperationException(typeName + "." + method + ": " + off);
			}
		}
		object result = methods[0].Invoke(button, args);
		if (result is IEnumerator routine) ((MonoBehaviour)button).StartCoroutine(routine);
		Engine.Frame();
	}

	/// <summary>While a wall is up (an open popup or alert, or the base scene's wall), a tap reaches only the topmost open layer
	/// (the device's Back key is no tap on the screen).</summary>
	static void Wall(Component _button, string _name)
	{
		BCScene scene = BCSceneManager.Instance.CurrentScene();
		if (scene == null || _name.EndsWith(".BackPressed")) return;
		List<BCLayer> layers = Layers(scene);
		if (!layers.Exists(l => l is PopupLayer || l is AlertLayer) && !BaseScene.Instance.backWall.activeInHierarchy) return;
		BCLayer top = layers.LastOrDefault();
		if (_button == null || top == null || !Under(_button.transform, top.transform))
			throw new InvalidOperationException(_name + " is under " + (top != null ? top.GetType().Name : "the wall"));
	}

	/// <summary>Why the button the path names (Engine.buttons) takes no tap: "... is not on screen" while it or an owner is hidden,
	/// "... is off" while its collider or UIButton is; null when it takes it.</summary>
	static string Off(Component _button, string _path)
	{
		object o = _button;
		string name = _path.Length > 0 ? _path : _button.GetType().Name;
		int close = _path.IndexOf(')');
		if (close >= 0)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			string owner = _path.Substring(0, close + 1);
			o = Find(GameType(Parse(owner, values)), values);
			if (o == null) return owner + " is not on screen";
			_path = _path.Substring(close + 1).TrimStart('.');
		}
		foreach (string part in _path.Split('.', StringSplitOptions.RemoveEmptyEntries))
		{
			int open = part.IndexOf('[');
			o = Field(o.GetType(), open < 0 ? part : part.Substring(0, open)).GetValue(o);
			if (open >= 0) o = ((Array)o).GetValue(int.Parse(part.Substring(open + 1).TrimEnd(']')));
		}
		GameObject[] objects = (o is Array a ? a.Cast<object>() : new[] { o }).Select(x => x as GameObject ?? ((Component)x).gameObject).ToArray();
		if (objects.Any(g => g.activeInHierarchy && (g.GetComponent<Collider2D>()?.enabled ?? true) && (g.GetComponent<UIButton>()?.enabled ?? true))) return null;
		return name + (objects.Any(g => g.activeInHierarchy) ? " is off" : " is not on screen");
	}

	/// <summary>"Type(field=value,...)": the type's name, its inspector values put in _values.</summary>
	static string Parse(string _typeName, Dictionary<string, string> _values)
	{
		int open = _typeName.IndexOf('(');
		if (open < 0) return _typeName;
		foreach (string pair in _typeName.Substring(open + 1).TrimEnd(')').Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=', 2);
			_values[kv[0].Trim()] = kv.Length > 1 ? kv[1].Trim() : "";
		}
		return _typeName.Substring(0, open);
	}

	/// <summary>"Type(field=value,...).field": that button's field, as NGUI passes a button's field to the method it calls;
	/// "Type(field=value,...)": that button on screen, passing itself.</summary>
	static object Bound(string _text)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		if (_text.EndsWith(")")) return Find(GameType(Parse(_text, values)), values) ?? throw new InvalidOperationException(_text + " is not on screen");
		int dot = _text.LastIndexOf('.');
		Type type = GameType(Parse(_text.Substring(0, dot), values));
		return Field(type, _text.Substring(dot + 1)).GetValue(Find(type, values) ?? Place(type, values));
	}

	/// <summary>"Type.field text": types into that input, sets the label an input shows, sets a check box (true/false) or drags a slider (0 to 1).</summary>
	public static void Type(string _command)
	{
		string[] parts = _command.Split(' ', 2);
		int dot = parts[0].LastIndexOf('.');
		Type type = GameType(parts[0].Substring(0, dot));
		Component owner = Find(type, new Dictionary<string, string>()) ?? throw new InvalidOperationException(type.Name + " is not on screen");
		object field = Field(type, parts[0].Substring(dot + 1)).GetValue(owner);
		string text = parts.Length > 1 ? parts[1] : "";
		if (field is UIInput input) input.value = text;
		else if (field is UILabel label) label.text = text;
		else if (field is UIToggle toggle) toggle.value = bool.Parse(text);
		else if (field is UIProgressBar slider)
		{
			// A drag: the touch presses the slider, moves it, and lets go on the next frame.
			slider.SendMessage("OnPress", true);
			slider.value = float.Parse(text, CultureInfo.InvariantCulture);
			Engine.Frame();
			slider.SendMessage("OnPress", false);
		}
		else throw new InvalidOperationException(parts[0] + " is not an input, a label, a check box or a slider");
	}

	/// <summary>The screen as text: the scene stack, the open layers, then the text of every active
	/// label and the name of every active sprite, indented by hierarchy.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scenes: " + string.Join(" > ", BCSceneManager.Instance.sceneStack));
		for (int i = 0; i < SceneManager.sceneCount; i++)
			foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
			{
				BCScene scene = root.GetComponent<BCScene>();
				if (scene == null) continue;
				List<BCLayer> layers = Layers(scene);
				if (layers.Count > 0) sb.AppendLine("layers on " + root.name + ": " + string.Join(", ", layers.Select(l => l.GetType().Name)));
			}
		for (int i = 0; i < SceneManager.sceneCount; i++)
			foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
			{
				if (!root.activeSelf) continue;
				sb.AppendLine(root.name);
				for (int c = 0; c < root.transform.childCount; c++) Print(root.transform.GetChild(c), 1, sb);
			}
		return sb.ToString();
	}

	/// <summary>The scene's open layers, the topmost last.</summary>
	static List<BCLayer> Layers(BCScene _scene)
	{
		return (List<BCLayer>)Field(typeof(BCScene), "mLayers").GetValue(_scene);
	}

	static void Print(Transform _t, int _depth, StringBuilder _sb)
	{
		if (!_t.gameObject.activeSelf) return;
		string line = null;
		UILabel label = _t.GetComponent<UILabel>();
		UISprite sprite = _t.GetComponent<UISprite>();
		UI2DSprite sprite2D = _t.GetComponent<UI2DSprite>();
		if (label != null && !string.IsNullOrEmpty(label.text)) line = "\"" + label.text.Replace("\n", "\\n") + "\"";
		else if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) line = "[" + sprite.spriteName + "]";
		else if (sprite2D != null && sprite2D.sprite2D != null) line = "[" + sprite2D.sprite2D.name + "]";
		if (line != null) _sb.Append(' ', _depth * 2).Append(_t.name).Append(": ").AppendLine(line);
		for (int i = 0; i < _t.childCount; i++) Print(_t.GetChild(i), line != null ? _depth + 1 : _depth, _sb);
	}

	/// <summary>Whether the type may hold a button: a game component that is no manager, or an NGUI control
	/// (the managers, the SDK stand-ins and the engine have none).</summary>
	static bool Button(Type _type)
	{
		for (Type t = _type; t != null; t = t.BaseType)
			if (t.IsGenericType && t.GetGenericTypeDefinition().Name == "Singleton`1") return false;
		return _type.Assembly == typeof(BCScene).Assembly || _type.Name.StartsWith("UI");
	}

	static Type GameType(string _name)
	{
		return typeof(BCScene).Assembly.GetType(_name) ?? typeof(UILabel).Assembly.GetType(_name)
			?? throw new ArgumentException("no component type " + _name);
	}

	static FieldInfo Field(Type _type, string _name)
	{
		for (Type t = _type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(_name, FIELDS | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new MissingFieldException(_type.Name, _name);
	}

	/// <summary>The first active component of that type in the loaded scenes whose inspector values
	/// are the given ones ("name" is its object's name: tabs1 is the second of the tabs the scene holds).</summary>
	static Component Find(Type _type, Dictionary<string, string> _values)
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(_type))
		{
			Component c = (Component)o;
			if (OnScreen(c) && Matches(c, _values)) return c;
		}
		return null;
	}

	static bool Matches(Component _c, Dictionary<string, string> _values)
	{
		return _values.All(kv => kv.Key == "name" ? _c.name == kv.Value : Equals(Field(_c.GetType(), kv.Key).GetValue(_c), Convert(kv.Value, Field(_c.GetType(), kv.Key).FieldType)));
	}

	/// <summary>Whether the loaded scenes hold such a button hidden (on a closed page or layer): it is not placed beside it.</summary>
	static bool Hidden(Type _type, Dictionary<string, string> _values)
	{
		for (int i = 0; i < SceneManager.sceneCount; i++)
			foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
				if (root.GetComponentsInChildren<Component>(true).Any(c => _type.IsInstanceOfType(c) && Matches(c, _values))) return true;
		return false;
	}

	/// <summary>Active, and for a scene the current one, for a layer an open one.</summary>
	static bool OnScreen(Component _c)
	{
		if (!_c.gameObject.activeInHierarchy) return false;
		if (_c is BCScene scene) return scene == BCSceneManager.Instance.CurrentScene();
		BCLayer layer = _c as BCLayer;
		return layer == null || (layer.parentScene != null && layer.parentScene.IsActiveLayer(layer));
	}

	/// <summary>Places the button under the current scene's root, as the scene file would hold it:
	/// its values set before it wakes, its references to the game's components pointing at the scene's own (its widgets stay its own).
	/// A scene or a layer is never placed: it is on screen or it is not.</summary>
	static Component Place(Type _type, Dictionary<string, string> _values)
	{
		if (typeof(BCScene).IsAssignableFrom(_type) || typeof(BCLayer).IsAssignableFrom(_type)) throw new InvalidOperationException(_type.Name + " is not on screen");
		GameObject go = new GameObject(_type.Name);
		go.SetActive(false);
		go.transform.SetParent(BCSceneManager.Instance.CurrentScene().transform, false);
		Component c = go.AddComponent(_type);
		foreach (KeyValuePair<string, string> kv in _values)
		{
			FieldInfo f = Field(_type, kv.Key);
			f.SetValue(c, Convert(kv.Value, f.FieldType));
		}
		for (Type t = _type; t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(FIELDS | BindingFlags.DeclaredOnly))
			{
				if (!typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly != _type.Assembly || _values.ContainsKey(f.Name)) continue;
				Component own = f.GetValue(c) as Component;
				Component scene = UnityEngine.Object.FindObjectsOfType(f.FieldType).Cast<Component>()
					.FirstOrDefault(o => o != null && !Under(o.transform, go.transform));
				if (scene == null) continue;
				f.SetValue(c, scene);
				if (own != null && own.transform != go.transform && Under(own.transform, go.transform)) UnityEngine.Object.Destroy(own.gameObject);
			}
		go.SetActive(true);
		Engine.Frame();
		return c;
	}

	static bool Under(Transform _t, Transform _root)
	{
		for (; _t != null; _t = _t.parent) if (_t == _root) return true;
		return false;
	}

	static object Convert(string _text, Type _type)
	{
		if (_type == typeof(string)) return _text;
		if (_type.IsEnum) return Enum.Parse(_type, _text, true);
		if (_type == typeof(bool)) return bool.Parse(_text);
		if (!typeof(IConvertible).IsAssignableFrom(_type)) return Bound(_text);
		return System.Convert.ChangeType(_text, _type, CultureInfo.InvariantCulture);
	}

	static List<string> Split(string _line)
	{
		List<string> words = new List<string>();
		StringBuilder word = new StringBuilder();
		bool quoted = false, any = false;
		foreach (char ch in _line)
		{
			if (ch == '"') { quoted = !quoted; any = true; }
			else if (char.IsWhiteSpace(ch) && !quoted) { if (any) words.Add(word.ToString()); word.Clear(); any = false; }
			else { word.Append(ch); any = true; }
		}
		if (any) words.Add(word.ToString());
		return words;
	}
}

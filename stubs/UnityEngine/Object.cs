// Part of the Unity engine stand-in: Object (null semantics for destroyed objects, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;
		internal int mId = ++sNextId;
		internal bool mDestroyed, mDying;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }
		public int GetInstanceID() { return mId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object || other == null ? this == (Object)other : false; }
		public override int GetHashCode() { return mId; }

		static bool Dead(Object o) { return (object)o == null || o.mDestroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool dx = Dead(x), dy = Dead(y);
			return dx || dy ? dx && dy : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		// ---- destroy ----
		/// <summary>Destroyed at the end of the frame (or t seconds later).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.Doom(obj, t); }

		// ---- find ----
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Components of that type on active objects (disabled behaviours included), in creation order.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (g.mDestroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g.mComponents)
					if (!c.mDestroyed && type.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}

		// ---- instantiate ----
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T o = (T)Clone(original);
			Transform t = o is GameObject ? (o as GameObject).transform : o is Component ? (o as Component).transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}

		/// <summary>Copies a hierarchy as Unity does: new components get the serialized fields, references
		/// inside the copied hierarchy point at the copies; Awake/OnEnable run on the copy.</summary>
		static Object Clone(Object original)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				// Any other Object is copied with MemberwiseClone, a shallow copy, so its
				// reference fields such as arrays and lists stay shared with the original. Unity
				// instead copies the serialized fields into a new instance.
				Object m = (Object)original.MemberwiseClone();
				m.mId = ++sNextId;
				m.name = original.name + "(Clone)";
				return m;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.buildDepth++;
			GameObject copy;
			try
			{
				copy = Copy(src, null, map);
				copy.name = src.name + "(Clone)";
				foreach (KeyValuePair<object, object> p in map)
				{
					Component from = p.Key as Component;
					if (from == null || from is Transform) continue;
					foreach (System.Reflection.FieldInfo f in Engine.Serialized(from.GetType()))
						f.SetValue(p.Value, Remap(f.GetValue(from), map));
				}
			}
			finally { if (--Engine.buildDepth == 0) Engine.Flush(); }
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<object, object> map)
		{
			GameObject n = new GameObject(g.name) { layer = g.layer };
			n.mActiveSelf = g.mActiveSelf;
			n.mBuilt = g.mBuilt;
			map[g] = n;
			map[g.transform] = n.transform;
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localRotation = g.transform.localRotation;
			n.transform.localScale = g.transform.localScale;
			if (parent != null) n.transform.SetParent(parent, false);
			foreach (Component c in g.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				Component k = n.Attach(c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)k).mEnabled = b.mEnabled;
				map[c] = k;
			}
			foreach (Transform child in g.transform.mChildren.ToArray()) Copy(child.gameObject, n.transform, map);
			return n;
		}

		/// <summary>
		/// Only arrays and generic lists are copied element by element. Any other reference value,
		/// such as an instance of a nested serializable class, comes back as the same object. Unity
		/// serializes such fields into new copies.
		/// </summary>
		static object Remap(object v, Dictionary<object, object> map)
		{
			object r;
			if (v == null) return null;
			if (map.TryGetValue(v, out r)) return r;
			Array a = v as Array;
			if (a != null)
			{
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			IList l = v as IList;
			if (l != null && v.GetType().IsGenericType)
			{
				IList b = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) b.Add(Remap(e, map));
				return b;
			}
			return v;
		}
	}
}

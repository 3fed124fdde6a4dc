// Part of the Unity engine stand-in: GameObject (components, activation, scene membership).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true, mAsset, mBuilt;
		internal SceneData mScene;
		readonly Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform { mGameObject = this, mAwake = true };
			mComponents.Add(mTransform);
			mScene = SceneManager.active;
			Engine.objects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public int layer { get; set; }
		public Scene scene { get { return new Scene(mTransform.root.gameObject.mScene); } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool active { get { return mActiveSelf; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				Transform t = mTransform;
				for (; ; t = t.mParent)
				{
					GameObject g = t.mGameObject;
					if (!g.mActiveSelf || g.mDying || g.mDestroyed) return false;
					if (t.mParent == null) return !g.mAsset;
				}
			}
		}

		/// <summary>Raises OnEnable/OnDisable through the hierarchy; deactivation stops coroutines.</summary>
		public void SetActive(bool value)
		{
			if (mActiveSelf == value || mDestroyed) return;
			mActiveSelf = value;
			Engine.SyncTree(this);
		}

		internal List<GameObject> Tree()
		{
			List<GameObject> r = new List<GameObject> { this };
			for (int i = 0; i < r.Count; i++)
				foreach (Transform c in r[i].mTransform.mChildren) r.Add(c.mGameObject);
			return r;
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>Adds the component, fills its null inspector fields, then Awake/OnEnable if active.</summary>
		public Component AddComponent(Type componentType) { return Add(componentType, null); }

		internal Component Add(Type t, List<Component> chain)
		{
			if (t == typeof(Transform)) return mTransform;
			if (t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("AddComponent: " + t + " is not a concrete component"); return null; }
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in rc.types)
					if (need != null && Get(need) == null) Add(need, chain);
			Engine.buildDepth++;
			try
			{
				Component c = Attach(t);
				Engine.Fill(c, chain ?? new List<Component>());
				return c;
			}
			finally { if (--Engine.buildDepth == 0) Engine.Flush(); }
		}

		/// <summary>A new component of type t on this object, waking with the current build batch.</summary>
		internal Component Attach(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.mGameObject = this;
			c.mPending = true;
			mComponents.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null) Engine.behaviours.Add(b);
			Engine.pending.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return Get(type) ?? Ask(type); }
		internal Component Get(Type type)
		{
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
			return null;
		}

		/// <summary>An object Engine.Make built stands for a scene object whose components are unknown:
		/// the game's code asking it for a missing concrete component adds it (not the player's or a stand-in's probes).</summary>
		Component Ask(Type t)
		{
			if (!mBuilt || mDestroyed || !Engine.Concrete(t)) return null;
			foreach (System.Diagnostics.StackFrame f in new System.Diagnostics.StackTrace().GetFrames())
			{
				Type d = f.GetMethod()?.DeclaringType;
				if (d != typeof(GameObject) && d != typeof(Component)) return d != null && d.Assembly == Engine.FindType("BCScene")?.Assembly ? Add(t, null) : null;
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> r = Collect<T>(includeInactive);
			return r.Count > 0 ? r[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(includeInactive).ToArray(); }
		/// <summary>This object's or the nearest ancestor's component (active or not); where there is none, a built object gives it (Ask).</summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				Component c = t.mGameObject.Get(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return (T)(object)Ask(typeof(T));
		}

		List<T> Collect<T>(bool inactive)
		{
			List<T> r = new List<T>();
			foreach (GameObject g in Tree())
				if (inactive || g.activeInHierarchy)
					foreach (Component c in g.mComponents)
						if (c is T && !c.mDestroyed) r.Add((T)(object)c);
			return r;
		}

		// ---- messages ----
		/// <summary>Calls the method on every MonoBehaviour of this (active) object.</summary>
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			bool any = false;
			foreach (Component c in mComponents.ToArray())
				if (c is MonoBehaviour && !c.mDestroyed) any |= Engine.Send(c, methodName, value, 1);
			if (!any)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}

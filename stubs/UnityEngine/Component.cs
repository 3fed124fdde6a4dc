// Part of the Unity engine stand-in: Component, Behaviour and Transform (hierarchy and local/world transforms).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwake, mPending;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject == null ? null : mGameObject.transform; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true, mLive, mStarted;

		/// <summary>Raises OnEnable/OnDisable when the object is active; Update runs only while enabled.</summary>
		public bool enabled
		{
			get { return mEnabled; }
			set { if (mEnabled == value) return; mEnabled = value; Engine.Sync(this); }
		}
		public bool isActiveAndEnabled { get { return mLive; } }

		internal virtual void Enabled() { }
		internal virtual void Disabled() { }
		internal virtual void Tick(float dt) { }
	}

	public class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		Vector3 mPos, mScale = Vector3.one;
		Quaternion mRot = Quaternion.identity;

		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
		/// <summary>
		/// childCount counts only the children made so far. On an object Engine.Make built,
		/// GetChild can still succeed at or past this count, unlike Unity, where such an index is
		/// out of range.
		/// </summary>
		public int childCount { get { return mChildren.Count; } }
		/// <summary>An object Engine.Make built stands for a scene object whose children are unknown: a child past the last is made fresh.</summary>
		public Transform GetChild(int index)
		{
			while (mGameObject.mBuilt && index >= mChildren.Count) new GameObject("child" + mChildren.Count) { mBuilt = true }.transform.SetParent(this, false);
			return mChildren[index];
		}

		/// <summary>Reparents; with worldPositionStays the world position, rotation and scale are kept.</summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			// In this stub, SetParent on a destroyed object silently does nothing, while Unity
			// throws MissingReferenceException for a destroyed object.
			if (p == mParent || mGameObject.mDestroyed) return;
			for (Transform t = p; t != null; t = t.mParent)
				if (t == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (p == null) mGameObject.mScene = root.mGameObject.mScene;
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = p;
			if (p != null) p.mChildren.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				mScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.SyncTree(mGameObject);
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 localPosition { get { return mPos; } set { mPos = value; } }
		public Quaternion localRotation { get { return mRot; } set { mRot = value; } }
		public Vector3 localScale { get { return mScale; } set { mScale = value; } }
		public Vector3 position
		{
			get { return mParent == null ? mPos : mParent.TransformPoint(mPos); }
			set { mPos = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return mParent == null ? mRot : mParent.rotation * mRot; }
			set { mRot = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return mParent == null ? mScale : Vector3.Scale(mParent.lossyScale, mScale); } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = mPos + mRot * Vector3.Scale(mScale, p);
			return mParent == null ? q : mParent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (mParent != null) p = mParent.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(mRot) * (p - mPos);
			return new Vector3(Div(q.x, mScale.x), Div(q.y, mScale.y), Div(q.z, mScale.z));
		}
		public void Rotate(Vector3 axis, float angle) { mRot = mRot * Quaternion.AngleAxis(angle, axis); }
	}
}

// Part of the Unity engine stand-in: Animation (a stand-in clip length, clip events from Engine's table), Camera, colliders, particles,
// Rigidbody and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Plays clips by name; every clip lasts AnimationState.Length seconds of game time, then stops.
	/// As with Play Automatically, the default clip plays whenever the component becomes enabled and active.
	/// Scenes are not shipped, so the default clip is the first clip the code names (or sets as clip).</summary>
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
		AnimationClip mClip;
		string mDefault;
		/// <summary>The clip event Engine's table gives: "Layer.Message", called on mEventOwner when a clip ends under that layer.</summary>
		internal Component mEventOwner;
		internal string mEvent;

		public AnimationClip clip
		{
			get
			{
				if (mClip == null) mClip = new AnimationClip();
				if (mDefault == null) mClip.name = gameObject.name;
				return mClip;
			}
			set { mClip = value; mDefault = null; Bind(value == null ? null : value.name); }
		}

		/// <summary>Names the default clip on first use; a state played before that takes the name.</summary>
		string Bind(string name)
		{
			AnimationState s;
			if (mDefault != null || name == null) return name;
			mDefault = name;
			if (mClip != null) mClip.name = name;
			if (mStates.TryGetValue("", out s) && !mStates.ContainsKey(name)) { mStates.Remove(""); s.name = name; mStates[name] = s; }
			return name;
		}

		AnimationState State(string name)
		{
			AnimationState s;
			if (!mStates.TryGetValue(name, out s)) mStates[name] = s = new AnimationState(name);
			return s;
		}

		public AnimationState this[string name] { get { return name == null ? null : State(Bind(name)); } }
		public bool isPlaying { get { foreach (AnimationState s in mStates.Values) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s; return name != null && mStates.TryGetValue(Bind(name), out s) && s.enabled; }
		public bool Play() { return Play(mDefault ?? ""); }
		/// <summary>Stops the other clips and plays this one from its current time (false on an inactive object).</summary>
		public bool Play(string animation)
		{
			if (!enabled || !gameObject.activeInHierarchy || animation == null) return false;
			if (animation.Length > 0) Bind(animation);
			foreach (AnimationState s in mStates.Values) if (s.name != animation) s.Rewind();
			State(animation).enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in mStates.Values) s.Rewind(); }
		public void Stop(string name) { AnimationState s; if (name != null && mStates.TryGetValue(Bind(name), out s)) s.Rewind(); }
		internal override void Enabled() { Play(); }
		internal override void Disabled() { Stop(); }
		internal override void Tick(float dt)
		{
			bool ended = false;
			foreach (AnimationState s in mStates.Values)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) { s.Rewind(); ended = true; }
			}
			if (!ended || mEvent == null || mEventOwner == null) return;
			string[] e = mEvent.Split('.');
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.mComponents.Exists(c => c.GetType().Name == e[0])) { Engine.Send(mEventOwner, e[1]); return; }
		}
	}

	public class TrackedReference { }

	public sealed class AnimationState : TrackedReference
	{
		/// <summary>The stand-in length of every clip, in seconds.</summary>
		public const float Length = 1f;
		AnimationClip mClip;
		internal AnimationState(string name) { this.name = name; }
		public string name { get; internal set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return Length; } }
		public float normalizedTime { get { return time / Length; } set { time = value * Length; } }
		public AnimationClip clip { get { return mClip ?? (mClip = new AnimationClip { name = name }); } }
		internal void Rewind() { enabled = false; time = 0; }
	}

	public class Motion : Object { }

	public sealed class AnimationClip : Motion
	{
		/// <summary>No pose is kept, so sampling changes nothing.</summary>
		public void SampleAnimation(GameObject go, float time) { }
	}

	public sealed class Camera : Behaviour
	{
		[SerializeField] float mOrthographicSize = 1f;
		[SerializeField] Rect mRect = new Rect(0, 0, 1, 1);
		public float orthographicSize { get { return mOrthographicSize; } set { mOrthographicSize = value; } }
		public Rect rect { get { return mRect; } set { mRect = value; } }
		public RenderTexture targetTexture { get; set; }
		public void Render() { }

		/// <summary>The first live camera, or a new one in the active scene.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).isActiveAndEnabled) return (Camera)o;
				return new GameObject("Main Camera").AddComponent<Camera>();
			}
		}

		/// <summary>Orthographic projection looking down +z, over the camera's rect of the 720x1280 screen.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = transform == null ? position : position - transform.position;
			float w = Screen.width * mRect.width, h = Screen.height * mRect.height;
			float half = mOrthographicSize == 0 ? 1 : mOrthographicSize;
			return new Vector3(Screen.width * mRect.x + (v.x / (half * w / h) + 1) * 0.5f * w,
				Screen.height * mRect.y + (v.y / half + 1) * 0.5f * h, v.z);
		}
	}

	public class Collider : Behaviour { }

	public sealed class BoxCollider : Collider
	{
		[SerializeField] Vector3 mSize = Vector3.one;
		public Vector3 size { get { return mSize; } set { mSize = value; } }
	}

	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 mSize = new Vector2(1, 1);
		public Vector2 size { get { return mSize; } set { mSize = value; } }
		public override Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(mSize, transform.lossyScale)); } }
	}

	/// <summary>Keeps its settings; no particles are drawn.</summary>
	public sealed class ParticleSystem : Component
	{
		public bool loop { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public float startLifetime { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public void Simulate(float t) { }
	}

	public sealed class Rigidbody : Component
	{
		public void AddForce(Vector3 force) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max) { }
	}

	/// <summary>AddComponent adds the required components first.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] types;
		public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class ExecuteInEditMode : Attribute { }
}

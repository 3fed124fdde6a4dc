// Stand-in for Stan's Assets SA.Common.Pattern.Singleton<T>: Instance finds the component or makes a GameObject holding it.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T sInstance;

		static Singleton()
		{
			Engine.OnReset += () => sInstance = null;
		}

		public static T Instance
		{
			get
			{
				if (sInstance == null)
					sInstance = Object.FindObjectOfType(typeof(T)) as T;
				if (sInstance == null)
				{
					GameObject go = new GameObject();
					go.name = typeof(T).Name;
					sInstance = go.AddComponent<T>();
				}
				return sInstance;
			}
		}
	}
}

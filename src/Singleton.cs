/*
 * Gives each MonoBehaviour type T one shared instance through Instance, found lazily on first
 * access. If no T exists in the loaded scenes, a new GameObject named after T is created. When a
 * second scene is loaded and has root objects, the new object goes under that scene's first root.
 * A T component is then added to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
//싱글톤 패턴 적용.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance = null;
    public static T Instance
    {
        get
        {
            lock(typeof(T))
            {
                if(mInstance == null)
                {
                    mInstance = FindObjectOfType(typeof(T)) as T;
                    
                    if(mInstance == null)
                    {
                        GameObject container = new GameObject();
                        if (SceneManager.sceneCount > 1 && SceneManager.GetSceneAt(1).rootCount > 0) {
                            Transform t = SceneManager.GetSceneAt(1).GetRootGameObjects()[0].transform;
                            container.transform.parent = t;
                        }
                        container.name = typeof(T).ToString();
                        mInstance = container.AddComponent<T>();
                    }
                }
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Clears the cached reference when the application quits; overrides should call this base
    /// method so the reference is still cleared.
    /// </summary>
    public virtual void OnApplicationQuit()
    {
        mInstance = null;
    }
}

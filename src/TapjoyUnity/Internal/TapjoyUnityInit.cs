/*
 * Runs one-time setup the first time any instance of this component wakes: it installs the Android
 * API binding, hooks Unity's scene events and gives UnityDependency a set of delegates. Each Scene
 * passing through is turned into a SceneCompat by Wrap, so UnityDependency receives and returns
 * only that type. The delegates are kept in static fields, so they outlive the component that
 * created them.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TapjoyUnity.Internal.UnityCompat;

using Application = UnityEngine.Application;
using Object = UnityEngine.Object;
using JsonUtility = UnityEngine.JsonUtility;

namespace TapjoyUnity.Internal
{
    // Internal MonoBehaviour instance of SDK's core functionality
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        /// <summary>
        /// The guard is a static flag, so an instance created later skips all of this. Without it,
        /// each new instance would subscribe the scene events again and UnityDependency would get
        /// duplicate callbacks.
        /// </summary>
        void Awake()
        {
            // Ensure the Awake method is only ever processed once
            if (!initialized)
            {
                initialized = true;

                ApiBindingAndroid.Install();

                if (sceneCallbackWrapper == null)
                {
                    // The lambda is created once and stored before subscribing, so the event holds
                    // this exact delegate instance; removing it later with -= would need that same
                    // reference.
                    sceneCallbackWrapper =
                        (oldScene, newScene) =>
                    UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
                }
                SceneManager.activeSceneChanged += sceneCallbackWrapper;

                if (sceneLoadCallbackWrapper == null)
                {
                    // LoadSceneMode is passed as its integer value, so the receiver needs no Unity
                    // enum: Single arrives as 0 and Additive as 1.
                    sceneLoadCallbackWrapper =
                        (scene, mode) =>
                    UnityDependency.OnSceneLoaded(Wrap(scene), (int)mode);
                }
                SceneManager.sceneLoaded += sceneLoadCallbackWrapper;

                if (sceneUnloadCallbackWrapper == null)
                {
                    sceneUnloadCallbackWrapper =
                        scene =>
                    UnityDependency.OnSceneUnloaded(Wrap(scene));
                }
                SceneManager.sceneUnloaded += sceneUnloadCallbackWrapper;

                if (sceneCountFunc == null)
                {
                    sceneCountFunc = () => SceneManager.sceneCount;
                }
                UnityDependency.sceneCount = sceneCountFunc;

                if (getActiveSceneFunc == null)
                {
                    getActiveSceneFunc = () => Wrap(SceneManager.GetActiveScene());
                }
                UnityDependency.GetActiveScene = getActiveSceneFunc;

                if (getSceneAtFunc == null)
                {
                    getSceneAtFunc = index => Wrap(SceneManager.GetSceneAt(index));
                }
                UnityDependency.GetSceneAt = getSceneAtFunc;

                if (toJsonFunc == null)
                {
                    toJsonFunc = JsonUtility.ToJson;
                }
                UnityDependency.ToJson = toJsonFunc;
            }
        }
        private static UnityAction<Scene, Scene> sceneCallbackWrapper = null;
        private static UnityAction<Scene, LoadSceneMode> sceneLoadCallbackWrapper = null;
        private static UnityAction<Scene> sceneUnloadCallbackWrapper = null;
        private static TapjoyFunc<int> sceneCountFunc = null;
        private static TapjoyFunc<SceneCompat> getActiveSceneFunc = null;
        private static TapjoyFunc<int, SceneCompat> getSceneAtFunc = null;
        private static TapjoyFunc<object, string> toJsonFunc = null;
        private static bool initialized = false;

        /// <summary>
        /// Reads validity, build index, name and path from the Scene at call time and passes them
        /// to SceneCompat.
        /// </summary>
        private static SceneCompat Wrap(Scene scene)
        {
            return new SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
        }
    }
}

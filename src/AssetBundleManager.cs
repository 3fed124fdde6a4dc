/*
 * Downloads asset bundles through Unity's cache, keeps the loaded bundles in a pool keyed by path,
 * and serves assets from that pool. Both request methods start coroutines that wait for
 * Caching.ready and skip paths already pooled. They report through downloadProgress, then fire
 * downloadComplete once in a finally block. Each request resets isStop when it begins, so setting
 * it true only aborts a download already running, at its next frame. unloadPool releases every
 * bundle and empties the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleManager : Singleton<AssetBundleManager> {

	public delegate void OnDownLoadProgress(float f, int index, int totalSize);
	public delegate void OnDownLoadNotification(bool isSuccess);
	public OnDownLoadProgress downloadProgress {get; set;}
	public OnDownLoadNotification downloadComplete {get; set;}
	public bool isStop = false;
	/// <summary>
	/// Pooled bundles keyed by the requested path; getObject and getAssetBundle read only from
	/// here.
	/// </summary>
	Dictionary<string, AssetBundle> assetPool = new Dictionary<string, AssetBundle>();
	public bool isCashedFile (string path, int version) {
		return Caching.IsVersionCached (path, version);
	}
	/// <summary>
	/// True only when every path is cached at this version; an empty array yields true.
	/// </summary>
	public bool isCashedFileArray (string[] paths, int version) {
		for (int k = 0; k < paths.Length; k ++) {
			if (Caching.IsVersionCached (paths [k], version) == false) {
				return false;
			}
		}
		return true;
	}

	public void assetBundleRequest (string path, int version) {
		StartCoroutine (assetBundleRequestCoroutine (path, version));
		
	}
	IEnumerator assetBundleRequestCoroutine (string path, int version)
	{
		while (!Caching.ready) {
			yield return null;
		}
		WWW asset = null;
		bool isSuccess = false;
		try {
			isStop = false;
			// A path already in the pool counts as success, and the finally block still reports
			// true.
			if (assetPool.ContainsKey (path) == true) {
				isSuccess = true;
				yield break;
			}
			using (asset = WWW.LoadFromCacheOrDownload (path, version)) {

				while (!asset.isDone) {
					float p = asset.progress;
					if (p > 0.0f && downloadProgress != null) {
						// A single-bundle request always reports itself as item 1 of 1.
						downloadProgress (p, 1, 1);
					}
					yield return null;

					if (isStop) {
						isSuccess = false;
						yield break;
					}
				}
				yield return asset;
				if (asset.error != null) {
					isSuccess = false;
					yield break;
				}

				assetPool.Add (path, asset.assetBundle);
				isSuccess = true;
				
			}
		} finally {
			if (downloadComplete != null) {
				downloadComplete (isSuccess);
			}

			if (asset != null) {
				asset.Dispose ();
			}
		}
	}

	public void assetBundleRequestArray (string[] path, int version) {
		StartCoroutine (assetBundleRequestArrayCoroutine (path, version));
		
	}
	IEnumerator assetBundleRequestArrayCoroutine (string[] path, int version)
	{
		while (!Caching.ready) {
			yield return null;
		}
		WWW asset = null;
		bool isSuccess = false;
		try {
			isStop = false;
			// Index 0 out of path.Length signals the start, and each fresh download then reports
			// i+1. With 3 paths the calls are (0,3), (1,3), (2,3), (3,3). Paths already pooled
			// skip their call.
			if (downloadProgress != null) {
				downloadProgress (0.0f, 0, path.Length);
			}
			for (int i = 0; i < path.Length; i ++) {
				try {
					if (assetPool.ContainsKey (path [i]) == true) {
						isSuccess = true;
						continue;
					}
					using (asset = WWW.LoadFromCacheOrDownload (path [i], version)) {
						while (!asset.isDone) {
							float p = asset.progress;
							yield return null;
							if (isStop) {
								isSuccess = false;
								yield break;
							}
						}
						yield return asset;
						if (downloadProgress != null) {
							downloadProgress (0.0f, i + 1, path.Length);
						}
						// The first failing path ends the whole batch with false; bundles loaded
						// before it stay pooled.
						if (asset.error != null) {
							isSuccess = false;
							yield break;
						}
						assetPool.Add (path [i], asset.assetBundle);
						isSuccess = true;
						
					}
				} finally {
					if (asset != null) {
						asset.Dispose ();
					}
				}
			}
		} finally {
			if (downloadComplete != null) {
				downloadComplete (isSuccess);
			}
		}
	}


	/// <summary>
	/// Searches the bundles in dictionary enumeration order and returns the first non-null match,
	/// or null.
	/// </summary>
	public Object getObject (string name, System.Type type) {
		foreach (KeyValuePair<string, AssetBundle> e in assetPool) {
			AssetBundle bundle = e.Value;
			Object obj = bundle.LoadAsset (name, type);
			if (obj != null) {
				return obj;
			}
		}
		return null;
	}

	public AssetBundle getAssetBundle(string path)
	{
		if (assetPool.ContainsKey (path) == true) {
			return assetPool[path];
		}
		return null;
	}

	public void unloadPool () {
		foreach (KeyValuePair<string, AssetBundle> e in assetPool) {
			AssetBundle bundle = e.Value;
			// Unload(false) frees the bundle data but leaves objects already loaded from it alive.
			bundle.Unload (false);
		}
		assetPool.Clear ();
	}

}

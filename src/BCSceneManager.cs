using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Stack of the content scenes over BaseScene. Each action runs as one transition, in the order asked.
/// </summary>
public class BCSceneManager : Singleton<BCSceneManager>
{
	public enum ACTION
	{
		ACTION_PUSH,
		ACTION_PUSHFORADD,
		ACTION_REPLACE,
		ACTION_POP,
		ACTION_POPFORNAME,
		ACTION_REFRESH,
		ACTION_BACKKEY
	}

	public event Action<string> SceneChageStart;
	public event Action<string> SceneChageEnd;
	public event Action Exit;

	// Set by the SceneChageStart handler: how long to wait before the old scene goes.
	public float sceneChageStartDelay;
	public bool resourceAutoUnLoad;

	// A scene left by PUSH is unloaded and kept by name only (null); one left by PUSHFORADD stays, inactive.
	private List<string> mSceneNames = new List<string>();
	private List<BCScene> mScenes = new List<BCScene>();
	private Queue<IEnumerator> mActions = new Queue<IEnumerator>();

	public IList<string> sceneStack
	{
		get { return mSceneNames.AsReadOnly(); }
	}

	void Update()
	{
		// Android's back key.
		if (Input.GetKeyDown(KeyCode.Escape)) { Action(ACTION.ACTION_BACKKEY); }
	}

	public void Action(ACTION _action, string _sceneName = null, Dictionary<string, object> _datas = null)
	{
		if (_action == ACTION.ACTION_BACKKEY)
		{
			// Back is ignored while a transition runs.
			if (mActions.Count == 0) { CurrentScene().BackPressed(); }
			return;
		}

		mActions.Enqueue(Change(_action, _sceneName, _datas));
		if (mActions.Count == 1) { StartCoroutine(RunActions()); }
	}

	/// <summary>
	/// The top of the stack, or BaseScene while the stack is empty or its top is not loaded.
	/// </summary>
	public BCScene CurrentScene()
	{
		BCScene current = mScenes.Count > 0 ? mScenes[mScenes.Count - 1] : null;
		return current != null ? current : BaseScene.Instance;
	}

	IEnumerator RunActions()
	{
		while (mActions.Count > 0)
		{
			// A transition that throws ends there, and the next one still runs.
			yield return StartCoroutine(mActions.Peek());
			mActions.Dequeue();
		}
	}

	IEnumerator Change(ACTION _action, string _sceneName, Dictionary<string, object> _datas)
	{
		int top = mSceneNames.Count - 1;
		// The first stack entry to go, and whether a new scene is loaded or a kept one shown again.
		int from = top + 1;
		bool isNew = true;
		switch (_action)
		{
		case ACTION.ACTION_REPLACE:
			from = Mathf.Max(top, 0);
			break;
		case ACTION.ACTION_REFRESH:
			from = Mathf.Max(top, 0);
			_sceneName = top >= 0 ? mSceneNames[top] : null;
			break;
		case ACTION.ACTION_POP:
			if (top <= 0)
			{
				if (Exit != null) { Exit(); }
				yield break;
			}
			from = top;
			_sceneName = mSceneNames[top - 1];
			isNew = false;
			break;
		case ACTION.ACTION_POPFORNAME:
			from = mSceneNames.LastIndexOf(_sceneName) + 1;
			isNew = false;
			break;
		}
		if ((from == 0 && !isNew) || _sceneName == null)
		{
			Debug.LogWarningFormat("BCSceneManager: no scene for {0} {1}", _action, _sceneName);
			yield break;
		}

		if (SceneChageStart != null) { SceneChageStart(_sceneName); }
		if (sceneChageStartDelay > 0f) { yield return new WaitForSeconds(sceneChageStartDelay); }

		if (top >= 0 && mScenes[top] != null)
		{
			mScenes[top].EndAllLayers(_action == ACTION.ACTION_PUSHFORADD);
			if (_action == ACTION.ACTION_PUSHFORADD) { mScenes[top].gameObject.SetActive(false); }
			else if (_action == ACTION.ACTION_PUSH) { Unload(top); }
		}
		for (int i = top; i >= from; i--)
		{
			Unload(i);
			mSceneNames.RemoveAt(i);
			mScenes.RemoveAt(i);
		}
		yield return null;
		if (resourceAutoUnLoad) { Resources.UnloadUnusedAssets(); }

		if (!isNew)
		{
			// A scene kept by PUSHFORADD comes back as it was; one left by PUSH is loaded again.
			top = mScenes.Count - 1;
			if (mScenes[top] != null)
			{
				mScenes[top].gameObject.SetActive(true);
				if (SceneChageEnd != null) { SceneChageEnd(_sceneName); }
				yield break;
			}
			mSceneNames.RemoveAt(top);
			mScenes.RemoveAt(top);
		}

		SceneManager.LoadScene(_sceneName, LoadSceneMode.Additive);
		BCScene scene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1).GetRootGameObjects()[0].GetComponent<BCScene>();
		mSceneNames.Add(_sceneName);
		mScenes.Add(scene);
		// StartWithData comes after the new scene's Start.
		yield return null;
		scene.StartWithData(_datas);
		if (SceneChageEnd != null) { SceneChageEnd(_sceneName); }
	}

	private void Unload(int _index)
	{
		if (mScenes[_index] != null) { SceneManager.UnloadSceneAsync(mSceneNames[_index]); }
		mScenes[_index] = null;
	}
}

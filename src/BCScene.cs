using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a scene: keeps its open layers, the topmost last, and the layers waiting for them to close.
/// </summary>
public class BCScene : MonoBehaviour
{
	private List<BCLayer> mLayers = new List<BCLayer>();
	private List<BCLayer> mWaitLayers = new List<BCLayer>();

	public GameObject scene
	{
		get { return gameObject; }
	}

	public void AddLayer(BCLayer _layer)
	{
		if (mLayers.Contains(_layer)) { return; }
		// A layer open in another scene leaves that scene's list first.
		if (_layer.parentScene != null) { _layer.parentScene.RemoveLayer(_layer); }

		mLayers.Add(_layer);
		_layer.parentScene = this;
		_layer.StartLayer();
	}

	/// <summary>
	/// Shows the layer once no open layer shares its groupId.
	/// </summary>
	public void AddWaitLayer(BCLayer _layer)
	{
		if (!mWaitLayers.Contains(_layer)) { mWaitLayers.Add(_layer); }
		ShowWaitLayers();
	}

	public void RemoveLayer(BCLayer _layer)
	{
		if (mLayers.Remove(_layer)) { ShowWaitLayers(); }
	}

	public int GetLayerCount()
	{
		return mLayers.Count;
	}

	public bool IsActiveLayer(BCLayer _layer)
	{
		return mLayers.Contains(_layer);
	}

	/// <summary>
	/// Ends every open layer, the topmost first, and drops the waiting ones; used when the scene is left.
	/// A scene kept to come back to ends only the layers it does not hold (BaseScene's), and keeps its own.
	/// </summary>
	public void EndAllLayers(bool _keepOwn = false)
	{
		if (!_keepOwn) { mWaitLayers.Clear(); }
		List<BCLayer> ended = new List<BCLayer>();
		// Starts again from the top after each end, as ending a layer may open another.
		for (int i = mLayers.Count - 1; i >= 0; i--)
		{
			if (ended.Contains(mLayers[i])) { continue; }
			ended.Add(mLayers[i]);
			if (_keepOwn && mLayers[i].GetComponentInParent<BCScene>() == this) { continue; }
			mLayers[i].EndLayer();
			i = mLayers.Count;
		}
	}

	/// <summary>
	/// Ends the topmost layer if it allows the back key; with no layer open, leaves the scene.
	/// </summary>
	public virtual void BackPressed()
	{
		if (mLayers.Count == 0)
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
			return;
		}

		BCLayer layer = mLayers[mLayers.Count - 1];
		if (layer.backKeyEnable) { layer.EndLayer(); }
	}

	/// <summary>
	/// Called after Start with the data the scene was opened with, which may be null.
	/// </summary>
	public virtual void StartWithData(Dictionary<string, object> _datas)
	{
	}

	private void ShowWaitLayers()
	{
		for (int i = 0; i < mWaitLayers.Count; i++)
		{
			BCLayer layer = mWaitLayers[i];
			if (mLayers.Exists(_open => _open.groupId == layer.groupId)) { continue; }

			mWaitLayers.RemoveAt(i);
			AddLayer(layer);
			i = -1;
		}
	}
}

/*
 * Base for layers held by a BCScene; EndLayer asks the parent scene to remove the layer and clears
 * the back-reference, so a second call does nothing.
 */
using UnityEngine;

public class BCLayer : MonoBehaviour
{
	public int groupId = 0;
	public bool backKeyEnable = true;

	private BCScene _parentScene = null;
	public BCScene parentScene 
	{
		get
		{ 
			return _parentScene;
		} 
		set
		{ 
			_parentScene = value;
		} 
	}

	public virtual void StartLayer()
	{
	}

	public virtual void EndLayer()
	{
		if(parentScene != null)
		{
			parentScene.RemoveLayer(this);
			parentScene = null;
		}
	}
}

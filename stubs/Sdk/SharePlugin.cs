// Stand-in for the share plugin (posting a text and an image to Twitter): posts nothing, logs the share and answers success at once.
using System;
using UnityEngine;

public static class SharePlugin
{
	public static void Share(string _text, Texture2D _image, Action<bool> _onResult)
	{
		Debug.Log("SharePlugin: shared \"" + _text + "\" with " + (_image != null ? "an image" : "no image") + " (stand-in posts nothing)");
		if (_onResult != null) _onResult(true);
	}
}

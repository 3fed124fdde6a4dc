using UnityEngine;

// This script allows the panel's clip range to be used in animations
[ExecuteInEditMode]
public class AnimatedPanel : MonoBehaviour
{
	public Vector4 clipRange;
	private UIPanel panel;


	void OnEnable ()
	{
		panel = GetComponent<UIPanel>();
		// Starts from the panel's current region, so enabling doesn't snap it to zero.
		clipRange = panel.baseClipRegion;
		LateUpdate();
	}

	void LateUpdate ()
	{
		if (panel != null)
		{ 
			panel.baseClipRegion = clipRange;
		}
	}
}

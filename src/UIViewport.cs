using UnityEngine;

/// <summary>
/// Attaching this script to an unused camera will allow you to create a pseudo-viewport effect.
/// You need to specify two transforms -- the top-left and bottom-right points. They mark the screen area
/// which the camera will be rendering into. This makes it possible to create a multi-camera effect.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	#region 씬카메라 뷰포트 제어 변수
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;
	#endregion

	void Start () 
	{ 
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main; 
	}

	#region Update LateUpdate(...)	:	<씬 카메라 뷰포트>
	/// <summary>
	/// Update the camera's viewport rectangle.
	/// </summary>

	void LateUpdate ()
	{
		// Both corner transforms must be assigned. If either is unset, this camera keeps its last
		// rect and its enabled state.
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 pos00 = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 pos01 = sourceCamera.WorldToScreenPoint(bottomRight.position);			

				// World-to-screen space conversion is done using Y being zero at the bottom.
				// We need it to be at the top for the viewport space.
				Rect rect = new Rect(pos00.x / Screen.width, pos01.y / Screen.height,
					(pos01.x - pos00.x) / Screen.width,
					(pos00.y - pos01.y) / Screen.height);

				// Orthographic size follows the viewport's height fraction. For example, with
				// fullSize 1, a rect half the screen tall gives size 0.5.
				float z0 = fullSize * rect.height;
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != z0) mCam.orthographicSize = z0;
				mCam.enabled = true;
			}
			else
			{
				// While the top-left marker is inactive, this camera stops rendering entirely.
				mCam.enabled = false;
			}
		}
	}
	#endregion
}

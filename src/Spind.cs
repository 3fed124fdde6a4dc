using UnityEngine;

public class Spind : MonoBehaviour 
{
	public Vector3 localAxis;
	protected float turnDegPerFrame;
	public float turnDegPerSec = 360.0f;

	public void Start () 
	{
		turnDegPerFrame = turnDegPerSec * Time.deltaTime;
	}
	
	public void Update () 
	{
		// Turns about localAxis in this object's local space, by this frame's share of turnDegPerSec.
		turnDegPerFrame = turnDegPerSec * Time.deltaTime;
		transform.Rotate(localAxis, turnDegPerFrame);
	}
}

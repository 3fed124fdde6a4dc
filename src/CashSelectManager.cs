using UnityEngine;

/// <summary>
/// Empty behaviour.
/// </summary>
public class CashSelectManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

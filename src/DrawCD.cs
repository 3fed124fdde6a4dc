/*
 * Holds the CD type an object stands for, set in the inspector.
 */
using UnityEngine;

public class DrawCD : MonoBehaviour {
	public CD_TYPE _type = CD_TYPE.CD_1;
}

/*
 * Attaches a FreeChargeLayer.INAPP_TYPE value to a GameObject, set in the Inspector.
 */
using UnityEngine;

public class InappType : MonoBehaviour {
    public FreeChargeLayer.INAPP_TYPE type;
}

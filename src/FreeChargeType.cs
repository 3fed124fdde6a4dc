/*
 * Attaches a FREE_CHARGE_TYPE value to a GameObject, set in the Inspector.
 */
using UnityEngine;

public class FreeChargeType : MonoBehaviour
{
    public FREE_CHARGE_TYPE type;
}

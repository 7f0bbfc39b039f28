/*
 * Four loadout rating values, each limited to 0–5 in the inspector by Range.
 */
using UnityEngine;

public class UIItemStats : MonoBehaviour {

    [Range(0, 5)]
    public int loadoutDamageValue;

    [Range(0, 5)]
    public int loadoutSpeedValue;

    [Range(0, 5)]
    public int loadoutAccuracyValue;

    [Range(0, 5)]
    public int loadoutAmmoValue;
}

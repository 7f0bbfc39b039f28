using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of every shop item (objects carrying an ItemInfo) and the base modifications whose
/// ranges a weapon modification's rolled stats pick from.
/// </summary>
public class ItemContainer : MonoBehaviour
{
    /// <summary>
    /// The range of each stat factor: ammo, damage, cooldown, accuracy (spray) and distance.
    /// </summary>
    [Serializable]
    public class BaseModification
    {
        public float minAmmoPerc = 1, maxAmmoPerc = 1;
        public float minDMGPerc = 1, maxDMGPerc = 1;
        public float minCooldownPerc = 1, maxCooldownPerc = 1;
        public float minAccPerc = 1, maxAccPerc = 1;
        public float minDistPerc = 1, maxDistPerc = 1;
    }

    /// <summary>
    /// One weapon's modification: the index of its base modification, where each stat fell in
    /// that range (0..1, in the order above), piercing, bounces and the sprite it gives the weapon.
    /// </summary>
    [Serializable]
    public class Modification
    {
        public int parentModification;
        public float[] rolledStats = new float[5];
        public int piercing;
        public int bouncy;
        public Sprite sprite;
    }

    public GameObject[] items = new GameObject[0];
    public BaseModification[] baseModifications = new BaseModification[0];

    /// <summary>
    /// The items of a group; with onlyUnlocked, only those whose UnlockRequirement (if any) is met.
    /// </summary>
    public GameObject[] filterItemsByGroup(int group, bool onlyUnlocked)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject item in items)
        {
            UnlockRequirement requirement = item.GetComponent<UnlockRequirement>();
            if (item.GetComponent<ItemInfo>().group == group && (!onlyUnlocked || !requirement || requirement.isUnlocked()))
                found.Add(item);
        }
        return found.ToArray();
    }

    public GameObject[] filterItemsByCategory(ItemInfo.CATEGORY category)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject item in items)
        {
            if (item.GetComponent<ItemInfo>().category == category)
                found.Add(item);
        }
        return found.ToArray();
    }
}

using UnityEngine;

/// <summary>
/// What the shop and the loadout know about an item, kept on the item's own object: its name,
/// category and group, how far it can be upgraded and how it is paid.
/// </summary>
public class ItemInfo : MonoBehaviour
{
    public enum CATEGORY { PRIMARY, SECONDARY, ITEM, PERK, CHARACTER }

    public string displayName;
    public CATEGORY category;
    [Tooltip("The shop group the item is listed in.")]
    public int group;
    public int maxLevel = 1;
    [Tooltip("Cash price of an upgrade; 0 when it is paid with pixel coins only.")]
    public int cashPrice;
    [Tooltip("The item is not upgraded.")]
    public bool forceLevel1;
    public bool isSpecialItem;

    /// <summary>
    /// True when the item's saved level has reached maxLevel; an entry without an Item (e.g. a
    /// character) has no level to raise.
    /// </summary>
    public bool isMaxLevel()
    {
        Item item = GetComponent<Item>();
        return !item || SaveKeys.getItemLevel(item) >= maxLevel;
    }

    public bool canBuyWithCash()
    {
        return cashPrice > 0;
    }
}

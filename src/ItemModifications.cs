using UnityEngine;

/// <summary>
/// A weapon that takes modifications: its current one is kept in the save data under the weapon's
/// identifier; the sprite comes from this weapon's sprite for that base modification.
/// </summary>
public class ItemModifications : MonoBehaviour
{
    [Tooltip("The weapon's sprite for each base modification, by its index.")]
    public Sprite[] sprites;

    private string key(string name)
    {
        return "itemModification_" + GetComponent<Item>().identifier + "_" + name;
    }

    public ItemContainer.Modification loadCurrentModification()
    {
        PFSaveData data = PFSaveData.instance;
        ItemContainer.Modification modification = new ItemContainer.Modification();
        modification.parentModification = data.getValue<int>(key("parent"));
        for (int i = 0; i < modification.rolledStats.Length; i++)
            modification.rolledStats[i] = data.getValue<float>(key("stat" + i));
        modification.piercing = data.getValue<int>(key("piercing"));
        modification.bouncy = data.getValue<int>(key("bouncy"));
        modification.sprite = sprites[modification.parentModification];
        return modification;
    }
}

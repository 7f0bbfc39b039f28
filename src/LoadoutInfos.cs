using UnityEngine;

/// <summary>
/// The loadout chosen in the menu: prefabs of the primary and secondary weapon, the item and the
/// perk. Kept across scenes; the player takes them when it starts.
/// </summary>
public class LoadoutInfos : MonoBehaviour
{
    public static LoadoutInfos instance;

    public Weapon primaryWeapon;
    public Weapon secondaryWeapon;
    public Item item;
    public ItemPerk perk;

    void Awake()
    {
        createInstance();
    }

    void createInstance()
    {
        //check if instance already exists
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        //If instance already exists and it's not this:
        else if (instance != this)
            //Then destroy this.
            Destroy(gameObject);
    }
}

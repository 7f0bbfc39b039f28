using UnityEngine;

/// <summary>
/// The menu's singleton holding the item container. Kept across scenes, since levels read the
/// container for weapon modifications and the warehouse for upgrades.
/// </summary>
public class MainUIHandler : MonoBehaviour
{
    public static MainUIHandler instance;

    public ItemContainer itemContainer;

    // A developer switch that unlocks everything; it stays off.
    public readonly bool HACK_GANZ_VIEL_GELD = false;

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

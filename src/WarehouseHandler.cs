using UnityEngine;

/// <summary>
/// Scene singleton of the warehouse bonus round. The countdown runs from the first crate on; when
/// the time is up the collected cash, pixel coins and the picked-up upgrade are paid out and the
/// round's time is saved, so the warehouse opens again 12 hours later.
/// </summary>
public class WarehouseHandler : MonoBehaviour {

    public static WarehouseHandler instance;

    public float timeLeft = 30f;
    [HideInInspector] public bool startTimer = false;
    [HideInInspector] public ItemInfo typeOfUpgrade;

    public GameObject[] crates;

    private int cash = 0;
    private int pixelCoins = 0;

    void Awake() {
        createInstance();
    }

    void createInstance() {
        //check if instance already exists
        if (instance == null)
            //if not, set instance to this
            instance = this;
        //If instance already exists and it's not this:
        else if (instance != this)
            //Then destroy this.
            Destroy(gameObject);
    }

    void Update() {
        if (startTimer && timeLeft > 0) {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0) {
                endRound();
            }
        }
    }

    public void increaseCash(int amount) {
        cash += amount;
    }

    public void increasePixelCoins(int amount) {
        pixelCoins += amount;
    }

    public GameObject getRandomCrate() {
        return crates[Random.Range(0, crates.Length)];
    }

    /// <summary>
    /// Pays out what was collected and clears it, so nothing is paid twice.
    /// </summary>
    void endRound() {
        SaveKeys.addCash(cash);
        SaveKeys.addPixelCoins(pixelCoins);
        if (typeOfUpgrade) {
            Item item = typeOfUpgrade.GetComponent<Item>();
            SaveKeys.setItemLevel(item, SaveKeys.getItemLevel(item) + 1);
        }
        PluginAnalytics.CompleteWarehouse(cash, pixelCoins);
        PFSaveData.instance.saveValue<long>("warehouseTime", System.DateTime.Now.Ticks);
        PFSaveData.instance.writeDataToDisk();

        cash = 0;
        pixelCoins = 0;
        typeOfUpgrade = null;
    }
}

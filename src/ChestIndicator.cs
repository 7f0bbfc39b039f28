/*
 * Shows a chest indicator only when the player has at least one chest. A "never clicked" badge
 * stays visible until setHasClicked stores a saved flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestIndicator : MonoBehaviour {

    public GameObject neverClickedObj;

    void Start() {
        gameObject.SetActive(SaveKeys.getAmountChests() > 0);
        neverClickedObj.SetActive(!PFSaveData.instance.getValue<bool>("chestIndicatorHasClicked"));
    }

    /// <summary>
    /// Sends the chest-window analytics event through Open, stores the clicked flag and hides the
    /// badge at once.
    /// </summary>
    public void setHasClicked() {
        Open();
        PFSaveData.instance.saveValue<bool>("chestIndicatorHasClicked", true);
        neverClickedObj.SetActive(false);
    }

    public void Open() {
        PluginAnalytics.ChestWindowOpened();
    }
}

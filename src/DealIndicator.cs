/*
 * Shows a deal indicator only after 33 enemy kills, unless the player dismissed it. DontShowAgain
 * stores that dismissal permanently.
 */
using UnityEngine;

public class DealIndicator : MonoBehaviour {

    public GameObject dealIndicator;

	void Start() {
        bool check = !PFSaveData.instance.getValue<bool>("dontShowAgainDeal");

        // The kill threshold overrides the saved flag. At 32 kills the indicator stays hidden even
        // if it was never dismissed.
        if (PFGameHandler.instance.statistikObject.totalEnemiesKilled < 33) {
            check = false;
        }

        dealIndicator.SetActive(check);
    }
	
    public void DontShowAgain() {
        PFSaveData.instance.saveValue<bool>("dontShowAgainDeal", true);
        PluginAnalytics.DealWindowDontShowAgain();

        dealIndicator.SetActive(false);
    }

    public void AnalyticsTrigger() {
        PluginAnalytics.DealWindowOpened();
    }
}

using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arena summary: shows the run's results from the statistics.
/// </summary>
public class ArenaCompletedGUI : MonoBehaviour {

    public Text txtEnemiesKilled;
    public Text txtTime;
    public Text txtCashEarned;

    public void applyCompleteInfos() {
        Statistik stats = PFGameHandler.instance.statistikObject;
        txtEnemiesKilled.text = "Enemies killed: " + stats.EnemiesKilled;
        txtTime.text = TimeSpan.FromSeconds(Mathf.RoundToInt(stats.levelTimer)).ToString();
        txtCashEarned.text = "Cash Earned: " + stats.CashCollected + "$";
    }
}

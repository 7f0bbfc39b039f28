/*
 * Drives the in-game HUD animator from game events: pickups, completed objectives, player death
 * and resuming the app. OnEnable subscribes to the PFGameHandler events and OnDisable removes the
 * same handlers. The death handler is attached to the current player's Death component and is
 * attached again on every player spawn. It also shows the arena canvas or the pause-menu
 * objectives depending on the current level type. Several private methods (closeLevel,
 * setLevelComplete, setTimescale, applyArenaGUIComplete) change the game state, switch scenes or
 * set time scale when invoked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IngameUIHandler : MonoBehaviour {

    public Animator ingameAnimator;

    public Text textPickupTitle;
    public Text textPickupDesc;

    public Text textSideObjective;

    public ArenaCompletedGUI arenaGUIScript;
    
    public GameObject arenaCanvas;

    public GameObject pauseGUIObjectives;
    
    void OnEnable() {
        PFGameHandler.instance.pickupHandler.onPickupTaken += onPickupTaken;
        PFGameHandler.instance.onObjectiveCompleted += onObjectiveCompleted;
        PFGameHandler.instance.onPlayerSpawned += onPlayerSpawned;
        // The player may not exist yet when the HUD is enabled; onPlayerSpawned repeats this
        // registration once a player appears.
        tryDeathRegister();
        arenaCanvas.SetActive(PFGameHandler.instance.isInArena());
        pauseGUIObjectives.SetActive(PFGameHandler.instance.isInLevel());
        adjustPauseGUIBasedOnObjectiveShow();
    }

    /// <summary>
    /// Outside a level the objectives panel is hidden, so its parent's vertical offsets are reset
    /// to fixed values.
    /// </summary>
    private void adjustPauseGUIBasedOnObjectiveShow() {
        if (!PFGameHandler.instance.isInLevel()) {
            RectTransform rect = pauseGUIObjectives.transform.parent.GetComponent<RectTransform>();
            rect.offsetMax = new Vector2(rect.offsetMax.x, -53.5f);
            rect.offsetMin = new Vector2(rect.offsetMin.x, 39.1f);
        }

    }

    private void applyArenaGUIComplete() {
        arenaGUIScript.applyCompleteInfos();
    }

    void tryDeathRegister() {
        if (PFGameHandler.instance.player) {
            PFGameHandler.instance.player.gameObject.GetComponent<Death>().DeathEvent += onPlayerDeath;      
        }
    }

    public void LockPause() {
        ingameAnimator.SetBool("LockPause", true);
    }

    public void UnlockPause() {
        ingameAnimator.SetBool("LockPause", false);
    }

    void onPlayerSpawned(PFPlayerController p) {
        tryDeathRegister();
    }

    /// <summary>
    /// Every subscription made in OnEnable is removed here, so handlers are not called on a
    /// disabled HUD.
    /// </summary>
    void OnDisable() {
        PFGameHandler.instance.pickupHandler.onPickupTaken -= onPickupTaken;
        PFGameHandler.instance.onObjectiveCompleted -= onObjectiveCompleted;
        PFGameHandler.instance.onPlayerSpawned -= onPlayerSpawned;
        unregisterDeath();
    }

    void unregisterDeath() {
        if (PFGameHandler.instance.player) {
            PFGameHandler.instance.player.gameObject.GetComponent<Death>().DeathEvent -= onPlayerDeath;
        }
    }

    /// <summary>
    /// Unregisters first so the handler runs once per death. In a level it reports the failure and
    /// plays the level death animation; in an arena it plays the arena variant. In both cases input
    /// is switched off and the in-game UI is closed.
    /// </summary>
    void onPlayerDeath(object source, DeathEventArgs killer) {
        unregisterDeath();
        if (PFGameHandler.instance.isInLevel()) {
            PluginAnalytics.FailLevel(PFGameHandler.instance.currentLevel.ID);
            ingameAnimator.SetTrigger("TriggerDeath");
        }
        else if (PFGameHandler.instance.isInArena())  {
            ingameAnimator.SetTrigger("TriggerDeathArena");
        }
        SpawnParticleOnDestroy.shouldSpawnParticlesOnDeath = false;
        PFInput.enabled = false;
        PFGameHandler.instance.PlayLooseSound();
        PFGameHandler.instance.closeIngameUI();
    }

    void onPickupTaken(PickupBase pickup) {
        ingameAnimator.SetTrigger("TriggerPickup");
        textPickupTitle.text = pickup.getDisplayName();
        textPickupDesc.text = pickup.getDescription();
    }

    /// <summary>
    /// Arena objectives are ignored. The main objective plays the completion animation. Side
    /// objectives show their name, except in world 6, which shows nothing.
    /// </summary>
    void onObjectiveCompleted(Objective obj) {
        if (PFGameHandler.instance.isInArena()) return;
             
        if (obj == PFGameHandler.instance.currentLevel.mainObjective) {
            ingameAnimator.SetTrigger("TriggerComplete");
        }
        else {
            if(PFGameHandler.instance.currentLevel.worldID == 6) return;
            ingameAnimator.SetTrigger("TriggerSideObjective");
            textSideObjective.text = obj.getDisplayName();
        }
    }

    /// <summary>
    /// Clears pickups, marks the game as in the menu and adds the level statistics before loading
    /// the "Menu" scene.
    /// </summary>
    void closeLevel() {
        PFGameHandler.instance.pickupHandler.ClearPickups();
        PFGameHandler.instance.levelType = PFGameHandler.LEVELTYPE.MENU;
        PFGameHandler.instance.statistikObject.AddLevelValues();
        SceneManager.LoadScene("Menu");
    }

    void setLevelComplete() {
        PFGameHandler.instance.levelType = PFGameHandler.LEVELTYPE.MENU;
    }

    /// <summary>
    /// Runs when the app returns from the background (pauseStatus false). If the game was still
    /// running (time scale above 0), it opens the pause screen and hides the temporary in-game GUI
    /// object.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (!pauseStatus) {
            if (Time.timeScale > 0f) {
                ingameAnimator.SetTrigger("TriggerPause");

                if (PFGameHandler.instance.tmpGuiIngameObject) {
                    PFGameHandler.instance.tmpGuiIngameObject.gameObject.SetActive(false);
                }
            }
        }
    }

    void setTimescale(float scale) {
        Time.timeScale = scale;
    }
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Older loadout screen singleton, marked obsolete. The first instance wins and duplicates destroy
/// their GameObject.
/// </summary>
[Obsolete]
public class LoadoutHandler : MonoBehaviour {

    public static LoadoutHandler instance;

    public GameObject infoOverlay;
    public GameObject charOverlay;

    public Image currentCharacterImage;

    /// <summary>
    /// The instance is assigned in Start, not Awake, so it is not set during other objects' Awake.
    /// </summary>
    void Start() {
        createInstance();
        infoOverlay.SetActive(false);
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
        
    [Obsolete]
    public void openLoadoutOverlay(Button button) {        
        // Disables the back-button handler while the overlay is open.
        GetComponent<ButtonBack>().enabled = false;
        // Toggling off and then on restarts the overlay's OnEnable logic and animations even if it
        // is already active.
        infoOverlay.SetActive(false);
        infoOverlay.SetActive(true);
    }

    [Obsolete]
    public void openCharacterOverlay() { 
        // Toggled off and on again to restart the overlay.
        charOverlay.SetActive(false);
        charOverlay.SetActive(true);
    }
}

/*
 * Fills the pause menu's objective texts from the current level each time the panel is enabled. A
 * side objective that is absent leaves its text empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuObjectives : MonoBehaviour {
    public Text textMainObjective;
    public Text textSideObjective1;
    public Text textSideObjective2;
    
    public void OnEnable()
    {
        LevelInfo info = PFGameHandler.instance.currentLevel;
        textMainObjective.text = info.mainObjective.getDisplayName();
        textSideObjective1.text = info.sideObjective1 ? info.sideObjective1.getDisplayName() : string.Empty;
        textSideObjective2.text = info.sideObjective2 ? info.sideObjective2.getDisplayName(): string.Empty;
    }
}

/*
 * Fills the level-details panel for a chosen LevelInfo and makes it the current level and world in
 * PFGameHandler. The play button is shown when the level is unlocked or when
 * MainUIHandler.instance.HACK_GANZ_VIEL_GELD is set. The panel lists the objective names and
 * rewards and the saved stars. It also shows a star-requirement notice and an unlock preview when
 * the level grants a special unlock.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelInfoHandler : UIBase {

    public Sprite checkmarkOn;
    public Sprite checkmarkOff;

    public Text mainObjective;
    public Text cashMainObjective;
    public Text sideObjective1;
    public Text cashSideObjective1;
    public Text sideObjective2;
    public Text cashSideObjective2;

    public Text levelName;
    public Text txtExtraObjectives;
    public GameObject lockedMessage;

    public Button buttonPlay;

    //Things to unlock
    public Image thisLevelUnlocksImg;
    public GameObject thisLevelUnlocksWindow;

    public GameObject starsNeededWindow;
    public Text textStarsNeeded;

    public GameObject infoStarsNeeded;
    public Text textAmountStars;

    public void updateLevelInfos(LevelInfo info) {
        // Sets the current world and level before anything else, so the play button acts on this
        // level.
        PFGameHandler.instance.currentWorld = info.worldID;
        gameObject.SetActive(true);
        PFGameHandler.instance.currentLevel = info;

        buttonPlay.gameObject.SetActive(info.isUnlocked() || MainUIHandler.instance.HACK_GANZ_VIEL_GELD);
        lockedMessage.gameObject.SetActive(!info.isUnlocked());

        levelName.text = info.ingameLevelName;

        setStarImages(info.getStars());
        mainObjective.text = info.mainObjective.getDisplayName();
        cashMainObjective.text = info.mainObjective.Reward + "$";
        // Side objective texts are cleared, then written only when the objective exists.
        sideObjective1.text = cashSideObjective1.text = sideObjective2.text = cashSideObjective2.text = string.Empty;
        if (info.sideObjective1) {  //if side objectives exist, set them
            sideObjective1.text = info.sideObjective1.getDisplayName();
            cashSideObjective1.text = info.sideObjective1.Reward + "$";
        }

        if (info.sideObjective2) {
            sideObjective2.text = info.sideObjective2.getDisplayName();
            cashSideObjective2.text = info.sideObjective2.Reward + "$";
        }
        // Legacy levels (world 6) hide side rewards, stars 2 and 3 and the extra objectives text
        // and overwrite the side objective texts with a notice.
        cashSideObjective1.gameObject.SetActive(info.worldID != 6);
        cashSideObjective2.gameObject.SetActive(info.worldID != 6);
        star2.gameObject.SetActive(info.worldID != 6);
        star3.gameObject.SetActive(info.worldID != 6);
        txtExtraObjectives.gameObject.SetActive(info.worldID != 6);
        if (info.worldID == 6) {
            sideObjective1.text = "Legacy levels do not have";
            sideObjective2.text = "side objectives!";
        }

        // The requirement window only appears while the player still lacks stars. With starsNeeded
        // 30 and currentStars 25 it is shown; at 30 it is hidden. The requirement info and amount
        // text appear whenever starsNeeded is above 0.
        starsNeededWindow.SetActive(info.starsNeeded > 0 && PFGameHandler.instance.currentStars < info.starsNeeded);
        if (info.starsNeeded > 0) {
            textStarsNeeded.text = "To unlock this level you need to have at least " + info.starsNeeded + " stars!";
            textAmountStars.text = info.starsNeeded + string.Empty;
        }
        infoStarsNeeded.SetActive(info.starsNeeded > 0);
        // Hidden first so a level without an unlock does not keep the previous level's preview. It
        // is shown again only when saveStringUnlock is non-empty.
        thisLevelUnlocksWindow.SetActive(false);
        if (info.saveStringUnlock != null && info.saveStringUnlock != string.Empty) {
            thisLevelUnlocksWindow.SetActive(true);
            thisLevelUnlocksImg.sprite = info.spriteFromUnlock;
        }
    }
}

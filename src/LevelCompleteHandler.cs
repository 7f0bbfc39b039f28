/*
 * Builds the level results screen in Awake. It credits the objective rewards, randomly awards a
 * chest, fills the text, difficulty badge and stars, sends an analytics report, and schedules the
 * level object for destruction one second later. Levels in world 6 are treated as legacy: their
 * side objective rows are hidden and only the middle star is shown, lit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelCompleteHandler : UIBase
{
    public Sprite[] spritesDifficulty;
    public Text txtSideObjective1;
    public Text txtSideObjective2;
    public Text txtTime;
    public Text txtEnemiesKilled;
    public Text txtCashEarned;
    public Text txtLevelName;
    public Image imgCompleteSide1;
    public Image imgCompleteSide2;
    public Image imgDifficulty;
    public Image imgChest;

    public Sprite spriteDone;
    public Sprite spriteFailed;

    void Awake()
    {
        PFGameHandler.instance.player.GetComponent<Hitpoints>().hitpoints = 10000;

        // Only objective rewards are credited through SaveKeys.addCash. Collected cash is added
        // afterwards, for display and analytics only. For example, a 100 main reward plus a
        // completed 50 side objective plus 30 collected cash credits 150 and shows 180.
        int cash = PFGameHandler.instance.currentLevel.mainObjective.Reward;
        if (PFGameHandler.instance.currentLevel.isSideObjective1Complete())
        {
            cash += PFGameHandler.instance.currentLevel.sideObjective1.Reward;
        }
        if (PFGameHandler.instance.currentLevel.isSideObjective2Complete())
        {
            cash += PFGameHandler.instance.currentLevel.sideObjective2.Reward;
        }
        SaveKeys.addCash(cash);

        cash += PFGameHandler.instance.statistikObject.CashCollected;

        // The badge is hidden at standard difficulty 1. The sprite index is difficulty minus 1, so
        // the difficulty must lie within the sprite array.
        imgDifficulty.enabled = (int)PFGameHandler.instance.globalDifficulty != 1;
        imgDifficulty.sprite = spritesDifficulty[(int)PFGameHandler.instance.globalDifficulty - 1];

        bool chest = calculateChests(PFGameHandler.instance.statistikObject.EnemiesKilled);
        imgChest.gameObject.SetActive(chest);

        txtLevelName.text = "'" + PFGameHandler.instance.currentLevel.ingameLevelName + "'";

        bool legacy;

        if (PFGameHandler.instance.currentLevel.sideObjective1 != null)
        {
            txtSideObjective1.text = PFGameHandler.instance.currentLevel.sideObjective1.getDisplayName();
            txtSideObjective2.text = PFGameHandler.instance.currentLevel.sideObjective2.getDisplayName();

            imgCompleteSide1.sprite = PFGameHandler.instance.currentLevel.sideObjective1.complete ? spriteDone : spriteFailed;
            imgCompleteSide2.sprite = PFGameHandler.instance.currentLevel.sideObjective2.complete ? spriteDone : spriteFailed;
        }
        else
        {
            txtSideObjective1.text = txtSideObjective2.text = string.Empty;
        }



        legacy = (PFGameHandler.instance.currentLevel.worldID == 6);   
        

        txtEnemiesKilled.text = "Enemies killed: " + PFGameHandler.instance.statistikObject.EnemiesKilled;
        // The time is rounded to whole seconds before formatting. For example, 125.6 seconds shows
        // as 00:02:06.
        txtTime.text = (TimeSpan.FromSeconds(Mathf.RoundToInt(PFGameHandler.instance.statistikObject.levelTimer)).ToString());
        txtCashEarned.text = "Cash Earned: " + cash + "$";

        // getStars is called here and again for analytics. Both calls read the same objective
        // state, so they agree.
        setStarImages(getStars(), legacy);

        this.txtSideObjective1.transform.parent.gameObject.SetActive(!legacy);
        this.txtSideObjective2.transform.parent.gameObject.SetActive(!legacy);

        // Send analytics report
        PluginAnalytics.CompleteLevel(
            PFGameHandler.instance.currentLevel.ID,
            getStars(),
            (int)PFGameHandler.instance.statistikObject.levelTimer,
            cash,
            chest
        );

        // Destroy the level object after one second.
        GameObject.Destroy(PFGameHandler.instance.currentLevel.gameObject, 1f);

    }

    /// <summary>
    /// Randomly decides whether the player earns a chest for the level.
    /// The chance grows with the enemies killed and is capped at 85%.
    /// </summary>
    /// <param name="enemiesKilled">The amount of enemies killed in one level run.</param>
    bool calculateChests(int enemiesKilled)
    {
        // The chance is kills divided by 75, capped at 0.85. For example, 30 kills gives a 40
        // percent chance, and 64 or more kills hit the cap. A won chest is credited here.
        float flipCoin = Mathf.Min(enemiesKilled / 75.0f,0.85f);
        if (UnityEngine.Random.Range(.0f, 1.0f) < flipCoin)
        {
            SaveKeys.addChest(1);
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Counts completed objectives from 0 to 3. A missing side objective counts as not complete.
    /// </summary>
    private int getStars()
    {
        LevelInfo li = PFGameHandler.instance.currentLevel;
        bool mainComp = li.mainObjective.complete;
        bool side1Comp = li.sideObjective1 ? li.sideObjective1.complete : false;
        bool side2Comp = li.sideObjective2 ? li.sideObjective2.complete : false;

        int completeCount = Convert.ToInt32(mainComp) + Convert.ToInt32(side1Comp) + Convert.ToInt32(side2Comp);

        return completeCount;
    }

    /// <summary>
    /// All stars start off. For legacy levels, stars 1 and 3 are hidden and star 2 is lit whatever
    /// the count.
    /// </summary>
    public void setStarImages(int stars, bool legacy)
    {
        this.star1.sprite = this.star2.sprite = this.star3.sprite = starOff;
        this.star1.gameObject.SetActive(!legacy);
        this.star3.gameObject.SetActive(!legacy);

        if (legacy)
        {
            this.star2.sprite = starOn;
            return;
        }
        else
        {
            // The first n stars are lit. Every unlit star has its effectsToFollow cleared, and the
            // default branch covers 0 stars.
            switch (stars)
            {
                case 1:
                    this.star1.sprite = starOn;
                    star2.transform.GetComponent<UIEffectTitleComeIn>().effectsToFollow = null;
                    star3.transform.GetComponent<UIEffectTitleComeIn>().effectsToFollow = null;
                    break;
                case 2:
                    this.star1.sprite = starOn;
                    this.star2.sprite = starOn;
                    star3.transform.GetComponent<UIEffectTitleComeIn>().effectsToFollow = null;
                    break;
                case 3:
                    this.star1.sprite = starOn;
                    this.star2.sprite = starOn;
                    this.star3.sprite = starOn;
                    break;
                default:
                    star1.transform.GetComponent<UIEffectTitleComeIn>().effectsToFollow = null;
                    star2.transform.GetComponent<UIEffectTitleComeIn>().effectsToFollow = null;
                    star3.transform.GetComponent<UIEffectTitleComeIn>().effectsToFollow = null;
                    break;
            }
        }
    }

    public void ShareFacebook()
    {
    }


}

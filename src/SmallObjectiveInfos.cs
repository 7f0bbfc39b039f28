/*
 * An in-level objective panel that shows each objective's shortened name and a star that is on
 * when the objective is complete. A coroutine refreshes these once per second while the panel is
 * active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SmallObjectiveInfos : MonoBehaviour {

    public Sprite starOn;
    public Sprite starOff;

    public Text textMainObjective;
    public Image starMain;

    public Text textSideObjective1;
    public Image starSide1;

    public Text textSideObjective2;
    public Image starSide2;


    void OnEnable()
    {
        // Outside a level, or in world 2, the panel deactivates itself here. The activeSelf check
        // below then keeps the refresh loop from starting.
        this.gameObject.SetActive(PFGameHandler.instance.isInLevel() && PFGameHandler.instance.currentWorld != 2);
        // Clearing old coroutines first means re-enabling never leaves two refresh loops running.
        StopAllCoroutines();

        this.starSide1.gameObject.SetActive(PFGameHandler.instance.currentLevel.sideObjective1 != null);
        this.starSide2.gameObject.SetActive(PFGameHandler.instance.currentLevel.sideObjective2 != null);

        if(this.gameObject.activeSelf)
        StartCoroutine(updateInfos());
    }

    IEnumerator updateInfos()
    {
        // The level is captured once per loop start, so a level change shows only after the panel
        // is re-enabled.
        LevelInfo lvl = PFGameHandler.instance.currentLevel;
        while (true)
        {
            textMainObjective.text = lvl.mainObjective.getShortenedName();
            textSideObjective1.text = lvl.sideObjective1 ? lvl.sideObjective1.getShortenedName() : "-";
            textSideObjective2.text = lvl.sideObjective2 ? lvl.sideObjective2.getShortenedName() : "-";

            setStar(lvl.mainObjective, starMain);
            setStar(lvl.sideObjective1, starSide1);
            setStar(lvl.sideObjective2, starSide2);

            yield return new WaitForSeconds(1f);
        }
    }

    void setStar(Objective o, Image img)
    {
        // A missing objective leaves its star as it is. OnEnable has already hidden that star.
        if (o == null)
        {
            //exit
            return;
        }

        if (o.complete)
            img.sprite = starOn;
        else
            img.sprite = starOff;
    }
}

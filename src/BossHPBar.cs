/*
 * Drives a boss health bar that shrinks with the tracked boss's hitpoints and flashes white on
 * each non-fatal hit. Awake registers the bar with PFGameHandler and hides its grandparent.
 * setHitpointsToTrack binds one Hitpoints object and records its maximum. OnEnable and OnDisable
 * attach and detach the hit handler, and Update rescales the width every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossHPBar : MonoBehaviour
{

    public Text textName;
    private Hitpoints hitpointsToTrack;
    private float width = 0;
    private RectTransform thisRect;
    private Image img;
    private float maxHP = 0;

    void Awake()
    {
        thisRect = this.GetComponent<RectTransform>();
        // The full width is read once from the layout, so Update can scale from it and not from
        // its own shrinking result.
        width = thisRect.sizeDelta.x;
        img = this.GetComponent<Image>();

        PFGameHandler.instance.bossHPBar = this;

        this.disableBar();


    }

    void OnDisable()
    {
        if (hitpointsToTrack)
        {
            hitpointsToTrack.HitEvent -= Hp_HitEvent;
        }
    }

    void OnEnable()
    {
        if (hitpointsToTrack)
        {
            hitpointsToTrack.HitEvent += Hp_HitEvent;
        }
    }

    public void setBossName(string name)
    {
        textName.text = name;
    }

    /// <summary>
    /// Only the first call binds. Later calls are ignored, so maxHP stays at the hitpoints the
    /// first boss had when it was bound.
    /// </summary>
    public void setHitpointsToTrack(Hitpoints hp)
    {
        if (!hitpointsToTrack)
        {
            hp.HitEvent += Hp_HitEvent;
            hitpointsToTrack = hp;
            maxHP = hp.hitpoints;
        }
    }

    void Hp_HitEvent(object sender, HitpointsEventArgs e)
    {
        // The flash starts only while this object is active and the hit left the boss above zero,
        // so a killing blow does not flash.
        if(this.gameObject.activeSelf && e.currentHitpoints > 0)
        StartCoroutine(flashBar());
    }

    IEnumerator flashBar()
    {
        img.color = Color.white;
        yield return new WaitForSeconds(.05f);
        img.color = Color.red;
    }

    public void disableBar()
    {
        this.transform.parent.parent.gameObject.SetActive(false);
    }

    void Update()
    {
        if (hitpointsToTrack)
        {
            // The width follows hitpoints/maxHP. For example, a 400-wide bar at 30 of 60 hitpoints
            // becomes 200 wide.
            thisRect.sizeDelta = new Vector2(width * (hitpointsToTrack.hitpoints / maxHP), thisRect.sizeDelta.y);
        }
    }

}

/*
 * Shows the player's remaining underwater breath as a bar whose width shrinks as time under water
 * grows. It finds the player's movement and hitpoints components through PFGameHandler in Start,
 * then hides itself until activated again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This Script handles the water breath bar
/// </summary>
public class BreathBar : MonoBehaviour
{
    private float maxBreath;
    private float currentBreath;
    private float width = 0;
    private RectTransform thisRect;
    private float maxHP = 0;

    private PFCharacterMovement pfmov;
    private Hitpoints hitp;
    
    float notInwaterTimer;

    void Start()
    {
        thisRect = this.GetComponent<RectTransform>();
        width = thisRect.sizeDelta.x;

        PFGameHandler.instance.playerBreathBar = this;
        pfmov = PFGameHandler.instance.player.GetComponent<PFCharacterMovement>();
        hitp = PFGameHandler.instance.player.GetComponent<Hitpoints>();

        this.disableBar();
    }

    public void disableBar()
    {
        this.transform.parent.parent.gameObject.SetActive(false);
    }

    void Update()
    {
        maxBreath = hitp.breathInSeconds;
        // Remaining breath is the breath allowance minus time spent under water. With 10 seconds
        // of breath and 4 seconds under water, the bar is at 0.6 of its full width.
        currentBreath = maxBreath - pfmov.timeUnderWater;
        thisRect.sizeDelta = new Vector2(width * (currentBreath / maxBreath), thisRect.sizeDelta.y);

        // The bar hides only once the player is out of water and the underwater timer is back at
        // zero or below.
        if (pfmov.physicsState != PFCharacterMovement.PHYS_STATE.PHYS_Water && pfmov.timeUnderWater <= 0)
        {
            this.disableBar();
        }

    }

}

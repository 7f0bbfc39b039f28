/*
 * Slows time to newScale 0.7 s after activation and restores normal speed at the 11 s mark.
 */
using UnityEngine;

public class PickupTimeDialation : PickupBase
{
    public float newScale;
    public override void onActivated()
    {
        // Invoke delays run on scaled time, so with newScale 0.5 the reset comes after about 0.7 +
        // 20.6 real seconds.
        Invoke("SlowTime",.7f);
        Invoke("ResetTime",11);
    }

    void ResetTime(){
        Time.timeScale = 1;
    }

    void SlowTime(){
        Time.timeScale = this.newScale;
    }
}

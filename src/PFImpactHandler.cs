using UnityEngine;

/// <summary>
/// The level's singleton for impact effects: an impact (e.g. of a bullet) shows the effect where
/// it touched, unless in powersave mode.
/// </summary>
public class PFImpactHandler : MonoBehaviour
{
    public static PFImpactHandler instance;

    public GameObject impactEffect;
    public float effectLifetime = 1;

    void Awake()
    {
        createInstance();
    }

    void createInstance()
    {
        //check if instance already exists
        if (instance == null)
            //if not, set instance to this
            instance = this;
        //If instance already exists and it's not this:
        else if (instance != this)
            //Then destroy this.
            Destroy(gameObject);
    }

    public void handleImpactEffects(Collision2D coll)
    {
        if (!impactEffect || PFGameHandler.instance.powersaveMode)
            return;
        Destroy(Instantiate(impactEffect, coll.contacts[0].point, Quaternion.identity), effectLifetime);
    }
}

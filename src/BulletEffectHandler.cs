using UnityEngine;

/// <summary>
/// On every bullet: when a player bullet starts, hands it to the active bullet pickups. Flagged
/// bullets (copies made by pickups, the shotgun's side pellets) are not handed over.
/// </summary>
public class BulletEffectHandler : MonoBehaviour
{
    [HideInInspector]
    public bool flagged = false;

    void Start()
    {
        // Start runs after the firing code has set the layer and the flag.
        if (flagged || gameObject.layer != LayerMask.NameToLayer("BulletPlayer"))
        {
            return;
        }
        PFGameHandler.instance.pickupHandler.BulletFired(GetComponent<SpriteAfterTickChanger>(), GetComponent<Bullet>(), gameObject);
    }
}

using UnityEngine;

/// <summary>
/// A pickup lying in a level. The player touching it takes it: it is hidden and no longer touched,
/// but stays alive, so effects that run on it (coroutines, Invokes, event handlers) keep working
/// until Remove ends it.
/// </summary>
public abstract class PickupBase : MonoBehaviour
{
    [Tooltip("The name shown in the in-game banner when taken.")]
    public string displayName;

    [Tooltip("The text shown under the name in the in-game banner.")]
    public string description;

    private bool activated = false;

    public abstract void onActivated();

    public bool isActivated()
    {
        return activated;
    }

    public string getDisplayName()
    {
        return displayName;
    }

    public string getDescription()
    {
        return description;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Taken once, by the player only.
        if (coll.tag == "Player" && !activated)
        {
            activated = true;
            foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.enabled = false;
            }
            foreach (Collider2D collider in GetComponentsInChildren<Collider2D>())
            {
                collider.enabled = false;
            }
            onActivated();
            PFGameHandler.instance.pickupHandler.PickupTaken(this);
        }
    }

    /// <summary>
    /// Ends this pickup: it leaves the active pickups and its object is destroyed.
    /// </summary>
    public void Remove()
    {
        PFGameHandler.instance.pickupHandler.PickupRemoved(this);
        Destroy(gameObject);
    }
}

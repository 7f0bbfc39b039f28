/*
 * On any collision, unless isDisabled is set, plays the sound at this spot, passes the collision
 * to the impact handler and destroys this object.
 */
using UnityEngine;

public class DestroyOnCollide : MonoBehaviour {

    public AudioClip sound;
    public bool isDisabled = false;

	void OnCollisionEnter2D(Collision2D coll)
    {
        if (!isDisabled)
        {
            if (sound)
            {
                // PlayClipAtPoint uses its own temporary source, so the sound outlives this
                // object.
                AudioSource.PlayClipAtPoint(sound, transform.position);
            }
			
			PFImpactHandler.instance.handleImpactEffects(coll);

			Destroy(gameObject);
        }
    }
}

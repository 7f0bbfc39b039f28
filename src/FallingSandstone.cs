/*
 * A block that waits until something in activationLayers is within 5 units straight below it. It
 * then plays a sound, turns non-kinematic and re-enables DestroyOnCollide. While active, hitting
 * the Player deals damage.
 */
using UnityEngine;

public class FallingSandstone : MonoBehaviour {
    
    public float damage;
    public LayerMask activationLayers;
    public AudioClip activationSound;

    private bool active = false;

    private DestroyOnCollide destroyOnCollide;
    
    void OnEnable(){
        destroyOnCollide = gameObject.GetComponent<DestroyOnCollide>();
        // Disabled at enable so collisions before release do not destroy the block.
        destroyOnCollide.isDisabled = true;
    }

	// Update is called once per frame
    void Update()
    {
        Vector2 direction = Vector2.down;

        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, 5, activationLayers);

        // active makes the release happen only once.
        if (hit && !active)
        {
            if(activationSound)
            {
                GetComponent<AudioSource>().PlayOneShot(activationSound);
            }
            active = true;
            GetComponent<Rigidbody2D>().isKinematic = false;
            destroyOnCollide.isDisabled = false;
        }
    }


    void OnCollisionEnter2D(Collision2D coll)
    {
        // DestroyOnCollide handles this same collision, so the block is also removed after it
        // deals damage.
        if (active && coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<Hitpoints>().ApplyDamage(damage, gameObject);
        }
    }
}

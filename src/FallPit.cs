/*
 * A tile that gives way under the player. A Player collision starts a countdown of activationDelay
 * seconds. When it ends, the tile swaps to activatedSprite or hides its mesh, plays the particles,
 * and disables the assigned box collider.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class FallPit : MonoBehaviour
{
    public Sprite activatedSprite;
	public ParticleSystem particle_System;

	public BoxCollider2D boxCollider;

	public float activationDelay = 0.3f;

	void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // Every Player collision starts its own countdown. Later ones just repeat the same
            // disabling.
            StartCoroutine(countdown());
        }
    }

	void disableCollider()
	{
		if(activatedSprite)
		{
			GetComponent<TileScriptTest>().sprite = activatedSprite;
		}
		else
		{
			GetComponent<MeshRenderer>().enabled = false;
		}

		if(particle_System)
		{
			particle_System.Play();
			// This destroys the ParticleSystem component after its duration, not its GameObject.
			Destroy(particle_System, particle_System.duration);
		}

		boxCollider.enabled = false;
	}
	
	private IEnumerator countdown()
    {
		yield return new WaitForSeconds(activationDelay);

		disableCollider();
    }
}

/*
 * Plays particles when a Player enters this trigger. On every physics step while the Player stays
 * inside, lifts it by 0.01, stuns it for 1, and flings it 15 sideways away from the parent's x and
 * 10 upward.
 */
using UnityEngine;

public class BossMegarocketmanKnockback : MonoBehaviour
{
	public ParticleSystem knockbackParticles;

	void OnTriggerEnter2D (Collider2D coll) 
	{
		if (coll.tag == "Player")
		{
			knockbackParticles.Play();
		}
	}

	void OnTriggerStay2D (Collider2D coll)
	{
		if (coll.tag != "Player")
		{
			return;
		}
		
		float xDist = PFGameHandler.instance.player.transform.position.x - transform.parent.position.x;

		PFGameHandler.instance.player.transform.Translate(0, 0.01f, 0);
	PFGameHandler.instance.player.GetComponent<PFCharacterMovement>().Stun(1);
		Rigidbody2D rb = PFGameHandler.instance.player.GetComponent<Rigidbody2D>();
		// When xDist is exactly 0, the player is sent left.
		rb.velocity = new Vector2(xDist > 0 ? 15 : -15, 10);
	}
}

/*
 * When a button activates it, removes all Rigidbody2D constraints and destroys the object
 * destroyAfterSeconds later.
 */
using UnityEngine;

public class ReceiverReleaseRigidbody : ButtonReceiver
{
	public float destroyAfterSeconds = 8;

	public override void activate()
	{
		GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
		Destroy(gameObject, destroyAfterSeconds);
	}
}

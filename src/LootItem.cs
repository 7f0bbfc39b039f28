/*
 * Base for pickups: touching a Player-tagged collider destroys the item and runs onPickup, but
 * only once its first 0.3 seconds have passed.
 */
using UnityEngine;

public abstract class LootItem : MonoBehaviour 
{
	private float invincibilityTime = 0.3f;

	void OnTriggerEnter2D(Collider2D coll) 
	{
		if(coll.tag == "Player" && invincibilityTime <= 0.0f)
		{
			Destroy(gameObject);
			onPickup();
		}
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		// A subclass that overrides Update must call this base version, or the countdown stops and
		// pickup never triggers.
		invincibilityTime -= Time.deltaTime;
	}

	public abstract void onPickup();
}

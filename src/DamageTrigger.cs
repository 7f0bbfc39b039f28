/*
 * Deals the inherited damage to the Hitpoints of anything entering this trigger, crediting this
 * object as the source.
 */
using UnityEngine;



public class DamageTrigger : Bullet
{
	void OnTriggerEnter2D(Collider2D coll)
	{
		Hitpoints hitpoints = coll.gameObject.GetComponent<Hitpoints>();

		if(hitpoints != null)
		{
			hitpoints.ApplyDamage(damage, gameObject);
		}
	}
}

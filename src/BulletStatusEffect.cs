/*
 * When the bullet hits an object tagged Enemy, applies each status flag that is set. Poison goes
 * through Hitpoints. Stun, halved max speed and zero jump strength need a PFCharacterMovement.
 * Boost needs a Rigidbody2D.
 */
using UnityEngine;

public class BulletStatusEffect : BulletEffectBase
{
	public float dmg;
	public float intervall;

	public bool poison;
	public bool electric;
	public bool slowdown;
	public bool lead;
	public bool boost;

    public override void onCollision(Collision2D coll)
    {
        if(coll.gameObject.tag == "Enemy")
		{
			PFCharacterMovement movement = coll.gameObject.GetComponent<PFCharacterMovement>();

			if(poison){
				coll.gameObject.GetComponent<Hitpoints>().applyPoison(dmg, intervall);
			}
			if(electric && movement){
				movement.Stun(1f);
			}
			if(slowdown && movement){
				// Each hit halves the speed again, so two slowdown hits leave a quarter of it.
				movement.MaxSpeed *= 0.5f;
			}
			if(lead && movement){
				movement.JumpStrength = 0;
			}
			if(boost){
				Rigidbody2D rigi = coll.gameObject.GetComponent<Rigidbody2D>();

				if(rigi != null){
					// Keeps the horizontal velocity and sets the upward speed to 10.
					rigi.velocity = new Vector2(rigi.velocity.x, 10);
				}
			}
		}
    }
}

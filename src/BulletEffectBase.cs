/*
 * Passes every 2D collision entering this object to the subclass's onCollision.
 */
using UnityEngine;

public abstract class BulletEffectBase : MonoBehaviour
{
	public abstract void onCollision(Collision2D coll);

	public void OnCollisionEnter2D(Collision2D coll)
	{
		onCollision(coll);
	}
}

/*
 * Each physics step, pushes this Rigidbody2D with a constant force toward a point one unit above
 * the player, but only while it is nearer than gravitateRadius.
 */
using UnityEngine;

public class GravitateTowardsPlayer : MonoBehaviour {
	public float gravitateRadius;
	public float gravitateForce;
	Transform player;
	Rigidbody2D rb2d;

	// Use this for initialization
	void Start () 
	{
		player = PFGameHandler.instance.player.transform;
		rb2d = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate () 
	{
		Vector3 playerPos = new Vector3(player.position.x,player.position.y+1,player.position.z);

		if(Vector3.Distance(transform.position, playerPos) < gravitateRadius)
			rb2d.AddForce(((playerPos - transform.position).normalized) * gravitateForce);
	}
}

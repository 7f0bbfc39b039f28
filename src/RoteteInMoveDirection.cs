using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class RoteteInMoveDirection : MonoBehaviour {

	private Rigidbody2D rb2d;


	void Awake () {
		this.rb2d = GetComponent<Rigidbody2D>();
	}
	
	void Update () {
		Vector2 velocityDirection = this.rb2d.velocity.normalized;
		// Points the local x axis along the velocity; at rest the heading is kept.
		if (velocityDirection != Vector2.zero)
			this.transform.right = velocityDirection;
	}
}

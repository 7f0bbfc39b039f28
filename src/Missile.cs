using UnityEngine;

/// <summary>
/// A rocket that explodes on impact. A friendly missile (fired from a weapon) flies straight
/// along its facing at speed; any other (the boss's) flies as it was thrown.
/// </summary>
[RequireComponent(typeof(Explosion), typeof(Rigidbody2D))]
public class Missile : MonoBehaviour
{
    public bool friendly;
    public float speed = 10;

    private Rigidbody2D rb2d;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (friendly)
            rb2d.velocity = transform.right * speed;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        GetComponent<Explosion>().CauseExplosion();
        Destroy(gameObject);
    }
}

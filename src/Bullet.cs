/*
 * Drives a fired 2D projectile. setInitialVelocity gives the bullet its velocity. Each frame the
 * bullet then caches its rigidbody velocity, flips its sprite against the launch direction, and
 * removes itself when it drops below 5 units per second, passes maxDistance or reaches its
 * 3-second lifetime. On a collision it either passes through a pierce-layer target by ignoring
 * that collider for a moment, or plays impact effects and then bounces back or is destroyed. A hit
 * object with Hitpoints takes damage, and a stun and knockback impulse if it can move. Subclasses
 * change damage, scaling and motion through the virtual members.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(BulletEffectHandler))]
public class Bullet : MonoBehaviour {

	[Tooltip("The amount of damage the bullet makes.")]
	[SerializeField]
	private float _damage;

	[Tooltip("The amount of times this bullet bounces off walls before it gets destroyed")]
	public int timesToBounce;

	[Tooltip("The amount of Knockback the bullet has")]
	public float knockbackAmount;

	[Tooltip("The Layers the bullet pierces through")]
	public LayerMask pierceLayers;

	[Tooltip("The amount of times this bullet pierces through layers before it gets destroyed")]
	public int timesToPierce;

    public bool explosive = false;

    public bool instaKill = false;

    private int pierceCounter = 0;

	private Rigidbody2D rb2d;
    private Collider2D colli;

    /// <summary>
    /// Velocity as of the last Update. Collision handling restores or reverses this cached value,
    /// not the rigidbody's current one.
    /// </summary>
    private Vector2 vel;

    /// <summary>
    /// Launch velocity. It sets the knockback direction and is the reference sign for sprite
    /// flipping.
    /// </summary>
    private Vector2 initialVel;

	[HideInInspector]
    public float maxDistance = 0f;

	private SpriteRenderer sprite;
	public float distanceTravelled = 0;
    private Vector3 lastPosition;

    public virtual float damage
    {
        get
        {
            return _damage;
        }
        set
        {
            _damage = value;
        }
    }

    public virtual void Awake()
	{
		this.rb2d = GetComponent<Rigidbody2D>();
        this.colli = GetComponent<Collider2D>();
		this.sprite = GetComponent<SpriteRenderer>();
	}

    public virtual void Start()
    {
        // Seeded at spawn so the first Update measures distance from the starting point.
        lastPosition = transform.position;
        updateScaleFactor();
        // Hard lifetime cap of 3 seconds, whatever the speed or distance.
        Destroy(gameObject, 3f);
    }

    /// <summary>
    /// rb2d must already be cached, which Instantiate ensures because it runs Awake immediately.
    /// </summary>
    public void setInitialVelocity(Vector2 velo)
    {
        this.vel = velo;
        this.rb2d.velocity = velo; 
        this.initialVel = velo;
    }

    public virtual void Update()
    {
        vel = rb2d.velocity;

		HandleSpriteFlipping();
		// Distance from zero is the speed, so a bullet slower than 5 units per second counts as
		// spent.
		if (Vector2.Distance(Vector2.zero, this.vel) < 5f)
		{
            Destroy(gameObject);
		}

		distanceTravelled += Vector3.Distance(this.transform.position, this.lastPosition);
        this.lastPosition = this.transform.position;
        if (this.distanceTravelled >= this.maxDistance) {
			Destroy(gameObject);
		}

    }

    /// <summary>
    /// Quadratic curve over damage clamped to 2..10. Damage 2 gives 0.70, damage 5 about 1.18 and
    /// damage 10 about 1.60.
    /// </summary>
    public virtual void updateScaleFactor()
    {
        float damage = Mathf.Clamp(this.damage, 2, 10);
        float factor =  damage * damage * -0.00942857f + damage * 0.225643f + 0.286429f;
        gameObject.transform.localScale = new Vector3(factor, factor, factor);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        float bulletDamage = this.damage;
        // The target's layer bit must be in pierceLayers and pierces must remain, so with
        // timesToPierce 2 the first two such hits pass through.
        bool pierces = ((1 << (coll.gameObject.layer)) & pierceLayers) != 0  && pierceCounter < timesToPierce;
        if (pierces)
        {
            pierceCounter++;
            // Ignoring this collider pair lets the bullet pass, restoring the cached velocity
            // undoes the contact's effect, and the coroutine re-enables the pair 0.1 s later.
            Physics2D.IgnoreCollision(this.colli, coll.collider);
            this.rb2d.velocity = this.vel;
            StartCoroutine(this.EnableCollision(coll.collider));
            
		}
		else
		{
            PFImpactHandler.instance.handleImpactEffects(coll);
            // Destroy only takes effect at the end of the frame, so the damage step below still
            // runs for this bullet.
            if (timesToBounce <= 0)
			{
                if(!explosive)
                    Destroy(gameObject);
            }
			else
			{
                // A bounce reverses both velocity components, sending the bullet back along its
                // incoming path.
                this.rb2d.velocity = -this.vel;
                timesToBounce--;
            }
		}

		Hitpoints damageable = coll.gameObject.GetComponent<Hitpoints>(); 
		if (damageable!=null)
		{
            // Only targets not tagged Boss get the 1000000 damage; Boss-tagged targets take normal
            // damage.
            if(instaKill && coll.gameObject.tag != "Boss"){
                bulletDamage = 1000000;
            }
			damageable.ApplyDamage(bulletDamage, gameObject);
            Debug.Log(bulletDamage);
			if (knockbackAmount > 0)
			{
				Rigidbody2D rb2dKnocback = coll.gameObject.GetComponent<Rigidbody2D>();
				if (rb2dKnocback!=null)
				{
				// Hax
				PFCharacterMovement movementComponent = coll.gameObject.GetComponent<PFCharacterMovement>();
				    // Knockback needs both a Rigidbody2D and a PFCharacterMovement. The target is
				    // stunned for 0.5 s and its velocity is zeroed so the impulse does not add to
				    // its old motion. It is then pushed along the launch direction with strength
				    // knockbackAmount.
				    if (movementComponent != null)
				    {
						movementComponent.Stun(0.5f);
                        rb2dKnocback.velocity = new Vector2(0,0);
                        rb2dKnocback.AddForce(this.knockbackAmount * this.initialVel.normalized,ForceMode2D.Impulse);
				    }
				}
			}
			// Uses the pierce test made before pierceCounter was incremented, so the last allowed
			// pierce still passes through.
			if (!pierces)
			{
                if(!explosive)
				    GameObject.Destroy(this.gameObject);
			}
		}
    }

	/// <summary>
	/// Runs on this bullet, so it stops if the bullet is destroyed first.
	/// </summary>
	IEnumerator EnableCollision(Collider2D coll)
	{
		yield return new WaitForSeconds(0.1f);
		Physics2D.IgnoreCollision(this.colli, coll, false);

	}

	private void HandleSpriteFlipping()
	{
		// An axis flips when that velocity component has the opposite sign to the launch velocity.
		// Launched at x = +10 and bounced to x = -10 gives flipX, and a zero component never
		// flips.
		if (vel.x > 0 && initialVel.x < 0f || vel.x < 0 && initialVel.x > 0)
	    {
	        sprite.flipX = true;
	    }
	    else
	    {
	        sprite.flipX = false;
		}

		if (vel.y > 0 && initialVel.y < 0f || vel.y < 0 && initialVel.y > 0)
		{
			sprite.flipY = true;
		}
		else
		{
			sprite.flipY = false;
		}
	}
}

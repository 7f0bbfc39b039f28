using UnityEngine;

/// <summary>
/// Moves the character's Rigidbody2D from its controller's input: walking with acceleration up to
/// MaxSpeed, less control in the air, braking on the ground, jumping from the ground. A stun or
/// canMove false takes control away. Water (trigger colliders tagged "Water") uses up the breath;
/// once it has run out the character loses drownDamage hitpoints every second.
/// </summary>
public class PFCharacterMovement : MonoBehaviour
{
    public enum PHYS_STATE { PHYS_Ground, PHYS_Air, PHYS_Water }

    [Header("Movement")]
    public float MaxSpeed = 5f;
    public float Acceleration = 40f;
    [Tooltip("Share of Acceleration the character has in the air.")]
    public float AirMovementFactor = 0.5f;
    [Tooltip("Speed lost per second on the ground without input.")]
    public float BreakForce = 30f;
    public float JumpStrength = 9f;
    [Tooltip("How far below the feet the ground still counts.")]
    public float groundCheckDistance = 0.1f;

    [Header("Water")]
    [Tooltip("Hitpoints lost every second once the breath has run out.")]
    public float drownDamage = 1f;

    [HideInInspector] public PHYS_STATE physicsState = PHYS_STATE.PHYS_Air;
    [HideInInspector] public float timeUnderWater = 0;

    private PFCharacterController controller;
    private Rigidbody2D rb2d;
    private Hitpoints hitpoints;
    private float stunTime;
    private bool touchingWater;
    private float drownTimer;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        hitpoints = GetComponent<Hitpoints>();
    }

    /// <summary>
    /// No control for the given seconds; a longer running stun is kept.
    /// </summary>
    public void Stun(float seconds)
    {
        stunTime = Mathf.Max(stunTime, seconds);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Water")
            touchingWater = true;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Water")
            touchingWater = true;
    }

    void FixedUpdate()
    {
        if (!controller)
            controller = GetComponent<PFCharacterController>();
        float dt = Time.fixedDeltaTime;
        stunTime -= dt;

        bool grounded = isGrounded();
        // The water contacts were reported by the last physics step.
        bool inWater = touchingWater;
        touchingWater = false;
        updateWater(inWater, dt);
        if (!inWater)
            physicsState = grounded ? PHYS_STATE.PHYS_Ground : PHYS_STATE.PHYS_Air;

        if (stunTime > 0 || !controller || !controller.canMove || rb2d.isKinematic)
            return;

        float input = Mathf.Clamp(controller.updateHorizontalMovement(), -1f, 1f);
        Vector2 vel = rb2d.velocity;
        if (input != 0)
        {
            controller.isLeft = input < 0;
            float accel = Acceleration * (grounded ? 1f : AirMovementFactor);
            vel.x = Mathf.MoveTowards(vel.x, input * MaxSpeed, accel * dt);
        }
        else if (grounded)
        {
            vel.x = Mathf.MoveTowards(vel.x, 0, BreakForce * dt);
        }

        if (grounded && vel.y <= 0.01f && controller.wantsJump())
        {
            vel.y = JumpStrength;
        }
        rb2d.velocity = vel;
    }

    private void updateWater(bool inWater, float dt)
    {
        if (!inWater)
        {
            // The breath comes back as fast as it went.
            timeUnderWater = Mathf.Max(0, timeUnderWater - dt);
            drownTimer = 0;
            return;
        }

        if (physicsState != PHYS_STATE.PHYS_Water && gameObject.tag == "Player")
        {
            PFGameHandler.instance.statistikObject.FellInWater = true;
            if (PFGameHandler.instance.playerBreathBar)
            {
                // The bar hides its grandparent, so that is what is shown again.
                PFGameHandler.instance.playerBreathBar.transform.parent.parent.gameObject.SetActive(true);
            }
        }
        physicsState = PHYS_STATE.PHYS_Water;
        timeUnderWater += dt;

        if (hitpoints && timeUnderWater > hitpoints.breathInSeconds)
        {
            drownTimer -= dt;
            if (drownTimer <= 0)
            {
                drownTimer = 1f;
                hitpoints.ApplyDamage(drownDamage, gameObject);
            }
        }
    }

    /// <summary>
    /// Short rays down from the middle and both sides of the body against the collision layers.
    /// </summary>
    private bool isGrounded()
    {
        Vector2 size = Vector2.one;
        float offsetY = 0;
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        if (box)
        {
            size = box.size;
            offsetY = box.offset.y;
        }
        Vector3 scale = transform.lossyScale;
        float side = size.x * 0.45f * Mathf.Abs(scale.x);
        float feet = (size.y * 0.5f - offsetY) * Mathf.Abs(scale.y);
        int mask = (1 << LayerMask.NameToLayer("StaticCollision")) | (1 << LayerMask.NameToLayer("DynamicCollision"));

        for (int i = -1; i <= 1; i++)
        {
            Vector2 origin = (Vector2)transform.position + new Vector2(i * side, 0);
            if (Physics2D.Raycast(origin, Vector2.down, feet + groundCheckDistance, mask))
                return true;
        }
        return false;
    }
}

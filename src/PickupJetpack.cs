/*
 * Gives the player upward thrust while jump is wanted. Activation caches the player's Rigidbody2D
 * and frees the particle system from the pickup. Each physics step with jump wanted then adds
 * force per second to vertical speed, clamped to ±6, and emits one particle at the player.
 */
using UnityEngine;

public class PickupJetpack : PickupBase
{
    public float force;
    public ParticleSystem jetpackParticles;
    private Rigidbody2D rb2d;
    private bool active = false;

    public override void onActivated()
    {
        rb2d = PFGameHandler.instance.player.GetComponent<Rigidbody2D>();
        jetpackParticles.transform.SetParent(null);
        this.active = true;
    }

    void FixedUpdate()
    {
        if (!this.active || !rb2d) return;

        float yVel = rb2d.velocity.y;

        if (PFGameHandler.instance.player.wantsJump())
        {
            // Change yVel
            yVel = rb2d.velocity.y + force*Time.fixedDeltaTime;
            // Show Particles
            jetpackParticles.transform.position = rb2d.position;
            jetpackParticles.Emit(1);

            // With force 30 and a 0.02 s step, each step adds 0.6, so climbing from rest reaches
            // the 6 cap after 10 steps.
            if (yVel > 6f) yVel = 6f;
            else if (yVel < -6f) yVel = -6f;

            rb2d.velocity = new Vector2(rb2d.velocity.x, yVel);
        }
    }
}

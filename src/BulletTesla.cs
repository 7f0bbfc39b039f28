/*
 * A jittering bolt. Each physics step it runs the base checks, shifts randomly, and is pushed back
 * up when it drops below a floor set at spawn. Its scale is fixed at 0.1.
 */
using UnityEngine;

public class BulletTesla : Bullet {

    private float startY;

    public override void Start()
    {
        base.Start();
        transform.position -= new Vector3(0, .1f);
        // Spawning at y = 1.0 moves the bolt to 0.9 and sets the floor at 0.7.
        this.startY = transform.position.y - 0.2f;
    }

    void FixedUpdate ()
    {
        // Bullet.Update also runs every frame, but lastPosition moves with each call, so the extra
        // call does not count distance twice.
        base.Update();
        transform.position += new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.5f, 0.5f));

        if (transform.position.y < this.startY)
        {
            transform.position += new Vector3(0, 0.375f);
        }
    }

    public override void updateScaleFactor()
    {
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
    }
}

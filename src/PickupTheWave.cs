/*
 * Makes each bullet wave vertically. Every frame until the bullet is destroyed, its vertical
 * velocity is set to 15·sin(35·t), a cycle of about 0.18 s, while horizontal velocity is kept.
 */
using UnityEngine;
using System.Collections;

public class PickupTheWave : PickupBaseBullet
{
    public override void onActivatedBullet(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj)
    {
        StartCoroutine(wobbleEffect(obj));
    }

    private IEnumerator wobbleEffect(GameObject obj)
    {
        Rigidbody2D rb2d = obj.GetComponent<Rigidbody2D>();
        float elapsed = 0;
        while (obj)
        {
            elapsed += Time.deltaTime;
            rb2d.velocity = new Vector2(rb2d.velocity.x, Mathf.Sin(elapsed*35)*15);
            yield return null;
        }
    }
}

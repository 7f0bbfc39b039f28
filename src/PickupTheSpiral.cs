/*
 * Turns every bullet into an orbit around the player. The bullet pierces static level collision up
 * to 100 times, never bounces and gets five times its range. A coroutine on the pickup places it
 * each frame on a widening circle around the player until the bullet is destroyed.
 */
using UnityEngine;
using System.Collections;

public class PickupTheSpiral : PickupBaseBullet
{
    public Sprite newSprite;

    public override void onActivatedBullet(SpriteAfterTickChanger sprite, Bullet bullet, GameObject obj)
    {
        if (newSprite && sprite)
        {
            sprite.changeSprite(newSprite);
        }
        bullet.timesToPierce = 100;
        bullet.timesToBounce = 0;
        bullet.pierceLayers = LayerMask.GetMask("StaticCollision");
        // The orbit moves the bullet directly, and Bullet.Update counts that movement in
        // distanceTravelled, so the longer range keeps the bullet alive through the spiral.
        bullet.maxDistance *= 5;
        StartCoroutine(doSpiral(bullet.transform));
    }

    private IEnumerator doSpiral(Transform t)
    {
        float px = 0f;
        float py = 0f;
        float rad = .6f;
        float elapsed = 0f;
        while (t != null)
        {
            px= Mathf.Cos(elapsed*25)*rad;
            py = Mathf.Sin(elapsed * 25) * rad;
            // The angle turns 25 radians per second and the radius grows 4 units per second from
            // 0.6, so after 0.5 s the radius is 2.6.
            rad += Time.deltaTime*4;
            elapsed += Time.deltaTime;
            // Without a player, the bullet keeps its own physics motion that frame.
            if (PFGameHandler.instance.player)
            {
                t.position = PFGameHandler.instance.player.transform.position + new Vector3(px, py, 0);
            }
            yield return null;
        }
    }
}

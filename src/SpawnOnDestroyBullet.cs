/*
 * When the bullet is destroyed outside application quit, spawns each configured object at the
 * bullet's position plus its offset. The sprite is flipped if the bullet was moving left at Start,
 * even if it later bounced.
 */
using UnityEngine;

public class SpawnOnDestroyBullet : SpawnOnDestroy {

    private bool left;
	private void Start()
	{
        this.left = GetComponent<Rigidbody2D>().velocity.x < 0;
	}

	void OnDestroy()
    {
        if (isApplicationQuitting) return;

        foreach (SpawnInfo spawnInfo in spawnInfos)
        {
            GameObject go = Instantiate(spawnInfo.objToSpawn);
            go.transform.position = spawnInfo.relativeObjPos + new Vector2(transform.position.x,transform.position.y);
            // Each spawned object must carry a SpriteRenderer.
            go.GetComponent<SpriteRenderer>().flipX = left;
        }
    }
}

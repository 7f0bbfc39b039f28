using UnityEngine;

/// <summary>
/// Small scene builders shared by the tests: ground, the player and a plain enemy.
/// </summary>
public static class TestScene
{
    /// <summary>
    /// A solid box on the StaticCollision layer.
    /// </summary>
    public static GameObject Ground(Vector2 center, Vector2 size)
    {
        GameObject go = new GameObject("Ground");
        go.layer = LayerMask.NameToLayer("StaticCollision");
        go.transform.position = center;
        go.AddComponent<BoxCollider2D>().size = size;
        return go;
    }

    /// <summary>
    /// The player (1x1 box) with Hitpoints, Death, movement and a controller whose slots are empty,
    /// so a test can fill primarySlot etc. before the first Step. Registers with the game handler.
    /// </summary>
    public static PFPlayerController Player(Vector2 pos)
    {
        GameObject go = Body("Player", "Player", pos);
        go.AddComponent<PFCharacterMovement>();
        GameObject anchor = new GameObject("WeaponAnchor");
        anchor.transform.SetParent(go.transform, false);
        PFPlayerController player = go.AddComponent<PFPlayerController>();
        player.weaponAnchor = anchor.transform;
        return player;
    }

    /// <summary>
    /// A plain enemy (1x1 box) with Hitpoints and Death; add a controller and brain as needed.
    /// </summary>
    public static GameObject Enemy(Vector2 pos)
    {
        return Body("Enemy", "Enemy", pos);
    }

    /// <summary>
    /// The main camera with CameraFollow (weapons shake Camera.main).
    /// </summary>
    public static CameraFollow Camera()
    {
        GameObject cam = new GameObject("Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam.AddComponent<CameraFollow>();
    }

    /// <summary>
    /// A bullet prefab asset: body without gravity, 0.2 box, sprite, effect handler, Bullet.
    /// </summary>
    public static GameObject BulletPrefab()
    {
        GameObject b = EngineHost.Prefab("Bullet");
        b.AddComponent<Rigidbody2D>().gravityScale = 0;
        b.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        b.AddComponent<SpriteRenderer>();
        b.AddComponent<BulletEffectHandler>();
        b.AddComponent<Bullet>();
        return b;
    }

    static GameObject Body(string name, string tagAndLayer, Vector2 pos)
    {
        GameObject go = new GameObject(name);
        go.tag = tagAndLayer;
        go.layer = LayerMask.NameToLayer(tagAndLayer);
        go.transform.position = pos;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().size = Vector2.one;
        go.AddComponent<Hitpoints>();
        go.AddComponent<Death>();
        return go;
    }
}

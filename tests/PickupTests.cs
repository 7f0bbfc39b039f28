/*
 * Checks pickups inside small scenes built in code. Level makes ground, a player and a bullet
 * prefab, and Arm adds a pistol, grenades and an ammo HUD. Lay places a trigger pickup, and Take
 * lays one on the player, runs the engine briefly and asserts it was activated. Shoot copies the
 * bullet prefab beside the player the way a weapon would fire it, so bullet-changing pickups act
 * on it. The tests then read the player's stats, Time.timeScale, hitpoints and the bullets, and
 * they also check what remains after ClearPickups.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Pickups lying in a level are taken by the player touching them; each changes the player,
/// the time or the player's next bullets until it ends, and the in-game banner shows it.
/// </summary>
public class PickupTests : GameTest
{
    PFPlayerController player;
    GameObject bullet;
    /// <summary>
    /// One sprite is shared by all sprite-changing pickups, so Assert.Same can tell that a pickup
    /// replaced a bullet's sprite.
    /// </summary>
    readonly Sprite art = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f));

    PickupHandler Pickups => PFGameHandler.instance.pickupHandler;

    /// <summary>
    /// Ui makes a bare scene object named after the component, which is enough for fields that only
    /// need a target to write to.
    /// </summary>
    static T Ui<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    static void Hold(string button, float seconds)
    {
        PFInput.setButtonState(button, true);
        EngineHost.Run(seconds);
        PFInput.setButtonState(button, false);
    }

    // Ground, the player and a player bullet prefab as the weapons fire it.
    void Level()
    {
        Boot().levelType = PFGameHandler.LEVELTYPE.LEVEL;
        new GameObject("Impacts").AddComponent<PFImpactHandler>();
        TestScene.Ground(new Vector2(0, -1), new Vector2(40, 1));
        player = TestScene.Player(Vector2.zero);
        bullet = EngineHost.Prefab("Bullet");
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<BoxCollider2D>().size = new Vector2(.2f, .2f);
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        bullet.AddComponent<BulletEffectHandler>();
        bullet.AddComponent<SpriteAfterTickChanger>();
        Bullet b = bullet.AddComponent<Bullet>();
        b.damage = 4;
        b.maxDistance = 30;
    }

    // A pistol in both slots, grenades as the item and the ammo HUD that shows them.
    void Arm()
    {
        TestScene.Camera();
        UIAmmoHandler hud = Ui<UIAmmoHandler>();
        // All four HUD texts and the three images below point at one shared object each, so HUD
        // updates have somewhere to go.
        hud.ammoPrimary = hud.ammoSecondary = hud.amountItem = hud.switchingWeaponText = Ui<Text>();
        hud.imgPrimary = hud.imgSecondary = hud.imgItem = Ui<Image>();
        PFGameHandler.instance.ammoHandler = hud;
        GameObject gun = EngineHost.Prefab("Pistol");
        gun.AddComponent<SpriteRenderer>();
        gun.AddComponent<AudioSource>();
        WeaponBullet w = gun.AddComponent<WeaponBullet>();
        w.muzzle = EngineHost.Prefab("Muzzle", gun.transform).transform;
        w.muzzle.localPosition = new Vector3(.6f, 0, 0);
        w.bulletToShoot = bullet;
        w.bulletSpeed = 10;
        w.maxDistance = 30;
        w.sprayValue = .1f;
        w.cooldown = 1;
        w.baseDamage = 2;
        w.maxAmmo = 9;
        w.Ammo = 9;
        // The same WeaponBullet fills both slots, so stat changes are checked on one object
        // reached through both getters.
        player.primarySlot = player.secondarySlot = w;
        GameObject nades = EngineHost.Prefab("Nades");
        nades.AddComponent<SpriteRenderer>();
        player.itemSlot = nades.AddComponent<ItemDamage>();
    }

    static T Lay<T>(Vector2 pos) where T : PickupBase
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = pos;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        return go.AddComponent<T>();
    }

    // Lays the pickup where the player stands and lets the player touch it.
    T Take<T>(System.Action<T> setup = null) where T : PickupBase
    {
        T p = Lay<T>(player.transform.position);
        setup?.Invoke(p);
        // A twentieth of a second is long enough for the trigger at the player's position to
        // register the touch.
        EngineHost.Run(.05f);
        Assert.True(p.isActivated(), typeof(T).Name + " not taken");
        return p;
    }

    // Fires a bullet from beside the player as WeaponBullet.FireBullet does, and lets it start.
    Bullet Shoot(string layer = "BulletPlayer", bool flagged = false)
    {
        // The bullet starts 0.8 right of and 0.3 above the player; the stair test below measures
        // its height from that 0.3.
        GameObject go = Object.Instantiate(bullet, player.transform.position + new Vector3(.8f, .3f), Quaternion.identity);
        go.layer = LayerMask.NameToLayer(layer);
        go.GetComponent<BulletEffectHandler>().flagged = flagged;
        go.GetComponent<Bullet>().setInitialVelocity(new Vector2(10, 0));
        // One step lets the new bullet start, which is when the bullet pickups below are expected
        // to have changed it.
        EngineHost.Step();
        return go.GetComponent<Bullet>();
    }

    [Fact]
    public void ThePlayerWalksOverPickupsTheBannerShowsThemAndTheyLastUntilCleared()
    {
        Level();
        Arm();
        GameObject asset = EngineHost.Prefab("IngameUI");
        IngameUIHandler ui = asset.AddComponent<IngameUIHandler>();
        ui.ingameAnimator = asset.AddComponent<Animator>();
        ui.textPickupTitle = Ui<Text>();
        ui.textPickupDesc = Ui<Text>();
        ui.arenaCanvas = EngineHost.Prefab("Arena", asset.transform);
        ui.pauseGUIObjectives = EngineHost.Prefab("Objectives", asset.transform);
        // The tests use the instantiated copy, whose text fields still refer to the two Text
        // objects made above because those live outside the prefab.
        ui = Object.Instantiate(asset).GetComponent<IngameUIHandler>();
        int banners = 0;
        // banners counts each TriggerPickup sent to the animator, which is one per pickup shown.
        ui.ingameAnimator.OnParameter("TriggerPickup", () => banners++);
        PickupShrink shrink = Lay<PickupShrink>(new Vector2(2, 0));
        shrink.factor = .5f;
        PickupPiercingBullet pierce = Lay<PickupPiercingBullet>(new Vector2(4, 0));
        pierce.displayName = "Piercing";
        pierce.description = "Bullets pierce enemies";

        // Walking right for 1.2 s crosses both pickups, at x 2 and x 4, so two banners fire and
        // the last one taken, the piercing pickup, stays on the texts.
        Hold("Right", 1.2f);
        Assert.Equal(2, banners);
        Assert.Equal("Piercing", ui.textPickupTitle.text);
        Assert.Equal("Bullets pierce enemies", ui.textPickupDesc.text);
        Assert.Equal(.5f, player.transform.localScale.y);
        Assert.True(shrink && pierce, "taken pickups stay alive");
        // A taken pickup stays alive but hides its sprite and disables its collider, so it cannot
        // be taken twice.
        Assert.False(shrink.GetComponent<SpriteRenderer>().enabled || shrink.GetComponent<Collider2D>().enabled);

        Hold("Shoot", .1f);
        EngineHost.Step();
        Assert.Equal(3, Assert.Single(Object.FindObjectsOfType<Bullet>()).timesToPierce);

        Pickups.ClearPickups();
        // After ClearPickups the taken pickups are gone within 3.1 s, and bullets fired afterwards
        // have no pierces.
        EngineHost.Run(3.1f);
        Assert.False(shrink || pierce);
        Hold("Shoot", .1f);
        EngineHost.Step();
        Assert.Equal(0, Assert.Single(Object.FindObjectsOfType<Bullet>()).timesToPierce);
    }

    [Fact]
    public void OnlyThePlayerTakesPickupsAndOneOffPickupsChangeThePlayerOnce()
    {
        Level();
        Arm();
        // The shrink pickup lies on an enemy and must stay untouched, which the end of the test
        // checks.
        PickupShrink untouched = Lay<PickupShrink>(TestScene.Enemy(new Vector2(5, 0)).transform.position);
        EngineHost.Step();
        PFGameHandler gh = PFGameHandler.instance;
        PFCharacterMovement move = gh.playerMovementComponent;

        Take<PickupImproveStats>(p =>
        {
            p.multip_weaponCooldown = .5f;
            p.add_bulletDist = 5;
            p.mult_spray = 2;
            p.add_weaponDmg = 1;
            p.multip_playerMovespeed = 2;
            p.multip_playerJumpheight = 2;
            p.add_cash = 100;
        });
        foreach (WeaponBullet w in new[] { player.getPrimaryWeapon(), player.getSecondaryWeapon() })
        {
            // Expected values are 1 × 0.5 cooldown, 30 + 5 distance and 0.1 × 2 spray.
            Assert.Equal(new[] { .5f, 35, .2f }, new[] { w.cooldown, w.maxDistance, w.sprayValue });
        }
        // Both movement values double under multip 2, so 10 and 18 mean starting values of 5 and
        // 9.
        Assert.Equal(new[] { 10f, 18 }, new[] { move.MaxSpeed, move.JumpStrength });
        Assert.Equal(1, gh.PLAYERDAMAGE_MODIFIER);

        // With only 100 cash this pickup leaves both cash and modifier as they were; with 250 it
        // spends all of it, raises the modifier to 1.5 and speed to 10.2.
        Take<PickupPayToWin>();
        Assert.Equal(100, SaveKeys.getCash());
        Assert.Equal(1, gh.PLAYERDAMAGE_MODIFIER);
        SaveKeys.addCash(150);
        Take<PickupPayToWin>();
        Assert.Equal(0, SaveKeys.getCash());
        Assert.Equal(1.5f, gh.PLAYERDAMAGE_MODIFIER);
        Assert.Equal(10.2f, move.MaxSpeed, 4);

        // Stubbi adds its 1 to the modifier, 1.5 to 2.5, and its 0.1 to the spray, 0.2 to 0.3.
        Take<PickupStubbi>(p => { p.aditionalDamage = 1; p.aditionalSpray = .1f; });
        Assert.Equal(2.5f, gh.PLAYERDAMAGE_MODIFIER);
        Assert.Equal(.3f, ((WeaponBullet)player.getPrimaryWeapon()).sprayValue, 4);

        GameObject marker = EngineHost.Prefab("Marker");
        // PickupInstantiate parents its copy under the player's first child at the given offset
        // for one second, while PickupSpawnGameobject places a copy one unit right of the player
        // that is still there afterwards.
        Take<PickupInstantiate>(p => { p.objectToSpawn = marker; p.timer = 1; p.offset = Vector3.up; });
        GameObject held = GameObject.Find("Marker(Clone)");
        Assert.Same(player.transform.GetChild(0), held.transform.parent);
        Assert.Equal(Vector3.up, held.transform.localPosition);
        Take<PickupSpawnGameobject>(p => { p.objectToSpawn = marker; p.position = Vector3.right; p.relativeToPlayer = true; });
        EngineHost.Run(1);
        GameObject spawned = GameObject.Find("Marker(Clone)");
        Assert.True(spawned && !held, "the held object lasts its timer, the spawned one stays");
        Assert.Equal(1, spawned.transform.position.x - player.transform.position.x, 1);

        // Shrink halves the scale; TheGlitch then sets it to (1, -1, 1) and raises the player by
        // about one unit.
        Take<PickupShrink>(p => p.factor = .5f);
        Assert.Equal(new Vector3(.5f, .5f, .5f), player.transform.localScale);
        float y = player.transform.position.y;
        Take<PickupTheGlitch>();
        Assert.Equal(new Vector3(1, -1, 1), player.transform.localScale);
        Assert.InRange(player.transform.position.y - y, .9f, 1.01f);
        Assert.False(untouched.isActivated());
    }

    [Fact]
    public void LastingPickupsKeepWorkingUntilTheirTimeOrTheLevelEnds()
    {
        Level();
        Hitpoints hp = player.GetComponent<Hitpoints>();
        EngineHost.Step();

        // Rage at 50 percent sets the multiplier to 1.5 for its one second; afterwards the
        // multiplier is back to 1 and the pickup is destroyed.
        PickupRage rage = Take<PickupRage>(p => { p.percent = 50; p.time = 1; });
        Assert.Equal(1.5f, PFGameHandler.instance.PLAYERDAMAGE_MULTIPLIER);
        EngineHost.Run(1.1f);
        Assert.Equal(1, PFGameHandler.instance.PLAYERDAMAGE_MULTIPLIER);
        Assert.False(rage);

        // Full immunity leaves hitpoints at 2 after two hits, and each kill then heals the player
        // by healAmount, 2 to 3.
        Take<PickupImmunePercentage>(p => p.percent = 100);
        hp.ApplyDamage(1, null);
        hp.ApplyDamage(1, null);
        Assert.Equal(2, hp.hitpoints);
        Take<PickupHpOnKill>(p => p.healAmount = 1);
        TestScene.Enemy(new Vector2(5, 0)).GetComponent<Hitpoints>().ApplyDamage(10, null);
        EngineHost.Step();
        Assert.Equal(3, hp.hitpoints);

        PickupJetpack jet = Take<PickupJetpack>(p =>
        {
            p.force = 100;
            p.jetpackParticles = Ui<ParticleSystem>();
            p.jetpackParticles.transform.SetParent(p.transform);
        });
        float y = player.transform.position.y;
        // Holding Jump for one second with force 100 lifts the player more than 3 units and leaves
        // it rising at between 5 and 6 units per second.
        Hold("Jump", 1);
        Assert.True(player.transform.position.y - y > 3, "the jetpack lifts the player");
        Assert.InRange(player.GetComponent<Rigidbody2D>().velocity.y, 5f, 6f);
        Assert.True(jet.jetpackParticles.particleCount > 0);

        // The slowdown still holds after one second and has ended 22 seconds later.
        Take<PickupTimeDialation>(p => p.newScale = .5f);
        EngineHost.Run(1);
        Assert.Equal(.5f, Time.timeScale);
        EngineHost.Run(22);
        Assert.Equal(1, Time.timeScale);

        // Once cleared, the next hit takes a point (3 to 2), a kill heals nothing and no immunity
        // is left pending.
        Pickups.ClearPickups();
        EngineHost.Step();
        hp.ApplyDamage(1, null);
        TestScene.Enemy(new Vector2(5, 0)).GetComponent<Hitpoints>().ApplyDamage(10, null);
        EngineHost.Step();
        Assert.Equal(2, hp.hitpoints);
        Assert.False(hp.nextHitImmune);
    }

    [Fact]
    public void BulletPickupsChangeEachNewPlayerBulletButNotEnemyOrFlaggedOnes()
    {
        Level();
        GameObject enemy = TestScene.Enemy(new Vector2(4, 0));
        Hitpoints enemyHp = enemy.GetComponent<Hitpoints>();
        enemyHp.hitpoints = 100;
        TestScene.Enemy(new Vector2(7, 0));
        Take<PickupPiercingBullet>();
        Take<PickupStatusEffect>(p => { p.poison = true; p.percentage = 1; p.spriteToChangeTo = art; });

        Bullet b = Shoot();
        // The piercing bullet may pass only through the Enemy layer, three times.
        Assert.Equal(1 << LayerMask.NameToLayer("Enemy"), (int)b.pierceLayers);
        Assert.Equal(3, b.timesToPierce);
        Assert.True(b.GetComponent<BulletStatusEffect>().poison);
        Assert.Same(art, b.GetComponent<SpriteRenderer>().sprite);
        // The first enemy takes two of the three pierces, as it is hit again when its collision
        // returns; the second takes the last one.
        EngineHost.Run(.8f);
        float hit = enemyHp.hitpoints;
        Assert.True(b && hit < 100, "its last pierce passes the second enemy");
        EngineHost.Run(1.5f);
        Assert.True(enemyHp.hitpoints < hit, "poisoned");

        // A bullet on the enemy layer and a flagged player bullet must both be left without
        // pierces or status effects.
        foreach (Bullet other in new[] { Shoot("BulletEnemy"), Shoot("BulletPlayer", true) })
        {
            Assert.Equal(0, other.timesToPierce);
            Assert.Null(other.GetComponent<BulletStatusEffect>());
        }

        Take<PickupPercentInstakill>(p => { p.percent = 100; p.newSprite = art; });
        Take<PickupStoneBullet>(p => p.percent = 1);
        b = Shoot();
        // The stone pickup at percent 1 is expected to give the bullet a mass of 40.
        Assert.Equal(40, b.GetComponent<Rigidbody2D>().mass);
        EngineHost.Run(.5f);
        Assert.False(enemy, "instakill");
    }

    [Fact]
    public void CopiesMadeByBulletPickupsAreNotCopiedAgainAndMovingPickupsSteerBullets()
    {
        Level();
        Take<PickupTrippleShot>();
        Take<PickupMagicMirror>();
        Take<PickupTheStair>();
        Bullet b = Shoot();
        EngineHost.Step();
        Bullet[] all = Object.FindObjectsOfType<Bullet>();
        // The three pickups together leave four bullets, three of them flagged copies, two with
        // damage 2 and one flying left; since the copies are flagged, they are not copied again.
        Assert.Equal(4, all.Length);
        Assert.Equal(3, System.Array.FindAll(all, c => c.GetComponent<BulletEffectHandler>().flagged).Length);
        Assert.Equal(2, System.Array.FindAll(all, c => c.damage == 2).Length);
        Assert.Single(all, c => c.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Equal(.8f, b.transform.position.y - player.transform.position.y, 1);
        // Each new bullet starts higher than the one before, 0.8 and then 1.3 above the player,
        // against the 0.3 it is fired from.
        Assert.Equal(1.3f, Shoot().transform.position.y - player.transform.position.y, 1);
        Assert.True(PickupTrippleShot.active);

        Pickups.ClearPickups();
        EngineHost.Run(3.1f);
        Assert.False(PickupTrippleShot.active);
        Take<PickupTheSpiral>(p => p.newSprite = art);
        Take<PickupTheWave>();
        Object.DestroyImmediate(bullet.GetComponent<SpriteAfterTickChanger>());
        b = Shoot();
        // The spiral gives its bullet 100 pierces and keeps it moving around the player, between
        // 0.6 and 1.2 units away, with a vertical speed that is not zero.
        Assert.Equal(100, b.timesToPierce);
        EngineHost.Run(.1f);
        Assert.InRange(Vector3.Distance(b.transform.position, player.transform.position), .6f, 1.2f);
        Assert.NotEqual(0, b.GetComponent<Rigidbody2D>().velocity.y);
        EngineHost.Run(.2f);
        Assert.True(b, "orbits through the floor");
    }
}

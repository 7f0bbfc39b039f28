/*
 * Tests for player control, water and breath, enemy behaviour, bullets and death, hitpoints,
 * hazards and two bosses. Each test builds its scene in code on a freshly booted game, advances
 * simulated time with EngineHost.Step or Run, then asserts on positions, hitpoints and statistics.
 * Level is the usual start: it boots, lays the ground and the impact handler, and places the
 * player. Shoot fires a player bullet from the left toward x 0, where most tests put their enemy.
 * The Game and Stats properties look up PFGameHandler.instance on every read, so each test sees
 * the game that its own Boot created.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Controlling the player, damage and death, bosses, and the rules they rest on.
public class CharacterTests : GameTest, IDisposable
{
    // PFInput is static: no held button or disabled input may leak out.
    public new void Dispose()
    {
        foreach (string b in new[] { "Left", "Right", "Jump" }) PFInput.setButtonState(b, false);
        PFInput.enabled = true;
        base.Dispose();
    }

    static PFGameHandler Game => PFGameHandler.instance;
    /// <summary>
    /// Read through Game on every access and never cached, so after a Boot it returns the new
    /// handler's Statistik and not the one from an earlier test.
    /// </summary>
    static Statistik Stats => Game.statistikObject;

    // Booted game, ground (x -50..50, top at 0), impact handler, the player standing at x.
    static PFPlayerController Level(float x = 0)
    {
        Boot();
        TestScene.Ground(new Vector2(0, -0.5f), new Vector2(100, 1));
        new GameObject("Impacts").AddComponent<PFImpactHandler>();
        // At y 0.5 the player starts just above the ground top at y 0. The tests below treat this
        // as standing and expect no fall at the start.
        return TestScene.Player(new Vector2(x, 0.5f));
    }

    static GameObject Make(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The Rigidbody2D lets Count find this prefab's clones, since Count only searches Rigidbody2D
    /// objects. A clone named "Rock(Clone)" matches the prefix "Rock".
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject b = EngineHost.Prefab(name);
        b.AddComponent<Rigidbody2D>();
        return b;
    }

    static void Shoot(float damage)
    {
        // The bullet starts at x -3 and moves at 20 units per second, so it reaches x 0 after
        // about 0.15 s. That is well inside the 0.5 s runs that follow. With maxDistance 10 its
        // range ends before x 7.
        GameObject b = (GameObject)UnityEngine.Object.Instantiate(TestScene.BulletPrefab(), new Vector3(-3, 0.5f, 0), Quaternion.identity);
        // Put on the BulletPlayer layer so it counts as a player bullet.
        b.layer = LayerMask.NameToLayer("BulletPlayer");
        Bullet bullet = b.GetComponent<Bullet>();
        bullet.setInitialVelocity(new Vector2(20, 0));
        bullet.damage = damage; bullet.maxDistance = 10;
    }

    // A HUD bar two levels under its frame: the bars hide their grandparent.
    static T Hud<T>(out GameObject frame) where T : Component
    {
        frame = new GameObject("Frame");
        GameObject mid = new GameObject("Mid");
        mid.transform.SetParent(frame.transform);
        // The bar gets a RectTransform because tests cast its transform to RectTransform to read
        // sizeDelta. A plain Transform would make that cast throw.
        GameObject bar = new GameObject("Bar", typeof(RectTransform), typeof(Image));
        bar.transform.SetParent(mid.transform);
        return bar.AddComponent<T>();
    }

    /// <summary>
    /// Matches by name prefix, so every clone named like "Rock(Clone)" counts. The boss test
    /// expects 0 before any throw happens.
    /// </summary>
    static int Count(string prefix) => UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Count(r => r.name.StartsWith(prefix));

    [Fact]
    public void HoldingRightAndJumpMovesAndLiftsThePlayer_CameraFollows()
    {
        PFPlayerController player = Level();
        IngameButton right = new GameObject("Right").AddComponent<IngameButton>();
        IngameButton jump = new GameObject("Jump").AddComponent<IngameButton>();
        CameraFollow follow = TestScene.Camera();
        Game.ZoomAmount = 2;
        EngineHost.Step();
        // Both buttons stay pressed for the whole run. The test checks only the result: x passes
        // 0.5 and y rises more than 1 above the start at 0.5.
        right.OnPointerDown(new PointerEventData(null));
        jump.OnPointerDown(new PointerEventData(null));
        EngineHost.Run(0.25f);

        Assert.Same(player, Game.player);
        Assert.True(player.transform.position.x > 0.5f);
        Assert.True(player.transform.position.y > 1.5f);
        // The camera follows and zooms out by ZoomAmount.
        Assert.True(follow.transform.position.x > 0.1f);
        // The test expects ZoomAmount 2 to put the camera's orthographic size between 6 and 10.
        Assert.InRange(follow.GetComponent<Camera>().orthographicSize, 6f, 10f);
    }

    [Fact]
    public void Movement_SpeedCap_JumpOnlyFromGround_NoControlWhenStunnedStoppedOrInputOff()
    {
        PFPlayerController player = Level();
        PFCharacterMovement move = player.GetComponent<PFCharacterMovement>();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        EngineHost.Step();

        // Left is pressed during the 0.5 s stun. After 0.4 s the player must still be at x 0,
        // within 3 decimals.
        move.Stun(0.5f);
        PFInput.setButtonState("Left", true);
        EngineHost.Run(0.4f);
        Assert.Equal(0f, player.transform.position.x, 3);
        // Left is still held at 1.4 s in total. By then the player must face left (isLeft, y
        // rotation 180) and move at exactly -MaxSpeed, which shows the speed is capped.
        EngineHost.Run(1f);
        Assert.True(player.isLeft);
        Assert.Equal(180f, player.transform.eulerAngles.y, 3);
        Assert.Equal(-move.MaxSpeed, body.velocity.x, 3);

        // Lifted to y 5, the player is in the air. Holding Jump for 0.2 s must leave him falling
        // (negative y velocity), because a jump needs ground.
        player.transform.position = new Vector3(0, 5, 0);
        PFInput.setButtonState("Jump", true);
        EngineHost.Run(0.2f);
        Assert.True(body.velocity.y < 0);
        PFInput.setButtonState("Jump", false);

        // Checks two ways of stopping control: canMove false and PFInput.enabled false. Left is
        // still pressed from earlier in this test.
        foreach (Action stop in new Action[] { () => player.canMove = false, () => PFInput.enabled = false })
        {
            // Each pass turns both switches back on first. The 1.5 s run lets the player land and
            // walk again before the next stop is tested.
            player.canMove = PFInput.enabled = true;
            EngineHost.Run(1.5f);
            // Velocity is zeroed before the stop. Otherwise leftover momentum would move him, and
            // the unchanged-x assertion would fail for the wrong reason.
            body.velocity = Vector2.zero;
            stop();
            float x = player.transform.position.x;
            EngineHost.Run(0.3f);
            Assert.Equal(x, player.transform.position.x, 3);
        }
    }

    [Fact]
    public void Water_MarksFall_ShowsBreath_DrownsWhenOut_BreathReturns()
    {
        PFPlayerController player = Level();
        PFCharacterMovement move = player.GetComponent<PFCharacterMovement>();
        Hitpoints hp = player.GetComponent<Hitpoints>();
        // A breath of 0.5 s makes drowning happen quickly within the runs below.
        hp.breathInSeconds = 0.5f;
        GameObject frame;
        Hud<BreathBar>(out frame);
        GameObject water = Make("Water", 0, 1);
        water.tag = "Water";
        BoxCollider2D box = water.AddComponent<BoxCollider2D>();
        // The trigger is centred at (0, 1) with size 4 by 3, so it covers x -2..2 and y -0.5..2.5.
        // The player at (0, 0.5) starts inside it.
        box.size = new Vector2(4, 3); box.isTrigger = true;
        EngineHost.Step();
        // After the first frame the breath frame must be hidden, even though the player is already
        // in the water.
        Assert.False(frame.activeSelf);

        EngineHost.Run(0.3f);
        Assert.True(Stats.FellInWater);
        Assert.True(frame.activeSelf);
        Assert.Equal(PFCharacterMovement.PHYS_STATE.PHYS_Water, move.physicsState);
        // After 1.6 s in water with 0.5 s of breath, the hitpoints must be down to 1 from the
        // starting 3.
        EngineHost.Run(1.3f);
        Assert.Equal(1f, hp.hitpoints);

        // Deactivating the water stands in for leaving it. The bar stays up for at least 0.2 s and
        // is gone after 2 s more. Hitpoints stay at 1, so no damage is taken out of water.
        water.SetActive(false);
        EngineHost.Run(0.2f);
        Assert.True(frame.activeSelf);
        EngineHost.Run(2f);
        Assert.False(frame.activeSelf);
        Assert.Equal(1f, hp.hitpoints);
    }

    [Fact]
    public void Enemies_Patrol_FaceAndShootPlayerInView_NotThroughWalls_NotWhenDisabled()
    {
        // The player starts at x -40, far from the enemy at x 0, so the first 3 s test patrolling
        // alone.
        Level(-40);
        TestScene.Camera();
        GameObject enemy = TestScene.Enemy(new Vector2(0, 0.5f));
        enemy.AddComponent<PFCharacterMovement>();
        PFNpcController npc = enemy.AddComponent<PFNpcController>();
        npc.weaponAnchor = enemy.transform;
        GameObject gun = EngineHost.Prefab("Gun");
        gun.AddComponent<AudioSource>();
        WeaponBullet weapon = gun.AddComponent<WeaponBullet>();
        weapon.bulletToShoot = TestScene.BulletPrefab(); weapon.muzzle = gun.transform;
        // Chained assignment sets both bulletSpeed and maxDistance to 20.
        weapon.bulletSpeed = weapon.maxDistance = 20; weapon.npcDamage = 0.5f; weapon.cooldown = 0.3f;
        npc.primarySlot = weapon;
        Ai ai = enemy.AddComponent<Ai>();
        ai.patrolDistance = 1;

        EngineHost.Run(0.3f);
        Assert.True(enemy.transform.position.x > 0.2f);
        EngineHost.Run(2.7f);
        // With patrolDistance 1, the enemy must stay within ±1.6 of its start during 3 s of
        // patrol.
        Assert.InRange(enemy.transform.position.x, -1.6f, 1.6f);

        // Moved to x -5, on the enemy's left. Within 1 s the enemy must turn left, stop walking
        // and hit the player below his starting 3 hitpoints.
        Game.player.transform.position = new Vector3(-5, 0.5f, 0);
        EngineHost.Run(1f);
        Assert.True(npc.isLeft);
        Assert.Equal(0f, npc.updateHorizontalMovement());
        Assert.True(Game.playerHP.hitpoints < 3);

        // This wall spans x -2.75..-2.25 and y -0.5..2.5, so it stands between the enemy at 0 and
        // the player at -5. shouldShoot must then be false.
        TestScene.Ground(new Vector2(-2.5f, 1), new Vector2(0.5f, 3));
        EngineHost.Step();
        Assert.False(npc.shouldShoot());
        // With the Ai disabled, the controller must report no horizontal movement.
        ai.disabled = true;
        EngineHost.Step();
        Assert.Equal(0f, npc.updateHorizontalMovement());
    }

    [Fact]
    public void BulletsKill_DeathCounts_Blood_Unparent_TimeToLive()
    {
        Level(-20);
        GameObject enemy = TestScene.Enemy(new Vector2(0, 0.5f));
        Hitpoints hp = enemy.GetComponent<Hitpoints>();
        // With 1 hitpoint, the first 0.6 shot leaves 0.4 and the second one kills.
        hp.hitpoints = 1;
        GameObject blood = EngineHost.Prefab("Blood");
        blood.AddComponent<ParticleSystem>();
        enemy.AddComponent<BloodSplatter>().bloodEffect = blood;
        Transform smoke = new GameObject("Smoke").transform;
        smoke.SetParent(enemy.transform);
        smoke.gameObject.AddComponent<ParticleSystem>().Play();
        enemy.AddComponent<UnparentOnDeath>().objectsToUnparent = new[] { new UnparentOnDeath.ObjectToUnparent { objectToUnparent = smoke } };
        GameObject crate = new GameObject("Crate");
        crate.tag = "Crate";
        // The crate is tagged "Crate" and lives 0.8 s. The two 0.5 s runs add up to 1 s, so it
        // must be gone and counted by the end.
        crate.AddComponent<Death>().timeToLive = 0.8f;

        Shoot(0.6f);
        EngineHost.Run(0.5f);
        Assert.Equal(0.4f, hp.hitpoints, 3);
        // Captured after the first hit, because the enemy is destroyed by the second. The count of
        // 25 is checked on this same splatter later.
        ParticleSystem splatter = GameObject.Find("Blood(Clone)").GetComponent<ParticleSystem>();
        // The enemy is turned off and on between the two hits. The kill, blood and unparenting
        // checked below must still happen.
        enemy.SetActive(false);
        enemy.SetActive(true);

        Shoot(0.6f);
        EngineHost.Run(0.5f);
        // This uses Unity's overloaded ==, which treats a destroyed object as null.
        Assert.True(enemy == null);
        Assert.Equal(1, Stats.EnemiesKilled);
        Assert.True(crate == null);
        Assert.Equal(1, Stats.CratesDestroyed);
        Assert.Equal(25, splatter.particleCount);
        // The smoke child must be detached from the dead enemy and its particles stopped.
        Assert.Null(smoke.parent);
        Assert.False(smoke.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void Hitpoints_EventStats_ImmuneInvincible_HealCap_DeadTakeNoMore_PoisonEnds()
    {
        Hitpoints hp = Level().GetComponent<Hitpoints>();
        HitpointsEventArgs last = null;
        hp.HitEvent += (s, e) => last = e;
        GameObject source = new GameObject("Source");

        // The player starts at 3 hitpoints, so one damage leaves 2. The event reports that value
        // and the source, and Stats adds 1 to DamageTaken.
        hp.ApplyDamage(1, source);
        Assert.Equal(2f, last.currentHitpoints);
        Assert.Same(source, last.source);
        Assert.Equal(1f, Stats.DamageTaken);

        last = null;
        // nextHitImmune absorbs one hit and then clears itself. invincible blocks every hit.
        // Neither raises HitEvent, so last stays null and hitpoints stay at 2.
        hp.nextHitImmune = true;
        hp.ApplyDamage(1, source);
        Assert.False(hp.nextHitImmune);
        hp.invincible = true;
        hp.ApplyDamage(1, source);
        Assert.Equal(2f, hp.hitpoints);
        Assert.Null(last);

        // Healing 5 from 2 stops at the maximum of 3. Once hitpoints are set to 10, above that
        // maximum, healing 1 leaves them at 10.
        hp.ApplyHeal(5, null);
        Assert.Equal(3f, hp.hitpoints);
        hp.hitpoints = 10;
        hp.ApplyHeal(1, null);
        Assert.Equal(10f, hp.hitpoints);
        // Invincibility is turned off so the poison below can hurt.
        hp.invincible = false;

        // Enemy damage is no player damage; a second lethal hit in one frame counts one kill.
        Hitpoints enemy = TestScene.Enemy(Vector2.zero).GetComponent<Hitpoints>();
        // Each hit is far more than the enemy's hitpoints. DamageTaken stays at 1 from the
        // player's hit above.
        enemy.ApplyDamage(5, source);
        enemy.ApplyDamage(5, source);
        Assert.Equal(1f, Stats.DamageTaken);
        Assert.Equal(1, Stats.EnemiesKilled);

        // Poison ticks 5 times, then ends; a new poison replaces the old.
        hp.applyPoison(0.5f, 0.2f);
        EngineHost.Run(0.5f);
        // At 0.5 damage every 0.2 s, two ticks fall within 0.5 s: 10 - 2 × 0.5 = 9. After five
        // ticks the total is 7.5, and it stays there.
        Assert.Equal(9f, hp.hitpoints);
        EngineHost.Run(2f);
        Assert.Equal(7.5f, hp.hitpoints);
        // At 3 damage every 0.1 s, three ticks remove the 7.5 hitpoints within 0.4 s. The player
        // object is then destroyed.
        hp.applyPoison(3f, 0.1f);
        EngineHost.Run(0.4f);
        Assert.True(hp == null);
    }

    [Fact]
    public void Hazards_DamageTriggerAndFallingStoneHurt_FallPitDrops()
    {
        PFPlayerController player = Level();
        Hitpoints hp = player.GetComponent<Hitpoints>();
        // Starting at 10, the flame's 1 damage and the stone's 2 must leave 7.
        hp.hitpoints = 10;

        GameObject flame = Make("Flame", -3, 0.5f);
        flame.AddComponent<Rigidbody2D>().gravityScale = 0;
        flame.AddComponent<BoxCollider2D>().isTrigger = true;
        flame.AddComponent<SpriteRenderer>();
        DamageTrigger trigger = flame.AddComponent<DamageTrigger>();
        trigger.damage = 1; trigger.maxDistance = 10;
        // The trigger starts at x -3 and moves right at 20, so it passes through the player at x
        // 0.
        trigger.setInitialVelocity(new Vector2(20, 0));

        GameObject stone = Make("Stone", 0, 4);
        stone.AddComponent<Rigidbody2D>().isKinematic = true;
        stone.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        stone.AddComponent<DestroyOnCollide>();
        FallingSandstone falling = stone.AddComponent<FallingSandstone>();
        // The mask holds only the Player layer's bit, so only the player sets off the stone above
        // him.
        falling.damage = 2; falling.activationLayers = 1 << LayerMask.NameToLayer("Player");
        EngineHost.Run(1.5f);
        Assert.Equal(7f, hp.hitpoints);
        Assert.True(stone == null);

        // This block is centred at x 60, past the main ground that ends at x 50, and its top is at
        // y 0. Standing on it for 0.7 s must drop the player below y 0 and hide the pit's
        // MeshRenderer.
        GameObject pit = TestScene.Ground(new Vector2(60, -0.5f), new Vector2(2, 1));
        pit.AddComponent<MeshRenderer>();
        pit.AddComponent<FallPit>().boxCollider = pit.GetComponent<BoxCollider2D>();
        player.transform.position = new Vector3(60, 0.5f, 0);
        EngineHost.Run(0.7f);
        Assert.True(player.transform.position.y < 0);
        Assert.False(pit.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void MegagunManOnNearPlayer_ShowsBar_ShootsThenThrows()
    {
        PFPlayerController player = Level();
        player.GetComponent<Hitpoints>().hitpoints = 20;
        TestScene.Camera();
        GameObject frame;
        BossHPBar bar = Hud<BossHPBar>(out frame);
        bar.textName = new GameObject("Name").AddComponent<Text>();
        // On the player's left, flipped by its scale to face him.
        GameObject boss = Make("Megagun", -8, 0.5f);
        // The player at x 0 is 8 units away, which is within distanceToBeginAndEnd 12. So the
        // fight and the bar begin on the first frame.
        boss.transform.localScale = new Vector3(-1, 1, 1);
        boss.AddComponent<SpriteRenderer>();
        boss.AddComponent<AudioSource>();
        Hitpoints hp = boss.AddComponent<Hitpoints>();
        hp.hitpoints = 100;
        boss.AddComponent<Death>();
        BossMegagunMan man = boss.AddComponent<BossMegagunMan>();
        man.bossName = "Megagun"; man.showBossBar = true; man.distanceToBeginAndEnd = 12;
        man.muzzle = man.spawnPos = boss.transform; man.manAnimator = boss.AddComponent<Animator>();
        man.exclamationMark = EngineHost.Prefab("Mark"); man.objectToShoot = TestScene.BulletPrefab();
        man.objectToThrow = Prefab("Rock"); man.intervallPhaseShooting = 5; man.intervallPhaseThrowing = 3;
        // Both phase lengths are set to 1, and rocks are thrown every 0.5 s.
        man.timePhaseShoot = man.timePhaseThrow = 1; man.throwIntervall = 0.5f;
        man.throwingAnimationTime = 0.1f; man.minThrowStrength = man.maxThrowStrength = 1;

        EngineHost.Step();
        Assert.True(frame.activeSelf);
        Assert.Equal("Megagun", bar.textName.text);
        // By 4.5 s the player must have been shot with no rock thrown yet. By 7 s at least two
        // rocks must exist.
        EngineHost.Run(4.5f);
        Assert.True(Game.playerHP.hitpoints < 20);
        Assert.Equal(0, Count("Rock"));
        EngineHost.Run(2.5f);
        Assert.True(Count("Rock") >= 2);

        hp.ApplyDamage(50, null);
        EngineHost.Step();
        // Halving the boss's 100 hitpoints must leave the bar 50 wide.
        Assert.Equal(50f, ((RectTransform)bar.transform).sizeDelta.x, 2);
        // At x 20 the player is 28 units from the boss, beyond 12, so the bar frame must hide.
        player.transform.position = new Vector3(20, 0.5f, 0);
        EngineHost.Step();
        Assert.False(frame.activeSelf);
    }

    [Fact]
    public void Bosses_MegarocketmanPhasesByHitpoints_KnockbackThrowsPlayer()
    {
        Boot();
        // This ground runs from x 0 to 200 with its top at y 0, so it covers the later move to x
        // 130.
        TestScene.Ground(new Vector2(100, -0.5f), new Vector2(200, 1));
        PFPlayerController player = TestScene.Player(new Vector2(5, 0.5f));
        GameObject boss = new GameObject("Body");
        boss.transform.SetParent(new GameObject("Root").transform);
        // Root stays at the origin, so the body's world position is (10, 1).
        boss.transform.localPosition = new Vector3(10, 1, 0);
        Hitpoints hp = boss.AddComponent<Hitpoints>();
        hp.hitpoints = 1000;
        boss.AddComponent<Animator>();
        BossMegarocketman man = boss.AddComponent<BossMegarocketman>();
        man.rocketToShoot = Prefab("Rocket"); man.dropProjectile = Prefab("Bomb");
        man.rocketShootPosition = man.projectileDropPosition = boss.transform;
        man.reinforcedWall = new GameObject("Wall");
        EngineHost.Step();
        // Starts the first phase by hand. Within 1.5 s at least two rockets must exist.
        man.increasePhase();
        EngineHost.Run(1.5f);
        Assert.True(Count("Rocket") >= 2);

        // Losing 300 of 1000 must bring phase 2. The next 100 damage must be ignored, so hitpoints
        // stay at 700.
        hp.ApplyDamage(300, null);
        EngineHost.Run(1f);
        Assert.Equal(2, man.phase);
        hp.ApplyDamage(100, null);
        Assert.Equal(700f, hp.hitpoints);

        // Led past x 107 it climbs back and can be hurt again.
        player.transform.position = new Vector3(130, 0.5f, 0);
        EngineHost.Run(9f);
        Assert.Equal(3, man.phase);
        Assert.False(hp.invincible);
        // 400 damage leaves 300. The reinforced wall must then be destroyed and the boss
        // invincible again.
        hp.ApplyDamage(400, null);
        EngineHost.Run(1f);
        Assert.True(man.reinforcedWall == null);
        Assert.True(hp.invincible);

        // Its knockback zone stuns (Left does nothing) and throws the player.
        GameObject zone = Make("Knockback", 130, 0.5f);
        // SetParent keeps the world position by default, so the zone stays at x 130 around the
        // player.
        zone.transform.SetParent(boss.transform.parent);
        BoxCollider2D box = zone.AddComponent<BoxCollider2D>();
        box.isTrigger = true; box.size = new Vector2(3, 6);
        BossMegarocketmanKnockback knockback = zone.AddComponent<BossMegarocketmanKnockback>();
        knockback.knockbackParticles = zone.AddComponent<ParticleSystem>();
        PFInput.setButtonState("Left", true);
        EngineHost.Run(0.3f);
        Assert.True(knockback.knockbackParticles.isPlaying);
        // Left is held, yet the x velocity must be exactly +15. The throw overrides the input.
        Assert.Equal(15f, player.GetComponent<Rigidbody2D>().velocity.x, 3);
    }
}

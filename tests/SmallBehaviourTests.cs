/*
 * Exercises small scene behaviours against the engine host's clock: a button that fires receivers
 * on its targets, a timed crate spawner, loot pulled toward the player, heading and unparenting
 * components, UI swing and pulse effects, the canvas scaler and the Timer. Helpers build bare
 * objects at given positions: Body gives a gravity-free rigidbody with a box collider, and Button
 * a trigger with the animator, audio source and click clip ButtonScript uses. Tests advance time
 * with Step for one frame or Run for a span. A destroyed UnityEngine object compares as false,
 * which is why Assert.False is used on references.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The small behaviours, timers and triggers.</summary>
public class SmallBehaviourTests : GameTest
{
    /// <summary>
    /// Counts activate calls so a test can tell how often the button fired this receiver.
    /// </summary>
    class CountingReceiver : ButtonReceiver
    {
        public int count;
        public override void activate() => count++;
    }

    static T Make<T>(string name, Vector2 pos) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        return go.AddComponent<T>();
    }

    static Rigidbody2D Body(string name, string tag, Vector2 pos)
    {
        Rigidbody2D rb = Make<Rigidbody2D>(name, pos);
        rb.gameObject.tag = tag;
        // Zero gravity keeps a body where it was placed, so only the behaviour under test moves
        // it.
        rb.gravityScale = 0;
        rb.gameObject.AddComponent<BoxCollider2D>();
        return rb;
    }

    static ButtonScript Button(Vector2 pos, params GameObject[] targets)
    {
        BoxCollider2D box = Make<BoxCollider2D>("Button", pos);
        box.isTrigger = true;
        GameObject go = box.gameObject;
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        ButtonScript button = go.AddComponent<ButtonScript>();
        // The AudioSource records each play, so the click can be counted later.
        button.sound = AudioClip.Create("Click", 4410, 1, 44100, false);
        button.targets = targets;
        return button;
    }

    static EntitySpawner Spawner(int amount)
    {
        GameObject crate = EngineHost.Prefab("Crate");
        // Tagged so spawned copies can be counted with FindGameObjectsWithTag.
        crate.tag = "Crate";
        EntitySpawner spawner = Make<EntitySpawner>("Spawner", new Vector2(10, 5));
        // One crate per 0.5 s up to the amount: the test sees one by 0.6 s, three by about 1.6 s
        // and none added in the 2 s after that.
        spawner.objectToSpawn = crate; spawner.timeIntervall = 0.5f; spawner.amountToSpawn = amount;
        return spawner;
    }

    [Fact]
    public void SpawnerButtonAndMovingBitsDoTheirJobs()
    {
        Boot();
        TestScene.Ground(new Vector2(0, -1), new Vector2(60, 1));
        TestScene.Player(Vector2.zero);
        Spawner(3);

        // Receivers on the targets: the kill target is destroyed, the frozen body is released and
        // destroyed 1 s later, the counter counts, and the object with no receiver must be skipped
        // without error.
        GameObject killTarget = Make<Death>("Kill", new Vector2(-8, 3)).gameObject;
        killTarget.AddComponent<ReciverKill>();
        Rigidbody2D released = Body("Released", "Untagged", new Vector2(-12, 3));
        released.constraints = RigidbodyConstraints2D.FreezeAll;
        released.gameObject.AddComponent<ReceiverReleaseRigidbody>().destroyAfterSeconds = 1;
        CountingReceiver counter = Make<CountingReceiver>("Counter", new Vector2(-16, 3));
        // The button sits at the origin under the player, so it is pressed on the first physics
        // frames.
        ButtonScript button = Button(new Vector2(0, 0), killTarget, released.gameObject, counter.gameObject, new GameObject("NoReceiver"));

        // The mark is expected near y 0.3 after 0.6 s and to be gone a second later.
        GameObject mark = Make<ExclamationMark>("Mark", new Vector2(20, 0)).gameObject;
        mark.AddComponent<SpriteRenderer>();
        Rigidbody2D nearLoot = Body("NearLoot", "Untagged", new Vector2(3, 3));
        Rigidbody2D farLoot = Body("FarLoot", "Untagged", new Vector2(-30, 5));
        // Both pull within radius 5: the near loot starts about 4.24 from the player at the origin
        // and is drawn in, the far loot about 30 away must not move.
        foreach (Rigidbody2D loot in new[] { nearLoot, farLoot })
        {
            var pull = loot.gameObject.AddComponent<GravitateTowardsPlayer>();
            pull.gravitateRadius = 5; pull.gravitateForce = 10;
        }
        Rigidbody2D arrow = Body("Arrow", "Untagged", new Vector2(25, 10));
        arrow.gameObject.AddComponent<RoteteInMoveDirection>();
        // Moving straight up, so its right axis should turn to world up.
        arrow.velocity = new Vector2(0, 3);
        Transform holder = new GameObject("Holder").transform;
        holder.position = new Vector3(3, 3, 0);
        // A child at (4, 3); once unparented at start, moving the holder must leave it in place.
        UnparentOnStart loose = Make<UnparentOnStart>("Loose", new Vector2(4, 3));
        loose.transform.SetParent(holder);

        // 0.6 s covers the first spawn, the button press and every start-time behaviour.
        EngineHost.Run(0.6f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Crate"));
        Assert.Null(loose.transform.parent);
        holder.position = Vector3.zero;
        Assert.Equal(new Vector3(4, 3, 0), loose.transform.position);
        Assert.True((arrow.transform.right - Vector3.up).magnitude < 1e-3f);
        // At zero velocity there is no direction to face, so the arrow must keep its last heading.
        arrow.velocity = Vector2.zero;
        EngineHost.Step();
        Assert.True((arrow.transform.right - Vector3.up).magnitude < 1e-3f, "keeps its heading at rest");
        Assert.InRange(mark.transform.position.y, 0.28f, 0.32f);
        Assert.True(Vector2.Distance(nearLoot.position, new Vector2(0, 1)) < 2.6f);
        Assert.Equal(new Vector2(-30, 5), farLoot.position);
        Assert.False(killTarget);
        Assert.True(button.GetComponent<Animator>().GetBool("buttonWasPressed"));
        Assert.Equal(RigidbodyConstraints2D.None, released.constraints);
        Assert.Equal(1, counter.count);

        // Leaving and touching again does not fire the receivers a second time.
        BoxCollider2D box = button.GetComponent<BoxCollider2D>();
        // One frame with the collider off ends the contact, so the next frame is a fresh touch.
        box.enabled = false;
        EngineHost.Step();
        box.enabled = true;
        EngineHost.Run(1f);
        Assert.Equal(1, counter.count);
        // One click sound in total, matching the single activation.
        Assert.Single(button.GetComponent<AudioSource>().played);
        Assert.False(released);
        Assert.False(mark);
        // About 1.6 s have now passed: all three crates exist, and the next 2 s add none since the
        // amount is used up.
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Crate").Length);
        EngineHost.Run(2f);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Crate").Length);
    }

    [Fact]
    public void NothingToSpawnAndANonPlayerOnTheButtonDoNothing()
    {
        // No Boot here; an amount of 0 spawns nothing, and a body tagged Enemy on the button must
        // not press it.
        Spawner(0);
        CountingReceiver counter = Make<CountingReceiver>("Counter", new Vector2(-6, 3));
        Button(Vector2.zero, counter.gameObject);
        Body("Enemy", "Enemy", Vector2.zero);
        EngineHost.Run(2f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Crate"));
        Assert.Equal(0, counter.count);
    }

    [Fact]
    public void ImageEffectsSwingPulseAndResetOnDisable()
    {
        ImageRotate rotate = Make<ImageRotate>("Rotate", Vector2.zero);
        // Swings between 0 and the end angle of 30 at 60 degrees per second.
        rotate.rotationEnd = 30; rotate.rotationSpeed = 60;
        ImageZoomInOut zoom = Make<ImageZoomInOut>("Zoom", Vector2.zero);
        zoom.minSize = 1; zoom.maxSize = 1.2f; zoom.speed = 2;
        GameObject pulse = new GameObject("Pulse", typeof(RectTransform));
        pulse.AddComponent<UIGrowAndShrink>();

        // Lows are only recorded after the peak was passed, so the starting scale of 1 and
        // starting angle of 0 do not count as the swing's extremes.
        float top = 0, low = 0, angleTop = 0, angleLow = 30;
        for (int i = 0; i < 300; i++)
        {
            EngineHost.Step();
            float size = pulse.transform.localScale.x;
            top = Mathf.Max(top, size);
            if (top > 1.2f) low = low == 0 ? size : Mathf.Min(low, size);
            float angle = rotate.transform.localEulerAngles.z;
            angleTop = Mathf.Max(angleTop, angle);
            if (angleTop > 29.9f) angleLow = Mathf.Min(angleLow, angle);
            // The zoom follows a cosine of time: at Time.time 0 the scale is the max 1.2, and it
            // reaches the min 1 when cos(2t) is -1, at t about 1.57 s.
            Assert.Equal(1 + (Mathf.Cos(Time.time * 2) + 1) / 2 * (1.2f - 1), zoom.transform.localScale.x, 4);
        }
        Assert.InRange(top, 1.2f, 1.25f);
        Assert.InRange(low, 0.65f, 0.7f);
        Assert.Equal(30, angleTop, 3);
        Assert.Equal(0, angleLow, 3);

        // Disabling must put the scale back to one at once, without another step.
        zoom.enabled = false;
        Assert.Equal(Vector3.one, zoom.transform.localScale);
    }

#pragma warning disable 612
    /// <summary>
    /// Warning 612 is silenced because something used here is marked Obsolete. Diagonals run from
    /// 500 pixels (300 by 400) to 1500 (900 by 1200); the expected pixels per unit fall as the
    /// diagonal grows, with 500 by 1200 at 1300 between.
    /// </summary>
    [Theory]
    [InlineData(300, 400, 35)]
    [InlineData(480, 640, 27)]
    [InlineData(600, 800, 22)]
    [InlineData(500, 1200, 18)]
    [InlineData(900, 1200, 13)]
    public void DeviceSizeScalerPicksPixelsPerUnitByScreenDiagonal(int width, int height, float pixelsPerUnit)
    {
        GameObject canvas = new GameObject("Canvas");
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<DeviceSizeScaler>();
        // A step before SetScreen starts the scaler on the default screen; the step after makes it
        // react to the new size.
        EngineHost.Step();
        EngineHost.SetScreen(width, height, 100);
        EngineHost.Step();
        Assert.Equal(pixelsPerUnit, scaler.referencePixelsPerUnit);
    }
#pragma warning restore 612

    [Fact]
    public void TimerCountsOnlyWhileStarted()
    {
        // The Timer converts to bool once it has run its 1 s; before start, 2 s pass without it
        // counting.
        Timer timer = new Timer(1f);
        EngineHost.Run(2f);
        Assert.False(timer);
        timer.start();
        EngineHost.Run(0.9f);
        Assert.False(timer);
        EngineHost.Run(0.2f);
        Assert.True(timer);
        timer.reset();
        Assert.False(timer);
        timer.stop();
        EngineHost.Run(1.5f);
        Assert.False(timer);
        timer.reset();
        Assert.False(timer);
        Assert.InRange(timer.getValue(), 1.45f, 1.55f);
    }
}

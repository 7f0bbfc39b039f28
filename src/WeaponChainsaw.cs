/*
 * Melee weapon whose use starts a beastmode: the damage area ticks faster, heat climbs while the
 * trigger is held, and an enemy touching the blade is pinned to a container and disabled until
 * beastmode ends. Update reads the shared flags beastmodeRunning, overheat, cooling and
 * overheatInvoked to start cooling or to schedule the overheat reset. A looping coroutine swaps
 * sprites during beastmode. Reaching maxHeat sets overheat, which blocks Use until Overheat clears
 * the heat 1.5 seconds later.
 */
using System.Collections;
using UnityEngine;

public class WeaponChainsaw : Weapon
{
    public DamageArea damageArea;

    //sounds
    public AudioClip idleSound;

    public AudioClip beastmodeSound;
    public AudioClip overheatSound;
    public AudioClip cooledDownSound;

    public float beastmodeSpeedMultiplier = 2;

    //second audiosource, for oneshot overheat sound
    public AudioSource oneshotAudioSource;

    //heat adds up while used. You get overheated and cant use the weapon for a while.
    public int heat = 0;
    public int maxHeat = 100;
    public float heatIncreaseTime;
    public float heatDecreaseTime;
    private bool overheat = false;
    private bool cooling;
    private bool overheatInvoked;

    private bool beastmodeRunning = false;

    //chainsaw moves when in beastmode
    private SpriteRenderer sprRend;

    public Sprite sprite1;
    public Sprite sprite2;

    //chainsaw, with every beastmode a locked enemy gets pounced
    private GameObject enemyOn;
    public GameObject enemyContainer;
    private PolygonCollider2D enemyCollider1;
    private BoxCollider2D enemyCollider2;

    public override bool hasAmmo()
    {
        return true;
    }

    public void Start()
    {
        sprRend = GetComponent<SpriteRenderer>();
        // The damage area gets its damage value only here, at Start.
        damageArea.damage = GetDamage();
        StartCoroutine(animation());
        // Level 1 gives 100 and level 3 gives 160.
        maxHeat = 100 + (level - 1) * 30;
    }

    public override void Use(PFCharacterMovement controller)
    {
        // uses beastmode
        if (!beastmodeRunning && heat < maxHeat && !overheat)
        {
            // The flag is set before the coroutine starts, so further Use calls can't start a
            // second Beastmode.
            beastmodeRunning = true;
            StartCoroutine("Beastmode");
        }
    }

    public override void Update()
    {
        base.Update();

        // color lock for fun
        sprRend.color = new Color(1, (255 - heat * 2) / 255f, (255 - heat * 2) / 255f);


        // decrease heat
        if (!beastmodeRunning && heat > 0 && !overheat && !cooling)
        {
            // cooling stops Update from starting another Cooldown every frame; Cooldown clears it
            // when it exits.
            StartCoroutine("Cooldown");
            cooling = true;
        }
        else if (overheat && !overheatInvoked)
        {
            // overheatInvoked stops Update from scheduling Overheat again on every frame of the
            // 1.5 second wait.
            overheatInvoked = true;
            Invoke("Overheat", 1.5f);
        }
    }

    //chainsaw animation
    private IEnumerator animation()
    {
        while (true)
        {
            // Sprites alternate every 0.05 seconds while beastmode runs, with a screen shake each
            // cycle; otherwise the loop polls every 0.1 seconds.
            while (beastmodeRunning)
            {
                shakeScreen();
                yield return new WaitForSeconds(.05f);
                sprRend.sprite = sprite1;
                yield return new WaitForSeconds(.05f);
                sprRend.sprite = sprite2;
            }

            yield return new WaitForSeconds(.1f);
        }
    }

    private void Overheat()
    {
        overheat = false;
        overheatInvoked = false;
        // Clearing heat and both flags re-enables Use and lets a later overheat be scheduled
        // again.
        heat = 0;
        audioSource.PlayOneShot(cooledDownSound);
    }

    private IEnumerator Cooldown()
    {
        while (heat > 0 && !beastmodeRunning && !overheat)
        {
            // Each step removes 7 + 3 × level heat, for example 13 at level 2, clamped at zero.
            // The loop stops early if beastmode or overheat starts.
            heat -= 7 + level * 3;
            if (heat < 0) heat = 0;
            yield return new WaitForSeconds(heatDecreaseTime);
        }

        cooling = false;
    }

    private IEnumerator Beastmode()
    {
        // Dividing the interval by the multiplier makes damage ticks more frequent; the multiply
        // after the loop restores it, so the two steps must stay paired.
        damageArea.intervall /= beastmodeSpeedMultiplier;

        //plays beastmode sound
        audioSource.clip = beastmodeSound;
        audioSource.Play();


        // isFiring is refreshed from the holder each frame in LateUpdate, so releasing the trigger
        // ends the loop.
        while (isFiring && heat < maxHeat)
        {
            // Heat rises by 1, so it hits maxHeat exactly. The wait is heatIncreaseTime / (heat ×
            // (1 − 0.075 × level)); at level 2 and heat 10 that is heatIncreaseTime / 8.5, and it
            // shrinks as heat rises.
            heat++;
            if (heat == maxHeat)
            {
                //audiomanagment
                audioSource.Stop();
                oneshotAudioSource.PlayOneShot(overheatSound, .8f);
                overheat = true;
            }

            //increase heat, heat increase takes longer every heat, just based on gut feeling as a mechanic, not physics lmao
            yield return new WaitForSeconds(heatIncreaseTime / (heat * (1 - level * 0.075f)));
        }

        //audio managment
        audioSource.clip = idleSound;
        audioSource.Play();

        damageArea.intervall *= beastmodeSpeedMultiplier;
        beastmodeRunning = false;

        //release enmy
        if (enemyOn)
        {
            // Release undoes each step of ManageColision: physics, both AI types, colliders,
            // movement and parenting.
            enemyOn.GetComponent<Rigidbody2D>().isKinematic = false;

            Ai enemyAi = enemyOn.GetComponent<Ai>();
            if (enemyAi) enemyAi.disabled = false;

            AIStanding enemyStandingAi = enemyOn.GetComponent<AIStanding>();
            if (enemyStandingAi) enemyStandingAi.disabled = false;

            if (enemyCollider1) enemyCollider1.enabled = true;
            if (enemyCollider2) enemyCollider2.enabled = true;

            PFNpcController controller = enemyOn.GetComponent<PFNpcController>();
            if (controller) controller.canMove = true;


            enemyOn.transform.parent = null;

            enemyOn = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        ManageColision(other);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // The stay event also catches an enemy that was already overlapping when beastmode
        // started.
        ManageColision(other);
    }

    //lock enemy on
    public void ManageColision(Collider2D other)
    {
        // Only one enemy is held at a time, and enemies without a Rigidbody2D are ignored.
        if (beastmodeRunning && other.tag == "Enemy" && !enemyOn)
        {
            enemyOn = other.gameObject;
            if (enemyOn.GetComponent<Rigidbody2D>() == null)
            {
                enemyOn = null;
                return;
            }

            // Parenting to the container lets LateUpdate place the enemy in the container's local
            // space.
            enemyOn.transform.parent = enemyContainer.transform;

            enemyOn.GetComponent<Rigidbody2D>().isKinematic = true;

            PFNpcController controller = enemyOn.GetComponent<PFNpcController>();
            Ai enemyAi = enemyOn.GetComponent<Ai>();
            if (enemyAi) enemyAi.disabled = true;
            AIStanding enemyStandingAi = enemyOn.GetComponent<AIStanding>();
            if (enemyStandingAi) enemyStandingAi.disabled = true;
            if (controller) controller.canMove = false;

            // The collider references are kept so the end of Beastmode can re-enable them.
            enemyCollider1 = other.GetComponent<PolygonCollider2D>();
            if (enemyCollider1) enemyCollider1.enabled = false;
            enemyCollider2 = other.GetComponent<BoxCollider2D>();
            if (enemyCollider2) enemyCollider2.enabled = false;


            if (enemyCollider2) enemyCollider2.enabled = false;
        }
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        if (enemyOn)
        {
            //update enmy, so it will allways look at the player
            enemyOn.transform.rotation =
                Quaternion.Euler(0, holder.transform.rotation.eulerAngles.y, 0);
            // The enemy is pinned 0.3 below the container origin every frame, which overrides its
            // own movement.
            enemyOn.transform.localPosition = new Vector3(0, -.3f, 0);
        }
    }
}

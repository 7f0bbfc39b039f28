/*
 * Runs a staged boss fight that starts only when increasePhase moves phase from 0 to 1. Each stage
 * then chains directly into the next: rocket fire while hitpoints stay above 750, then an
 * invincible flight that follows the player and drops bombs until x passes 107, then a grounded
 * wait until hitpoints reach 350, then a second flight until x > 230 and y < 40, which finally
 * resets the boss to 600 hitpoints. Movement is applied to the parent transform. The animator gets
 * a NextPhase trigger at each transition. Update only shows or hides the boss bar by distance.
 */
using System.Collections;
using UnityEngine;
using System;

public class BossMegarocketman : MonoBehaviour
{
    public GameObject dropProjectile;
	public Transform projectileDropPosition;
    public GameObject rocketToShoot;
    public Transform rocketShootPosition;
	public GameObject reinforcedWall;
    
	public int phase = 0;
    
    private Transform player;
    private bool currentlyOn;

    private Death deathScript;
	private BossHPBar bossHPBar;
    private Hitpoints hp;
    private Animator anim;
    private Rigidbody2D rb2d;
    private Transform parent;

    // Use this for initialization
    void Start()
    {
        player = PFGameHandler.instance.player.transform;
	    bossHPBar = PFGameHandler.instance.bossHPBar;
        hp = GetComponent<Hitpoints>();
        anim = GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        parent = transform.parent;
    }

    public void increasePhase()
    {
        phase++;

        switch (phase) 
        {
            case 1:
                // Only the value 1 starts a coroutine here. Later increments just advance the
                // counter.
                StartCoroutine(phase1());
                break;
        }
    }

    private IEnumerator phase1() 
    {
        int rocketsShot = 0;

        // Hitpoints are checked every 0.7 s. A rocket is fired only when the player is within 15
        // units.
        while (hp.hitpoints > 750) 
        {
            float distPlayer = Vector3.Distance(transform.position, player.position);
            if (distPlayer < 15)
            {
                // Strength cycles through -1, -3, -5, -7, -9, -11 as rocketsShot wraps from 0 to
                // 5.
                shootRocket(-rocketsShot*2-1);
                rocketsShot = (rocketsShot+1)%6;
            }
            yield return new WaitForSeconds(0.7f);
        }

        // This moves phase to 2, which starts nothing, so phase2 is started explicitly.
        increasePhase();

        StartCoroutine(phase2());
    }

    private IEnumerator phase2() 
    {
        // Stays invincible through the rise and the flying chase, until the exit climb ends.
        hp.invincible = true;
        while (parent.position.y < 12) 
        {
            // Climbs at 4 units per second until the parent reaches y 12.
            parent.Translate(new Vector3(0, 4) * Time.deltaTime);
            yield return null;
        }

        anim.SetTrigger("NextPhase");
        // Moves the parent to the child's world position. The child keeps its local offset
        // relative to the parent.
        parent.position = transform.position;
        yield return null;

        float timePassed = 0;

        while (true) 
        {
            timePassed += Time.deltaTime;
            if (timePassed > 1) 
            {
                dropBomb();
                timePassed = 0;
            }

            Vector2 goalPos = new Vector2(player.position.x, player.position.y + 5);
            // Each axis closes a fraction 2·deltaTime of the gap per frame. At 60 fps that is
            // about 3%, easing toward a point 5 units above the player.
            parent.position = new Vector2(Mathf.Lerp(parent.position.x, goalPos.x, 2*Time.deltaTime), Mathf.Lerp(parent.position.y, goalPos.y, 2*Time.deltaTime));

            // The x scale is set to minus the sign of the player's offset. A player to the right,
            // with positive dx, gives scale -1.
            parent.transform.localScale = new Vector2(-Mathf.Sign(player.position.x - parent.position.x), 1);

            // Passing x 107 ends the chase and moves phase to 3.
            if (parent.position.x > 107) 
            {
                increasePhase();
                break;
            }
                
            yield return null;
        }

        while (parent.position.y < 17) 
        {
            parent.Translate(new Vector3(0, 4) * Time.deltaTime);
            yield return null;
        }
        hp.invincible = false;
        anim.SetTrigger("NextPhase");
        transform.parent.position = Vector3.zero;
        parent.localScale = Vector3.one;

        StartCoroutine(phase3());
    }

    private IEnumerator phase3()
    {
        // Polls every 0.5 s until hitpoints drop to 350 or below.
        while (hp.hitpoints > 350) 
        {
            yield return new WaitForSeconds(0.5f);
        }

		Destroy(reinforcedWall);

        hp.invincible = true;
        while (parent.position.y < 19) 
        {
            parent.Translate(new Vector3(0, 4) * Time.deltaTime);
            yield return null;
        }

        anim.SetTrigger("NextPhase");
        parent.localScale = Vector3.one;
        parent.position = transform.position;
        yield return null;

        float timePassed = 0;

        while (true) 
        {
            timePassed += Time.deltaTime;
            if (timePassed > 1) 
            {
                dropBomb();
                timePassed = 0;
            }

            Vector2 goalPos = new Vector2(player.position.x, player.position.y + 6);
            // This chase tracks faster than phase 2: factor 2.25 horizontally, 4 vertically, 6
            // units above the player.
            parent.position = new Vector2(Mathf.Lerp(parent.position.x, goalPos.x, 2.25f*Time.deltaTime), Mathf.Lerp(parent.position.y, goalPos.y, 4f*Time.deltaTime));

            parent.transform.localScale = new Vector2(-Mathf.Sign(player.position.x - parent.position.x), 1);
			
            if (parent.position.x > 230)  
            {
				// Both conditions must hold, otherwise the chase continues.
				if(parent.position.y < 40){
                increasePhase();
                hp.invincible = false;
                // The boss is vulnerable for these 4 s before its position and scale are reset.
                yield return new WaitForSeconds(4f);
                parent.position = Vector3.zero;
                parent.localScale = Vector3.one;
                // Hitpoints are written directly to 600.
                hp.hitpoints = 600;
                anim.SetTrigger("NextPhase");
                break;
				}
            }
                
            yield return null;
        }
    }

	private void dropBomb()
    {
        GameObject obj = Instantiate(dropProjectile, projectileDropPosition.position, Quaternion.identity);
        // Spins each bomb with a torque of 200.
        obj.GetComponent<Rigidbody2D>().AddTorque(200);
    }

    private void startDropBombSequence() 
    {
        StartCoroutine(dropBombSeq());
    }

    private IEnumerator dropBombSeq() 
    {
        float randTime = UnityEngine.Random.Range(0, 0.05f);

        for (int a = 0; a < 9; a++) 
        {
            GameObject obj = Instantiate(dropProjectile, projectileDropPosition.position, Quaternion.identity);
            obj.GetComponent<Rigidbody2D>().AddTorque(200);
            obj.GetComponent<Rigidbody2D>().AddForce(-transform.up * 200);
            yield return new WaitForSeconds(0.2f + randTime);
        }
    }

    private void shootRocket(int strength) 
    {
        GameObject obj = Instantiate(rocketToShoot, rocketShootPosition.position, Quaternion.identity);
        // strength is always negative here, so rockets fly left. Strength -1 gives (-1.1, 1.7),
        // and -11 gives (-12.1, |-14.3+3| = 11.3).
        obj.GetComponent<Rigidbody2D>().velocity = new Vector2(strength * 1.1f, Mathf.Abs(strength * 1.3f + 3));
    }

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            return;
        }

        float dist = Vector3.Distance(player.position, transform.position);

        // Within 25 units the boss bar is shown, tracking this object's Hitpoints. Beyond 25 it is
        // hidden. No attack is started here.
        if (dist < 25 && !currentlyOn)
        {
			if (bossHPBar)
			{
				PFGameHandler.instance.enableBossBar();
				bossHPBar.setHitpointsToTrack(GetComponent<Hitpoints>());
				bossHPBar.setBossName("Megarocketman");
			}

			currentlyOn = true;
        }
        else if (dist >= 25 && currentlyOn)
        {
			if (bossHPBar)
			{
				bossHPBar.disableBar();
			}
            currentlyOn = false;
        }
    }
}

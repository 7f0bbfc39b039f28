/*
 * Runs a two-attack boss that wakes when the player comes within distanceToBeginAndEnd.
 * phaseHandling counts down two timers every frame and starts phaseShoot or phaseThrow when one
 * runs out, pushing the other timer back if the two attacks would overlap. Both attacks run as
 * coroutines on this component, so the StopAllCoroutines call made when the player leaves range
 * ends the loop and any running attack. Leaving range also hides the boss bar, sets the animator
 * phase to 0 and stops the audio. The bar also hides on death.
 */
using System;
using UnityEngine;
using System.Collections;

public class BossMegagunMan : MonoBehaviour {

	public Transform muzzle;

	[Header("General")]
	public string bossName;
	public bool showBossBar = false;
	public float intervallPhaseShooting;
	public float intervallPhaseThrowing;
	public GameObject exclamationMark;
	public float distanceToBeginAndEnd;
	public GameObject objectToShoot;
	public Sprite spriteShooter1;
	public Sprite spriteShooter2;

	private SpriteRenderer sprRend;
	private Transform player;
	private bool currentlyOn;

	private Death deathScript;
	private BossHPBar bossHPBar;

	[Header("Phase Shooting")]
	public float timePhaseShoot = 3;
	public float shootIntervall = 0.1f;
	public float sprayValue = 0.1f;
	public float bulletDamage = 0.2f;
	public float timeTillDestroy = 0.5f;

	[Header("Phase Throwing")]
	public float timePhaseThrow;
	public float minThrowStrength;
	public float maxThrowStrength;
	public float throwIntervall;
	public GameObject objectToThrow;
	public Transform spawnPos;

	[Header("ManSprite")]
	public Animator manAnimator;
	public float throwingAnimationTime;

	// Use this for initialization
	void Start () {
		sprRend = GetComponent<SpriteRenderer>();
		player = PFGameHandler.instance.player.transform;

		// bossHPBar stays null unless showBossBar is set, so every later bar call is skipped for
		// bosses without a bar.
		if (showBossBar)
			bossHPBar = PFGameHandler.instance.bossHPBar;
	}

	void OnEnable()
	{
		deathScript = GetComponent<Death>();
		deathScript.DeathEvent += DeathScript_DeathEvent;
	}

	void OnDisable()
	{
		deathScript.DeathEvent -= DeathScript_DeathEvent;
	}

	void DeathScript_DeathEvent(object sender, DeathEventArgs e)
	{
		if (bossHPBar)
		{
			bossHPBar.disableBar();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (player == null)
		{
			return;
		}

		float dist = Vector3.Distance(player.position, transform.position);

		if (dist < distanceToBeginAndEnd && !currentlyOn)
		{
			if (bossHPBar)
			{
				PFGameHandler.instance.enableBossBar();
				bossHPBar.setHitpointsToTrack(GetComponent<Hitpoints>());
				bossHPBar.setBossName(bossName);
			}
			
			currentlyOn = true;
			// Clears any earlier loop so that re-entering range never runs two phase loops at
			// once.
			StopAllCoroutines();
			StartCoroutine(phaseHandling());
		}
		else if (dist >= distanceToBeginAndEnd && currentlyOn)
		{
			if (bossHPBar)
			{
				bossHPBar.disableBar();
			}
			currentlyOn = false;
			StopAllCoroutines();
			manAnimator.SetInteger("phase", 0);
			GetComponent<AudioSource>().Stop();
		}
	}

	IEnumerator phaseHandling()
	{
		// The first shooting phase begins 2 seconds after waking. The first throw waits a full
		// intervallPhaseThrowing.
		float shootingPhaseTime = 2f;
		float throwingPhaseTime = intervallPhaseThrowing;


		while (true)
		{
			shootingPhaseTime -= Time.deltaTime;
			throwingPhaseTime -= Time.deltaTime;

			if (shootingPhaseTime < 0)
			{
				// If the throw would fire within the 1.6 s warning, the shoot duration and 0.5 s,
				// it is delayed by one more interval.
				if (throwingPhaseTime < timePhaseShoot + 1.6f + 0.5f)
				{
					throwingPhaseTime += intervallPhaseThrowing;
				}

				StartCoroutine(phaseShoot());
				shootingPhaseTime = intervallPhaseShooting;
			}

			if (throwingPhaseTime < 0)
			{
				// If the next shooting phase would start within the throw duration plus 0.5 s, it
				// is pushed back by one interval. For example, with timePhaseThrow 3 and
				// shootingPhaseTime 2, 2 < 3.5, so it becomes 2 + intervallPhaseShooting.
				if (shootingPhaseTime < timePhaseThrow + 0.5f)
				{
					shootingPhaseTime += intervallPhaseShooting;
				}
				StartCoroutine(phaseThrow());
				throwingPhaseTime = intervallPhaseThrowing;
			}

			yield return null;
		}
	}

	/// <summary>
	/// The warning takes 1.6 s in total: three red flashes of six 0.1 s waits, then 1 s. After that
	/// the boss fires for timePhaseShoot seconds.
	/// </summary>
	IEnumerator phaseShoot(){
		spawnExclamationMark();
		float time = timePhaseShoot;
		float shootTime = shootIntervall;
		bool spr1 = false;

		sprRend.color = Color.red;
		yield return new WaitForSeconds(0.1f);
		sprRend.color = Color.white;

		yield return new WaitForSeconds(0.1f);
		sprRend.color = Color.red;

		yield return new WaitForSeconds(0.1f);
		sprRend.color = Color.white;

		yield return new WaitForSeconds(0.1f);
		sprRend.color = Color.red;
		
		yield return new WaitForSeconds(0.1f);
		sprRend.color = Color.white;

		yield return new WaitForSeconds(1f);

		manAnimator.SetInteger("phase", 1);

		GetComponent<AudioSource>().Play();

		while(time > 0){
			time -= Time.deltaTime;
			shootTime -= Time.deltaTime;

			// The timer is reset rather than carried over, so at most one shot is fired per frame.
			// With timePhaseShoot 3 and shootIntervall 0.1 this gives about 30 shots, or fewer at
			// low frame rates.
			if(shootTime <= 0){
				spr1 = !spr1;
				Shoot();
				shootTime = shootIntervall;
				sprRend.sprite = spr1 ? spriteShooter1 : spriteShooter2;
			}

			yield return null;
		}

		GetComponent<AudioSource>().Stop();
		manAnimator.SetInteger("phase", 0);
	}

	IEnumerator phaseThrow(){
		spawnExclamationMark();
		float time = timePhaseThrow;
		// Starting at 0 makes the first throw happen on the first frame.
		float throwTime = 0;

		while(time > 0){
			time -= Time.deltaTime;
			throwTime -= Time.deltaTime;

			// Phase is reset to 0 every frame, so the value 2 is set only on the frames when a
			// throw starts.
			manAnimator.SetInteger("phase", 0);

			if(throwTime <= 0){
				manAnimator.SetInteger("phase", 2);
				// The projectile is spawned throwingAnimationTime seconds later through Invoke,
				// outside this coroutine.
				Invoke("Throw", throwingAnimationTime);
				throwTime = throwIntervall;
			}

			yield return null;
		}
		
		manAnimator.SetInteger("phase", 0);
	}

	void Throw(){
		float strength = UnityEngine.Random.Range(minThrowStrength, maxThrowStrength);
		// Scaling by localScale.x mirrors the throw with the facing. Strength 5 at scale -1 gives
		// velocity (-5, 10), and Abs keeps the vertical part upward.
		strength *= transform.localScale.x;
		GameObject obj = Instantiate(objectToThrow, spawnPos.position, Quaternion.identity);
		Rigidbody2D rigi = obj.GetComponent<Rigidbody2D>();
		rigi.velocity = new Vector2(strength * 1, Mathf.Abs(strength * 2));
		rigi.AddTorque(3);
	}

	void spawnExclamationMark(){
		// The mark sits 2.5 units up and half a unit sideways, opposite to the x scale.
		Instantiate(exclamationMark, transform.position + new Vector3(-0.5f * transform.localScale.x, 2.5f, 0), Quaternion.identity);
	}

	void Shoot()
	{
		GameObject projectile = Instantiate(objectToShoot, muzzle.position, muzzle.rotation);

		// Puts the bullet on the enemy bullet layer.
		projectile.gameObject.layer = LayerMask.NameToLayer("BulletEnemy");
		float factor = UnityEngine.Random.Range(-sprayValue, sprayValue);
		// The base direction (-1, factor) is turned into world space with the scale, so the bullet
		// follows facing and rotation, and is normalised to speed 20. factor stays within plus or
		// minus sprayValue.
		projectile.GetComponent<Rigidbody2D>().velocity = (Vector2)transform.TransformVector(new Vector3(-1, factor)).normalized*20;
		projectile.GetComponent<Bullet>().damage = bulletDamage;
		projectile.GetComponent<Bullet>().maxDistance = 15;

		PFGameHandler.instance.cameraFollow.shakeCamera(0.1f, 0.1f);
			
		// The bullet is removed after timeTillDestroy seconds whether or not it hits anything.
		Destroy(projectile, timeTillDestroy);
	}
}

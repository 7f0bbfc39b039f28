/*
 * Ends an object's life in three ways: a hit that leaves its Hitpoints at zero or below, a call to
 * Kill, or a timed call after timeToLive seconds. The death routine disables the collider and
 * sprite, makes the body kinematic, and plays the death sound from a separate object. It then
 * raises DeathEvent with the killer, increments the statistics counter for the object's tag, and
 * destroys the object. The hit subscription follows enable and disable.
 */
using System;
using UnityEngine;

public class Death : MonoBehaviour 
{
	
	public event EventHandler<DeathEventArgs> DeathEvent;

	protected virtual void OnDeathEvent(GameObject killer)
	{
		// Drops any pending timed death so it cannot run again before the object is gone.
		CancelInvoke("OnDeathEvent");

		if(coll){
			coll.enabled = false;
		}
		if(sprite){
			sprite.enabled = false;
		}
		if(rb2d){
			rb2d.isKinematic = true;
		}

		if(deathSound){
			// The sound plays from a new object because this one is destroyed at the end of the
			// routine. The holder is removed after the clip's length.
			GameObject soundHolder = new GameObject();
			soundHolder.transform.position = transform.position;
			AudioSource source = soundHolder.AddComponent<AudioSource>();
			source.spatialBlend = 0.7f;
			source.PlayOneShot(deathSound);

			Destroy(soundHolder, deathSound.length);
		}

		if(DeathEvent != null)
		{
			// Listeners run before the statistics update and the Destroy call.
			DeathEvent(this, new DeathEventArgs(killer));
		}
		// At most one counter is incremented. A tag outside this list counts nothing.
		if(gameObject.tag == "Enemy")
		{
			PFGameHandler.instance.statistikObject.EnemiesKilled++;
		}
		else if(gameObject.tag == "OilBarrel")
		{
			PFGameHandler.instance.statistikObject.OilBarrelsDestroyed++;
		}
		else if(gameObject.tag == "Generator")
		{
			PFGameHandler.instance.statistikObject.GeneratorsDestroyed++;
		}
		else if(gameObject.tag == "Hostage")
		{
			PFGameHandler.instance.statistikObject.HostagesFreed++;
		}
		else if(gameObject.tag == "Boss")
		{
			PFGameHandler.instance.statistikObject.BossesKilled++;
		}
		else if(gameObject.tag == "Crate")
		{
			PFGameHandler.instance.statistikObject.CratesDestroyed++;
		}
		else if(gameObject.tag == "Tower")
		{
			PFGameHandler.instance.statistikObject.TowersDestroyed++;
		}
		else if(gameObject.tag == "Car")
		{
			PFGameHandler.instance.statistikObject.VehiclesDestroyed++;
		}
		else if(gameObject.tag == "PoliceCar")
		{
			PFGameHandler.instance.statistikObject.PolicecarsDestroyed++;
		}
		else if(gameObject.tag == "Hidden")
		{
			PFGameHandler.instance.statistikObject.HiddenFound++;
		}
		
		Destroy(gameObject);
	}

	protected virtual void OnDeathEvent()
	{
		// Credits the object itself as the killer. Kill uses this path.
		OnDeathEvent(gameObject);
	}

	public void Kill()
	{
		OnDeathEvent();
	}

	private Hitpoints hitpointsScript;

	public float timeToLive;
	public AudioClip deathSound;

	private Collider2D coll;
	private Rigidbody2D rb2d;
	private SpriteRenderer sprite;
	
	// Use this for initialization
	void Awake ()
	{
		hitpointsScript = GetComponent<Hitpoints>();

		coll = GetComponent<Collider2D>();
		sprite = GetComponent<SpriteRenderer>();
		rb2d = GetComponent<Rigidbody2D>();
	}

	void Start(){
		// OnEnable has already scheduled a timed death before Start runs. Cancelling here leaves
		// exactly one pending call.
		CancelInvoke("OnDeathEvent");
		if(timeToLive > 0f)
		{
			Invoke("OnDeathEvent", timeToLive);
		}
	}

	public void OnEnable()
	{
		if(hitpointsScript)
		{
			hitpointsScript.HitEvent += OnHit;
		}

		if(timeToLive > 0f)
		{
			Invoke("OnDeathEvent", timeToLive);
		}	
	}

	void OnDisable()
	{
		if(hitpointsScript)
		{
			hitpointsScript.HitEvent -= OnHit;
		}
	}


	private void OnHit(object source, HitpointsEventArgs args)
	{
		// Exactly zero hitpoints counts as death.
		if(args.currentHitpoints <= 0f)
		{
			OnDeathEvent(args.source);
		}
	}
}

/*
 * Shows a blood particle effect at an offset from the object on every hit its Hitpoints reports,
 * spawning one particle system on the first hit and reusing it afterwards.
 */
using UnityEngine;

public class BloodSplatter : MonoBehaviour
{
	public GameObject bloodEffect;
	public Vector3 spawnOffset;

	private Hitpoints hp;
	private ParticleSystem blood;

	// Use this for initialization
	void OnEnable () 
	{
		hp = GetComponent<Hitpoints>();
		hp.HitEvent += Hp_HitEvent;
	}

	void Hp_HitEvent (object sender, HitpointsEventArgs e)
	{
		if (!blood)
		{
			// The first hit only spawns the prefab and does not call Emit; later hits move the
			// same system and emit 25 particles.
			blood = Instantiate(bloodEffect, transform.position + spawnOffset, Quaternion.identity).GetComponent<ParticleSystem>();
		}
		else
		{
			blood.transform.position = transform.position + spawnOffset;
			blood.Emit(25);
		}
	}

	void OnDisable()
	{
		hp.HitEvent -= Hp_HitEvent;
	}

	void OnDestroy()
	{
		if (blood)
		{
			// The spawned effect outlives this object by 5 seconds.
			Destroy(blood.gameObject, 5);
		}
	}
}
